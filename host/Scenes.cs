// The player's build settings: the project's layers, the scenes, and the "init" scene.
using UnityEngine;

static class Scenes
{
    internal static void Register()
    {
        LayerMask.names[8] = "AI Plane Part";
        LayerMask.names[9] = "enemy AI Plane Part";
        LayerMask.names[10] = "boss AI Plane Part";
        Engine.Scenes["init"] = Init;
        Engine.Scenes["menu"] = MenuScene.Build;
        Engine.Scenes["game"] = GameScene.Build;
    }

    /// <summary>App starts the game; the App Manager with its children outlives every scene.</summary>
    static void Init()
    {
        Build.Go("App").Add<App>();
        GameObject appManager = Build.Go("App Manager");
        appManager.Add<AppManager>(a =>
        {
            a.planeDefinitions = Build.Go("Plane Definitions", appManager.transform).Add<PlaneDefinitions>(p => p.planes = Planes.Definitions);
            a.materialManager = Build.Go("Material Manager", appManager.transform).Add<MaterialManager>(m => m.worldCurvature = 0.002f);
            a.unityAdsManager = Build.Go("Unity Ads Manager", appManager.transform).Add<UnityAdsManager>();
        });
    }
}

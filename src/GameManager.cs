using System.Collections;
using UnityEngine;

/// <summary>
/// Hub of the game scene: begins play and brings the player back, and settles deaths, shot-downs
/// and pickups.
/// </summary>
public class GameManager : MonoBehaviour
{
    [Header("References")]
    public Player player;
    public PlayerInput playerInput;
    public PlayerPlane playerPlane;
    public SoundManager soundManager;
    public GameObjectPool gameObjectPool;
    public LevelDefinitions levelDefinitions;
    public AIPlaneManager aiPlaneManager;
    public HUD hud;
    public GameIndependents gameIndependents;
    public SceneManagerGame sceneManagerGame;
    public DirectionIndicatorSystem dirIndicatorSys;
    public AtmoChange atmoChange;
    public WorldTileManager worldTileManager;
    public LightManager lightManager;
    public CameraEffector cameraEffector;

    [Header("Shared by ground launchers and guns")]
    public MissileLauncher missileLauncher;
    public Cannon cannon;

    [Space(10)]
    public int creditsPerCollectable = 1;
    [Tooltip("Seconds of the respawn countdown")]
    public float respawnDelay = 3f;

    Vector3 respawnPosition;
    float respawnTurn;

    /// <summary>
    /// A new campaign spawns the player at the birthplace and sets up the AI planes. Otherwise the
    /// player comes back where it died, with a rotated and re-rolled world.
    /// </summary>
    public void GameBegin(bool completelyNewCampaign)
    {
        playerPlane.InstantiateModel(completelyNewCampaign, respawnPosition, respawnTurn);
        playerInput.Init();
        player.Init();
        soundManager.SetPlayerPlaneEngineSoundClip(playerInput.planeSpecifics.engineSound);
        soundManager.PlayPlayerPlaneEngineSound();
        Game.playerAlive = true;
        Game.StatsGameplayTimeStartMeasuring();

        if (completelyNewCampaign)
        {
            Game.StatsAddGame();
            aiPlaneManager.NewGameAIPlaneSetup();
            soundManager.Play(SoundManager.soundId.gameBegin);
        }
        else
        {
            aiPlaneManager.ContinueGameAIPlaneSetupCheck();
            worldTileManager.RotateAllTiles();
            worldTileManager.RecallConditionalObjectsOnAllTiles();
            dirIndicatorSys.ShowAll();
            lightManager.RestoreLightIntensity();
            sceneManagerGame.guiGame.SetState(GUIGame.GUIState.game);
        }
        hud.UpdateHUD();
    }

    /// <summary>
    /// Begins again once the respawn countdown has run.
    /// </summary>
    public void DelayedGameBegin()
    {
        StartCoroutine(DelayedGameBeginCoroutine());
    }

    IEnumerator DelayedGameBeginCoroutine()
    {
        yield return new WaitForSeconds(respawnDelay);
        playerPlane.DestroyModel();
        GameBegin(false);
    }

    /// <summary>
    /// Takes a life. With lives left the countdown runs and the plane comes back at the flight level
    /// nearest to where it fell; the last life ends the run.
    /// </summary>
    public void PlayerDead(bool shotDown)
    {
        Game.playerAlive = false;
        Game.StatsGameplayTimeEndMeasuring();
        if (shotDown)
        {
            Game.StatsAddDeathByShotdown();
            gameIndependents.DebrisExplosion(playerInput.planeBehavioralModel.GetLastPlanePositionBeforeCrash(), 10);
            gameIndependents.ExplosionParticleSys(playerInput.planeBehavioralModel.GetLastPlanePositionBeforeCrash());
        }
        else
        {
            Game.StatsAddDeathByCrash();
        }
        Game.DecrementLives();
        hud.UpdateHUD();

        respawnPosition = worldTileManager.GetClosestAIPlaneBirthPlace(playerInput.planeBehavioralModel.GetLastPlanePositionBeforeCrash());
        respawnTurn = playerInput.flightModel.GetCurrentTurn();

        soundManager.Play(SoundManager.soundId.crash);
        soundManager.PausePlayerPlaneEngineSoundWithFade();
        soundManager.soundAlert.Stop();
        dirIndicatorSys.HideAll();
        lightManager.DimLightIntensity();
        cameraEffector.Shake();

        if (Game.lives > 0)
        {
            sceneManagerGame.WaitingForRespawn();
            sceneManagerGame.guiGame.respawnCountdown.BeginCountdownAnimation();
            DelayedGameBegin();
        }
        else
        {
            worldTileManager.ShowAllTiles();
            sceneManagerGame.GameOverWithScreenshot();
        }
    }

    public void AIPlaneShotDown(AIPlane aiPlane)
    {
        Game.IncrementKills();
        aiPlaneManager.AIPlaneShotDown(aiPlane);
        hud.UpdateHUD();
    }

    /// <summary>
    /// A crash counts for the level's progress like a shot-down, but is no kill.
    /// </summary>
    public void AIPlaneCrashed(AIPlane aiPlane)
    {
        aiPlaneManager.AIPlaneShotDown(aiPlane);
        hud.UpdateHUD();
    }

    public void CollectablePickUp()
    {
        Game.playerAssets.AddCredits(creditsPerCollectable);
        Game.StatsAddCollectable();
        soundManager.Play(SoundManager.soundId.collectableItem);
        hud.UpdateHUD();
    }

    /// <summary>
    /// A parachute brings a life back, up to the life indicator's slots.
    /// </summary>
    public void ParachutePickUp()
    {
        Game.IncrementLives(hud.lifeIndicator.lifeIndicatorItem.Length);
        Game.StatsAddParachute();
        soundManager.Play(SoundManager.soundId.parachute);
        hud.UpdateHUD();
    }

    public void DangerAlertTrigger()
    {
        soundManager.soundAlert.Trigger();
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;



public class App : MonoBehaviour
{
    public static bool initDone;

    /// <summary>
    /// The init scene's start: loads the stored stats, credits and plane, then opens the menu.
    /// </summary>
    void Start()
    {
        Game.Init();
        initDone = true;
        SceneManager.LoadScene("menu");
    }

    /// <summary>
    /// Loads the scene by name, so a scene called init must be in the build.
    /// </summary>
    public static void InitScene()
    {
        // This resolves to the global Debug class, whose methods are empty, so nothing is logged.
        Debug.Log("loading init scene manualy. another scene was launched from editor");
        SceneManager.LoadScene("init");
    }



}

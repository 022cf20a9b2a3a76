/*
 * A persistent app object that outlives scene loads and controls game time. It restores the
 * default timescale, pauses by freezing time, eases time down in a coroutine, and loads the menu
 * or game scene. appState records whether time is frozen. Exit sends the Android activity to the
 * background instead of ending the process.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class AppManager : MonoBehaviour {

    [HideInInspector]
    public AppState appState;

    public enum AppState
    {
        gameRunning,
        gamePaused
    }

	/// <summary>
	/// Normal speed, 1. Applied on start, on every scene load and by SetDefaultTimescale.
	/// </summary>
	static public float defaultTimeScale = 1f;

    [Header("Dont reference this script to any other")]
    [Space(10)]
    [Space(10)]
    [Header("Dont reference any other script to this")]
    [Header("Own children only")]
    [Header("This object does not die with scene load")]
	public PlaneDefinitions planeDefinitions;
    public MaterialManager materialManager;
    public UnityAdsManager unityAdsManager;
    public static string previousSceneName;

	void Awake()
    {
        // Keeps this object and its children alive across SceneManager.LoadScene calls.
        DontDestroyOnLoad(this.transform.gameObject);
    }

    // Use this for initialization
    void Start () 
	{
		Time.timeScale = AppManager.defaultTimeScale;
        useGUILayout = false;

        unityAdsManager.InitAds();
    }

    public void FreezeTimescale()
    {
        Time.timeScale = 0;
        appState = AppState.gamePaused;
    }

    public void SetDefaultTimescale()
    {
        // A slowdown still running (the tutorial's) would otherwise freeze the game after this.
        StopAllCoroutines();
        Time.timeScale = AppManager.defaultTimeScale;
        appState = AppState.gameRunning;
    }

    public void SlowdownTimescale()
    {
        StartCoroutine(SlowdownTimescaleCoroutine());
    }

    /// <summary>
    /// Each frame moves the timescale toward zero by unscaled delta times 2; at 60 fps that removes
    /// about 3.3% per frame. Unscaled time keeps the shrinking timescale from slowing the slowdown
    /// itself, and once the timescale is at or below 0.1 it is frozen to 0.
    /// </summary>
    IEnumerator SlowdownTimescaleCoroutine()
    {
        do
        {
            Time.timeScale = Mathf.Lerp(Time.timeScale, 0, Time.unscaledDeltaTime * 2);
            yield return null;
        } while (Time.timeScale > 0.1f);

        FreezeTimescale();
    }

    public void LoadMenuScene()
    {
        // Time.timeScale is global, so a pause would carry into the new scene unless it is reset
        // before loading.
        Time.timeScale = defaultTimeScale;
        // Records the scene being left so code in the next scene can read where it came from.
        previousSceneName = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene("menu");
    }

    public void LoadGameScene()
    {
        Time.timeScale = defaultTimeScale;
        previousSceneName = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene("game");
    }
    
    public void Exit()
    {
        // Goes through Unity's Android Java bridge; moveTaskToBack(true) moves the current
        // activity's task to the background.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call<bool>("moveTaskToBack", true);
        }
    }
}

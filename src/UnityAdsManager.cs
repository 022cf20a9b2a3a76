/*
 * Drives one rewarded video placement through Unity Ads. InitAds initializes with the Google Play
 * game id when the platform is supported. IsReady reports whether the placement can show, and
 * ShowAd shows it with a result callback. The callback tells SceneManagerGame that a finished
 * video succeeded and that a skipped or failed one failed. Log lines reach the console only when
 * logToConsole is set.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour
{
    private string gameId;
    private const string placementId = "rewardedVideo";

    [Header("Editor Debug")]
    public bool logToConsole;

    public string gameIdAppleAppStore = "YOUR_APPLE_APP_STORE_GAME_ID";
    public string gameIdGooglePlayStore = "YOUR_GOOGLE_PLAY_STORE_GAME_ID";

    public void InitAds()
    {
        if (Advertisement.isSupported)
        {
            this.gameId = this.gameIdGooglePlayStore;

            Advertisement.Initialize(this.gameId);
            this.AdsLog("supported and initialized");
        }
        else
        {
            this.AdsLog("unsupported");
        }
    }

    public bool IsReady()
    {
        if (Advertisement.IsReady(placementId))
        {
            this.AdsLog("ready");
            return true;
        }
        else
        {
            this.AdsLog("not ready");
            return false;
        }
    }

    public void ShowAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowAdResult;
        this.AdsLog("showing...");
        Advertisement.Show(placementId, options);
    }

    void HandleShowAdResult(ShowResult result)
    {
        // SceneManagerGame is looked up when the ad ends, so one must exist in the scene at that
        // moment.
        SceneManagerGame sceneManagerGame = FindObjectOfType<SceneManagerGame>();
        if (result == ShowResult.Finished)
        {
            this.AdsLog("video completed");
            sceneManagerGame.AdSuccessfullyFinished();
        }
        else if (result == ShowResult.Skipped)
        {
            this.AdsLog("video was skipped");
            sceneManagerGame.AdFailed();
        }
        else if (result == ShowResult.Failed)
        {
            this.AdsLog("video failed to show");
            sceneManagerGame.AdFailed();
        }
    }

    void AdsLog(string s)
    {
        // Every message gets an "ads: " prefix so these lines can be filtered in the console.
        if (this.logToConsole) Debug.Log("ads: " + s);
    }
}

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen colour overlay for scene changes and pickup flashes. Runs in unscaled time, because
/// pause sets the timescale to 0.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    public enum CallbackSceneLoad { loadGame, loadMenu }

    public Image image;
    public float speed = 2f;
    public float slowSpeed = 1f;
    public float delay = 0.5f;

    AppManager appManager;

    void Awake()
    {
        appManager = GameObject.Find("App Manager").GetComponent<AppManager>();
    }

    /// <summary>
    /// Starts in the colour at its own alpha and fades to clear, after the delay if delayed.
    /// </summary>
    public void FadeScreenIn(Color color, bool slow, bool delayed)
    {
        StopAllCoroutines();
        StartCoroutine(FadeCoroutine(color, color.a, 0f, slow, delayed ? delay : 0f, null));
    }

    /// <summary>
    /// Fades from clear to the colour, then loads the scene the callback names.
    /// </summary>
    public void FadeScreenOut(Color color, bool slow, CallbackSceneLoad callback)
    {
        StopAllCoroutines();
        StartCoroutine(FadeCoroutine(color, 0f, 1f, slow, 0f, callback));
    }

    public void Reset()
    {
        StopAllCoroutines();
        image.enabled = false;
    }

    IEnumerator FadeCoroutine(Color color, float from, float to, bool slow, float wait, CallbackSceneLoad? callback)
    {
        image.enabled = true;
        // t starts below 0 by the delay; Lerp holds the first alpha until t passes 0.
        for (float t = -wait; t < 1f; t += Time.unscaledDeltaTime * (slow ? slowSpeed : speed))
        {
            color.a = Mathf.Lerp(from, to, t);
            image.color = color;
            yield return null;
        }
        color.a = to;
        image.color = color;
        image.enabled = to > 0f;

        switch (callback)
        {
            case CallbackSceneLoad.loadGame:
                appManager.LoadGameScene();
                break;
            case CallbackSceneLoad.loadMenu:
                appManager.LoadMenuScene();
                break;
        }
    }
}

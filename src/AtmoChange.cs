/*
 * Blends the camera background and fog colors between each level's atmosphere and a shared duel
 * color. EnteredDuel and FinishedDuel each stop any running blend and start a new one from the
 * current colors, so a switch halfway through continues from wherever the colors stand.
 * FinishedDuel also turns rain on or off for the current level. levelAtmo is indexed by the
 * current level index and needs an entry for every level reached.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class LevelAtmo
{
    public Color32 levelAtmoColor; 
    public bool rain;
}

public class AtmoChange : MonoBehaviour {

    public GameManager gameManager;

    [Space]
    public float transitionSpeed;

    [Header("Levels")]
    public LevelAtmo[] levelAtmo;

    [Header("Duel Camera Background & Fog")]
    public Color32 duelColor;

    Color initialCameraBgColor;
    Color initialFogColor;
    Color desiredCameraBgColor;
    Color desiredFogColor;
    /// <summary>
    /// Blend progress from 0 to 1, used by both coroutines; StopAllCoroutines keeps two blends from
    /// advancing it at once.
    /// </summary>
    float t;

    [Header("External Systems")]
    public GameObject rainSystem;

    public void EnteredDuel()
    {
        StopAllCoroutines();
        StartCoroutine(EnteredDuelTransitionCoroutine());
    }

    IEnumerator EnteredDuelTransitionCoroutine()
    {
        initialCameraBgColor = gameManager.sceneManagerGame.mainCamera.backgroundColor;
        initialFogColor = RenderSettings.fogColor;
        t = 0;

        // t advances after each yield by deltaTime times transitionSpeed; a speed of 0.5 takes
        // about two seconds. The colors are set exactly after the loop because the last frame
        // inside it used t below 1.
        while (t < 1f)
        {
            SetCameraBgColor(Color.Lerp(initialCameraBgColor, duelColor, t));
            SetFogColor(Color.Lerp(initialFogColor, duelColor, t));

            yield return null;
            t += Time.deltaTime * transitionSpeed;
        }
        SetCameraBgColor(duelColor);
        SetFogColor(duelColor);
    }

    public void FinishedDuel()
    {

        if (levelAtmo[Game.GetCurrentLevelIndex()].rain)
        {
            rainSystem.SetActive(true);
        } else
        {
            rainSystem.SetActive(false);
        }

        StopAllCoroutines();
        StartCoroutine(FinishedDuelTransitionCoroutine());
    }

    IEnumerator FinishedDuelTransitionCoroutine()
    {
        initialCameraBgColor = gameManager.sceneManagerGame.mainCamera.backgroundColor;
        initialFogColor = RenderSettings.fogColor;
        // Read when the blend starts; AIPlaneManager raises the level before calling FinishedDuel,
        // so this is the new level's color.
        desiredCameraBgColor = levelAtmo[Game.GetCurrentLevelIndex()].levelAtmoColor;
        desiredFogColor = levelAtmo[Game.GetCurrentLevelIndex()].levelAtmoColor;
        t = 0;

        while (t < 1f)
        {
            SetCameraBgColor(Color.Lerp(initialCameraBgColor, desiredCameraBgColor, t));
            SetFogColor(Color.Lerp(initialFogColor, desiredFogColor, t));

            yield return null;
            t += Time.deltaTime * transitionSpeed;
        }
        SetCameraBgColor(desiredCameraBgColor);
        SetFogColor(desiredFogColor);
    }

    void SetCameraBgColor(Color32 c)
    {
        gameManager.sceneManagerGame.mainCamera.backgroundColor = c;
    }

    void SetFogColor(Color32 c)
    {
        RenderSettings.fogColor = c;
    }
}

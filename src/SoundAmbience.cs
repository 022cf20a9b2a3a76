/*
 * Plays an ambience clip on this object's AudioSource, picked as either the menu or the game clip,
 * and can fade it out. Awake loads the saved on/off preference into a static flag, pauses the
 * source and stores its starting volume. Later fades and cancels restore that volume. FadeOut
 * starts a coroutine that lowers the volume each frame and then pauses the source. Play first
 * cancels any such fade so it cannot silence the new playback.
 */
using System.Collections;
using UnityEngine;

public class SoundAmbience : MonoBehaviour
{
    public static bool gameAmbience;
    [Space(10)]
    public float fadeOutTimeScaleMultiplier;
    public enum ambienceId { menu, game }
    public ambienceTrack soundTrack;
    float defaultAmbienceVolume;
    float lastRealTimeSinceStartup;
    float unscaledDeltaTime;
    AudioSource audioSource;
    Coroutine lastStartedRoutine;
    public bool isPlaying { get { return audioSource.isPlaying; } }

    void Awake()
    {
        // With no saved value the preference defaults to 1, so ambience counts as on, and that
        // value is written back at once.
        SetAmbienceState(PlayerPrefs.GetInt("pref_ambience", 1) == 1 ? true : false);
        audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.Pause();
        // Read once here, before any fade has changed the volume, so every restore returns to this
        // level.
        defaultAmbienceVolume = audioSource.volume;
    }

    public void SetAmbienceState(bool ambienceSetState)
    {
        gameAmbience = ambienceSetState;
        PlayerPrefs.SetInt("pref_ambience", ambienceSetState ? 1 : 0);
    }

    public void LoadAmbienceTrack(ambienceId trackId)
    {
        switch (trackId)
        {
            case ambienceId.menu: audioSource.clip = soundTrack.menu; break;
            case ambienceId.game: audioSource.clip = soundTrack.game; break;
        }
    }

    public void Play()
    {
        // Playing again ends a fade-out still running, so it can't pause the track afterwards.
        CancelFadeOut();
        audioSource.Play();
    }

    public void Pause()
    {
        audioSource.Pause();
    }

    public void FadeOut()
    {
        // Only the newest coroutine handle is kept for CancelFadeOut to stop.
        lastStartedRoutine = StartCoroutine(FadeOutCoroutine());
    }

    public void CancelFadeOut()
    {
        // The volume is reset even when no fade was started.
        if (lastStartedRoutine != null) StopCoroutine(lastStartedRoutine);
        RestoreVolume();
    }

    IEnumerator FadeOutCoroutine()
    {
        // Uses realtimeSinceStartup rather than Time.deltaTime, so the fade still advances while
        // Time.timeScale is 0.
        lastRealTimeSinceStartup = Time.realtimeSinceStartup;
        // The Lerp only nears 0 unless a step's factor reaches 1, so the loop ends below this
        // small threshold.
        while (audioSource.volume > 0.001f)
        {
            unscaledDeltaTime = Time.realtimeSinceStartup - lastRealTimeSinceStartup;
            lastRealTimeSinceStartup = Time.realtimeSinceStartup;
            // Lerps toward 0 by the time since the last step times the multiplier, e.g. 0.5s at 2
            // reaches 0 in one step.
            audioSource.volume = Mathf.Lerp(audioSource.volume, 0f, unscaledDeltaTime * fadeOutTimeScaleMultiplier);
            // Waits one frame between steps.
            yield return 0;
        }
        audioSource.volume = 0f;
        Pause();
        // Pausing before restoring leaves the source silent but back at full volume for the next
        // Play.
        RestoreVolume();
    }

    void RestoreVolume()
    {
        audioSource.volume = defaultAmbienceVolume;
    }
}

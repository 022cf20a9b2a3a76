/*
 * Plays one of nine engine loops from a PlaneEngineSoundClip set on the AudioSource of this
 * object, fades it out and bends its pitch. Awake reads the source's inspector volume and pitch as
 * defaults. Pitch is rebuilt from the default pitch plus three separate modifiers (boost,
 * slowdown, doppler), each set by its own method, so changing one keeps the other two. FadeOut
 * runs a real-time coroutine that pauses the source and then restores the default volume, and Play
 * cancels any such fade first so playback starts at the default level.
 */
using UnityEngine;
using System.Collections;


public class PlaneEngineSound : MonoBehaviour
{

    public PlaneEngineSoundClip engineSound;

    /// <summary>
    /// Each value picks one field of engineSound in LoadPlaneEngineSoundClip.
    /// </summary>
    public enum planeEngineSoundId
    {
        propeller,
        propellerHigherPitch,
        propellerLowerPitch,
        jet,
        jetLowerPitch,
        jetInSpace,
        wind,
        ufo,
        helicopter
    }

    /// <summary>
    /// Scales elapsed real seconds into the fade's lerp fraction; at 0.5 the fraction reaches 1 two
    /// seconds after the fade began, which ends the fade.
    /// </summary>
    [Space(10)]
    public float fadeOutTimeScaleMultiplier = 0.5f;

    private float defaultPlaneEngineSoundVolume;
    private float defaultPlaneEngineSoundPitch;

    private float boostModifier;
    private float slowdownModifier;

    private float dopplerModifier;

    /// <summary>
    /// Real time at which the current fade began; the fade measures from it with
    /// realtimeSinceStartup, so Time.timeScale does not slow it.
    /// </summary>
    private float lastRealTimeSinceStartup;
    private float unscaledDeltaTime;

    private AudioSource audioSource;

    private float angle;
    private Coroutine lastStartedRoutine;


    public bool isPlaying
    {
        get { return audioSource.isPlaying; }
    }

    private void Awake()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
        // Paused at wake so the engine sounds only after Play; the defaults are then read from the
        // values set on the source.
        audioSource.Pause();
        defaultPlaneEngineSoundVolume = audioSource.volume;
        defaultPlaneEngineSoundPitch = audioSource.pitch;
    }

    /// <summary>
    /// Only swaps the clip and does not start playback; a value outside the enum leaves the current
    /// clip.
    /// </summary>
    public void LoadPlaneEngineSoundClip(planeEngineSoundId trackId)
    {
        switch (trackId)
        {
            case planeEngineSoundId.propeller:
                audioSource.clip = engineSound.planePropeller;
                break;
            case planeEngineSoundId.propellerHigherPitch:
                audioSource.clip = engineSound.planePropellerHigherPitch;
                break;
            case planeEngineSoundId.propellerLowerPitch:
                audioSource.clip = engineSound.planePropellerLowerPitch;
                break;
            case planeEngineSoundId.jet:
                audioSource.clip = engineSound.planeJet;
                break;
            case planeEngineSoundId.jetLowerPitch:
                audioSource.clip = engineSound.planeJetLowerPitch;
                break;
            case planeEngineSoundId.jetInSpace:
                audioSource.clip = engineSound.planeJetSpace;
                break;
            case planeEngineSoundId.wind:
                audioSource.clip = engineSound.planeWind;
                break;
            case planeEngineSoundId.ufo:
                audioSource.clip = engineSound.planeUfo;
                break;
            case planeEngineSoundId.helicopter:
                audioSource.clip = engineSound.planeHelicopter;
                break;
        }
    }

    public void Play()
    {
        // Stops a running fade and resets the volume, otherwise the coroutine would keep lowering
        // the volume and pause the newly started sound.
        CancelFadeOut();
        audioSource.Play();
    }

    public void Pause()
    {
        audioSource.Pause();
    }

    public void FadeOut()
    {
        // Only the most recently started routine is remembered for CancelFadeOut to stop.
        lastStartedRoutine = StartCoroutine(FadeOutCoroutine());
    }

    public void CancelFadeOut()
    {
        if (lastStartedRoutine != null)
            StopCoroutine(lastStartedRoutine);

        RestoreVolume();
    }

    IEnumerator FadeOutCoroutine()
    {
        lastRealTimeSinceStartup = Time.realtimeSinceStartup;
        // Ends at 0.001 because Lerp toward 0 only approaches it.
        while (audioSource.volume > 0.001f)
        {
            unscaledDeltaTime = Time.realtimeSinceStartup - lastRealTimeSinceStartup;
            // The fraction grows with the time since the fade began, so each frame removes a
            // larger share: with multiplier 0.5, one second in each frame cuts half of what
            // remains, and at two seconds the fraction is 1 and the volume hits 0.
            audioSource.volume = Mathf.Lerp(audioSource.volume, 0.0f, unscaledDeltaTime * fadeOutTimeScaleMultiplier);
            yield return 0;

        }

        // After the loop the source is set silent and paused, then given its default volume back
        // so the next Play is heard at full level.
        audioSource.volume = 0;
        Pause();
        RestoreVolume();

    }

    void RestoreVolume()
    {
        audioSource.volume = defaultPlaneEngineSoundVolume;
    }

    void UpdatePitch()
    {
        // Sum of default pitch and all three modifiers; with default 1, boost +0.1 and doppler
        // -0.05 the pitch is 1.05.
        audioSource.pitch = defaultPlaneEngineSoundPitch + boostModifier + slowdownModifier + dopplerModifier;
    }

    public void SetBoostPitchModifier(float boost)
    {
        // A boost value of 1 adds nothing; 1.5 adds 0.1.
        boostModifier = (boost - 1) / 5f;
        UpdatePitch();
    }

    public void SetSlowdownPitchModifier(float slowdown)
    {
        // A slowdown value of 1 adds nothing; 0.5 subtracts 0.4.
        slowdownModifier = (slowdown - 1) * 0.8f;
        UpdatePitch();
    }

    public void SetDopplerPitchModifier(float eulerAngle)
    {
        // Folds the angle into 0..180: -90 normalises to 270, which folds to 90.
        angle = NormaliseAngle(eulerAngle);
        if (angle > 180f)
            angle = 360f - angle;

        // Maps 0..180 degrees linearly onto -0.125..+0.125; 90 degrees gives 0.
        dopplerModifier = -0.125f + (angle / 720f);
        UpdatePitch();
    }

    private float NormaliseAngle(float value)
    {
        // Wraps into [0, 360) for negative input too, since Floor rounds down: 370 gives 10 and
        // -90 gives 270.
        return value - Mathf.Floor(value / 360) * 360;
    }
}

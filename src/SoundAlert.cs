/*
 * Plays an alert clip on this object's AudioSource and keeps it looping while Trigger keeps being
 * called. Each Trigger made during playback pushes endOfLoopTime 0.18 s ahead. Update turns
 * looping off once that time passes, so the clip finishes its current pass.
 */
using UnityEngine;

public class SoundAlert : MonoBehaviour {
    AudioSource audioSrcAlert;
    const float loopLength = 0.180f;
    float endOfLoopTime;

    void Awake() {
        audioSrcAlert = gameObject.GetComponent<AudioSource>();
    }

    void Update() {
        if ( (Time.time > endOfLoopTime) && (audioSrcAlert.loop) ) {
            audioSrcAlert.loop = false;
        } else if ( (Time.time < endOfLoopTime) && (!audioSrcAlert.loop) ) {
            audioSrcAlert.loop = true;
        }
    }

    public void Trigger() {
        if (!SoundManager.gameSound) {
            return;
        }

        if (!audioSrcAlert.isPlaying) {
            audioSrcAlert.Play();
        } else {
            endOfLoopTime = Time.time + loopLength;
        }
    }

    public void Stop() {
        if (audioSrcAlert.isPlaying) {
            audioSrcAlert.Stop();
        }
    }
}

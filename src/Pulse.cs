/*
 * Plays a short scale pulse. Begin enlarges the current scale by a ratio, and Update shrinks it
 * back to that scale at a rising rate, then stops. It runs in unscaled time, so it still plays
 * while the timescale is slowed.
 */
using UnityEngine;

public class Pulse : MonoBehaviour {

    private const float startRatio = 1.2f;
    private const float startSpeed = 2f;

    private bool running;
    private Vector3 initialScale;
    private Vector3 scale;
    private float ratio;
    private float speed;

    void Awake()
    {
        this.initialScale = this.transform.localScale;
    }

    void Update() {
        if (!this.running) return;
        this.speed -= Time.unscaledDeltaTime;
        // speed falls by 1 per second and ratio falls by speed per second. From 1.2 and 2, the
        // ratio reaches 1 after about 0.1 s.
        this.ratio -= this.speed * Time.unscaledDeltaTime;
        if (this.ratio < 1f) 
        {
            this.ratio = 1f;
            this.End();
        }
        this.transform.localScale = this.scale * this.ratio;
    }

    public void Begin(float defaultPulseMultiplier = 1f)
    {
        // The pulse is relative to the scale at this call, not to the scale at Awake.
        this.scale = this.transform.localScale;
        this.ratio = startRatio * defaultPulseMultiplier;
        this.speed = startSpeed;
        this.running = true;
    }

    public void End()
    {
        this.running = false;
    }

    public void ResetToInitialAndEnd()
    {
        this.transform.localScale = this.initialScale;
        this.End();
    }
}

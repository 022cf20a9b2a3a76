/*
 * Grows or shrinks the object from its initial scale at a speed that drops by release per second.
 * It starts on Awake unless playOnAwake is off.
 */
using UnityEngine;

public class Scale : MonoBehaviour {

    public float speed;
    public float release;
    public bool destroyParentOnZeroScale;
    private bool running;
    private Vector3 initialScale;
    private float ratio;
    public bool playOnAwake = true;

    void Awake()
    {
        this.initialScale = this.transform.localScale;
        if (this.playOnAwake) this.Play();
    }

    void Update () {
        if (!this.running) return;
        this.speed -= (this.release * Time.deltaTime);
        this.ratio += this.speed * Time.deltaTime;
        // Once ratio reaches zero or less, the scale stops changing. If the option is set, the
        // parent object is destroyed instead.
        if (ratio > 0f) this.transform.localScale = this.initialScale * this.ratio;
        else if (this.destroyParentOnZeroScale) Destroy(this.transform.parent.gameObject);
    }

    public void Play(){
        // Restarts from full size but keeps the current speed, which has already been lowered by
        // any earlier run.
        this.ratio = 1f;
        this.running = true;
    }

    public void Stop(){
        this.running = false;
    }
}

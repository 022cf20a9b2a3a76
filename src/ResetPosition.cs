/*
 * Every resetFreqency seconds of scaled time, snaps the object back to the local or world position
 * it had at Start.
 */
using UnityEngine;

public class ResetPosition : MonoBehaviour {

    public float resetFreqency;
    public bool localPosition;

    private float timeElapsed;
    private float waitUntil;
    private Vector3 originalPosition;

    void Awake()
    {
        this.timeElapsed = 0;
        // The threshold is read once here, so later changes to resetFreqency do not take effect.
        this.waitUntil = this.resetFreqency;
    }

    void Start()
    {
        this.SaveDefaultPosition();
    }

    void Update()
    {
        this.timeElapsed += Time.deltaTime;

        if (this.timeElapsed >= this.waitUntil)
        {
            this.ResetToDefaultPosition();
            this.timeElapsed = 0;
        }
    }

    private void SaveDefaultPosition()
    {
        if (localPosition) this.originalPosition = this.transform.localPosition;
        else this.originalPosition = this.transform.position;
    }

    private void ResetToDefaultPosition()
    {
        if (localPosition) this.transform.localPosition = originalPosition;
        else this.transform.position = originalPosition;
    }
}

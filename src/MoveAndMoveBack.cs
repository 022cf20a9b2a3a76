/*
 * Moves the object back and forth. It travels along minus speed for movingTime seconds, pauses for
 * waitBeforeTurn seconds of real time, then travels back for the same time and pauses again.
 */
using UnityEngine;

public class MoveAndMoveBack : MonoBehaviour {

    public Vector3 speed;
    public float movingTime;
    public float waitBeforeTurn;
    public bool localPosition;

    private float timeElapsed;
    private float waitUntil;
    private int direction = 1;

    void Awake()
    {
        waitUntil = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (Time.realtimeSinceStartup < waitUntil)
            return;

        if (this.localPosition) this.transform.localPosition -= speed * Time.deltaTime * direction;
        else this.transform.position -= speed * Time.deltaTime * direction;

        // timeElapsed counts up on the way out and down on the way back, so 0 and movingTime mark
        // the two turning points.
        this.timeElapsed += (Time.deltaTime * direction);

        if (this.timeElapsed >= movingTime)
        {
            this.direction = -1;
            this.waitUntil = Time.realtimeSinceStartup + this.waitBeforeTurn;
        }

        if (this.timeElapsed <= 0f)
        {
            this.direction = 1;
            this.waitUntil = Time.realtimeSinceStartup + this.waitBeforeTurn;
        }
    }
}

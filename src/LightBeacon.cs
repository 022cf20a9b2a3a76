/*
 * Blinks a sprite on and off. A beacon with no next beacon toggles by itself every frequency
 * seconds of level time. A beacon with a next beacon never turns itself on; once it has been on
 * for frequency seconds it turns off and starts the next beacon after that beacon's delay. A
 * primary beacon starts the chain in Start by turning on its next beacon.
 */
using UnityEngine;

[System.Serializable]
public class LightBeaconSequence
{
    public LightBeacon nextInSequence;
    public bool primary;
    public float delayedTurnOn;
}

public class LightBeacon : MonoBehaviour
{
    public float frequency;
    public LightBeaconSequence sequence;

    private bool inSequence;
    private bool currentState;
    private float nextStateChangeTime;
    private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        // The Unity object check counts a destroyed beacon as unassigned.
        if(sequence.nextInSequence) {
            inSequence = true;
        }
    }

    private void Start()
    {
        TurnOff();

        if(inSequence && sequence.primary)
        {
            sequence.nextInSequence.TurnOn();
        }
    }

    private void Update()
    {
        if(Time.timeSinceLevelLoad > nextStateChangeTime)
        {
            ChangeState();
        }
    }

    private void ChangeState()
    {
        if(currentState)
        {
            TurnOff();

            if(inSequence)
            {
                // The wait uses the next beacon's own delayedTurnOn, not this one's.
                sequence.nextInSequence.DelayedTurnOn();
            }
        }
        else if (!inSequence)
        {
            TurnOn();
        }
    }

    public void TurnOn()
    {
        nextStateChangeTime = Time.timeSinceLevelLoad + frequency;
        spriteRenderer.enabled = true;
        currentState = true;
    }

    public void DelayedTurnOn()
    {
        StartCoroutine(WaitForTurnOn());
    }

    System.Collections.IEnumerator WaitForTurnOn()
    {
        // WaitForSeconds uses scaled time.
        yield return new WaitForSeconds(sequence.delayedTurnOn);
        TurnOn();
    }

    private void TurnOff()
    {
        nextStateChangeTime = Time.timeSinceLevelLoad + frequency;
        spriteRenderer.enabled = false;
        currentState = false;
    }
}

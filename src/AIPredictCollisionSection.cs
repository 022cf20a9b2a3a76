/*
 * A trigger zone: when any collider other than one tagged Missile enters, it asks the parent's
 * AIPredictCollision to switch the cruise AI into this section's makeTurn state.
 */
using UnityEngine;

public class AIPredictCollisionSection : MonoBehaviour 
{
    public AIPlaneCruise.state makeTurn;
    AIPredictCollision predictCollisionAI;

    void Awake()
    {
        predictCollisionAI = transform.parent.GetComponent<AIPredictCollision>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Missile"))
        {
            return;
        }

        predictCollisionAI.AvoidCollision(makeTurn);
    }
}

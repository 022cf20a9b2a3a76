/*
 * Passes a turn state from its trigger sections to the AIPlaneCruise found under the parent
 * object.
 */
using UnityEngine;

public class AIPredictCollision : MonoBehaviour 
{
    AIPlaneCruise cruiseAI;

    void Awake()
    {
        cruiseAI = transform.parent.GetComponentInChildren<AIPlaneCruise>();
    }

    public void AvoidCollision(AIPlaneCruise.state switchToThisState)
    {
        cruiseAI.UpdateState(switchToThisState);
    }
}

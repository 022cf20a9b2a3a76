/*
 * Turns the referenced AICannonOperator off while this object's trigger overlaps a collider tagged
 * UndergroundZone, and back on when it leaves.
 */
using UnityEngine;

public class AICannonNoFireZoneSwitch : MonoBehaviour
{
	public AICannonOperator aiCannonOperator;

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.CompareTag("UndergroundZone"))
		{
			DeactivateAICannon();
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if (collider.gameObject.CompareTag("UndergroundZone"))
		{
			ReactivateAICannon();
		}
	}

	/// <summary>
	/// Re-enabling runs the operator's OnEnable, which restarts its shot timer, so the first shot
	/// after leaving waits a full autoFireFrequency.
	/// </summary>
	void ReactivateAICannon()
	{
		aiCannonOperator.enabled = true;
	}

	void DeactivateAICannon()
	{
		aiCannonOperator.enabled = false;
	}
}

using UnityEngine;

public class AIPlaneCycle : MonoBehaviour
{
	/// <summary>
	/// When aiplane exits play field the aiplane object will be destroyed
	/// After destroy a position is searched for and an instance is created there
	/// </summary>

	AIPlane parentAIPlane;

	void Awake()
	{
		// The parent must carry the AIPlane.
		parentAIPlane = transform.parent.GetComponent<AIPlane>();
	}

	void OnTriggerEnter(Collider collider)
	{
		// Crossing the world border asks the slot to recycle its model.
		if (collider.gameObject.CompareTag("WorldBorder"))
		{
			parentAIPlane.RecreateIfInstanceRecyclableWithWorld();
		}
	}
}

using UnityEngine;

public class AIPlaneBirthPlaceholder : MonoBehaviour
{
	/// <summary>
	/// Returns only the world position, not the Transform.
	/// </summary>
	public Vector3 GetTransform()
	{
		return transform.position;
	}
}

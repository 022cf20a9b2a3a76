/*
 * Reports this marker object's current world position.
 */
using UnityEngine;

public class AIPlaneBirthPlaceholder : MonoBehaviour
{
	public Vector3 GetPosition()
	{
		return transform.position;
	}
}

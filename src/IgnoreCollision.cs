using UnityEngine;

/// <summary>
/// Makes this object's colliders pass through the colliders in ignoreList.
/// </summary>
public class IgnoreCollision : MonoBehaviour
{
    [HideInInspector]
    public Collider[] ignoreList;

    public void Initialize()
    {
        foreach (Collider own in GetComponents<Collider>())
        {
            foreach (Collider other in ignoreList)
            {
                Physics.IgnoreCollision(own, other);
            }
        }
    }
}

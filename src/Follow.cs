using UnityEngine;

/// <summary>
/// Keeps this object on its target's position and rotation. A missing or destroyed target leaves it
/// where it is.
/// </summary>
public class Follow : MonoBehaviour
{
    GameObject target;

    public void SetTarget(GameObject newTarget)
    {
        target = newTarget;
    }

    void LateUpdate()
    {
        if (target)
        {
            transform.position = target.transform.position;
            transform.rotation = target.transform.rotation;
        }
    }
}

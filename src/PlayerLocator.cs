using UnityEngine;

/// <summary>
/// Simple script that is to be attached to an object that will be visible from chase camera
/// (that is following "invisible" GameObjects in hierarchy such as these two) because of what cannot be placed to be
/// tracked or followed by the camera directly.
/// </summary>
public class PlayerLocator : MonoBehaviour
{
    [HideInInspector]
    public Vector3 startPosition;
    [HideInInspector]
    public FollowPlayer followPlayer;

    private void Awake()
    {
        startPosition = transform.position;
        followPlayer = GetComponent<FollowPlayer>();
    }

    /// <summary>
    /// Returns the live position, unlike startPosition, which is fixed in Awake.
    /// </summary>
    public Vector3 GetPosition()
    {
        return transform.position;
    }
}

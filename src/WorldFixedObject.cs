/*
 * Records the world rotation at Awake so that RotateToOriginalDirection can put it back.
 */
using UnityEngine;


public class WorldFixedObject : MonoBehaviour {
    private Quaternion rot;

    void Awake()
    {
        this.rot = this.transform.rotation;
    }

    public void RotateToOriginalDirection()
    {
        this.transform.rotation = this.rot;
    }
}

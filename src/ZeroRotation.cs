/*
 * Each frame, rebuilds the world rotation from its Euler angles with the chosen axis set to zero.
 * For example, Axis.Z keeps pitch and yaw but removes roll.
 */
using UnityEngine;
using static DataTypes;

public class ZeroRotation : MonoBehaviour {

    public Axis zeroAxis = Axis.Z;
    private Vector3 vec;

    void Update () {
        this.vec.Set(zeroAxis == Axis.X ? 0f : this.transform.rotation.eulerAngles.x, zeroAxis == Axis.Y ? 0f : this.transform.rotation.eulerAngles.y, zeroAxis == Axis.Z ? 0f : this.transform.rotation.eulerAngles.z);
        this.transform.rotation = Quaternion.Euler(this.vec);
	}
}

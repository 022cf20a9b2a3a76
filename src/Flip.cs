/*
 * Turns the object 180 degrees about one chosen axis every frequency seconds of level time, timing
 * the first turn from when the component is enabled.
 */
using UnityEngine;
using static DataTypes;

public class Flip : MonoBehaviour {

    public Axis axis = Axis.Z;
    public float frequency = 1f;
    private Vector3 rotationVector;
    private float nextFlipTime;

    void Awake() {
        // Only the chosen axis gets 180, so Axis.Y gives (0, 180, 0). The axis is read once here,
        // so changing it later has no effect.
        this.rotationVector = new Vector3(180f * (axis == Axis.X ? 1f : 0f), 180f * (axis == Axis.Y ? 1f : 0f), 180f * (axis == Axis.Z ? 1f : 0f));
    }

    void OnEnable() {
        this.SetNextFlipTime();
    }

    void Update() {
        if (Time.timeSinceLevelLoad > nextFlipTime) {
            this.SetNextFlipTime();
            this.transform.Rotate(this.rotationVector);
        }
	}

    private void SetNextFlipTime() {
        this.nextFlipTime = Time.timeSinceLevelLoad + frequency;
    }
}

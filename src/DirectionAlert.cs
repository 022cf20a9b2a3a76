/*
 * Holds an inspector-set curve and rotation speed, with no behavior in this class.
 */
using UnityEngine;

public class DirectionAlert : MonoBehaviour {

    public AnimationCurve rotationProgress;

    public float indicatorRotationSpeed = 0.75f;

}

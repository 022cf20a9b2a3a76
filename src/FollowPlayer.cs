/*
 * Keeps this object at a fixed offset from the object tagged Player, plus an extra shift that
 * other code can set. Each LateUpdate reads the player position and moves toward the target in one
 * of four ways: snapping, lerping, lerping that slows while the player's boost is on, or smooth
 * damping. Until a player exists, LateUpdate calls Init instead. Init finds the player, reads its
 * parent plane's initial position and records the offset once.
 */
using UnityEngine;
using static DataTypes;

public class FollowPlayer : MonoBehaviour {

    /// <summary>
    /// Offset from the player plane's initial position to this object's starting local position. It
    /// is captured once, in Init.
    /// </summary>
    private Vector3 relPosition;
    private Vector3 positionShift;
    private bool relPositionSet;

    [Tooltip("Constants for movement hardcoded in script")]
    public FollowMovement followMovement;
    public bool ignoreAxisY;

    [Header("Lerp")]
    public float lerpSpeed;
    private float lerpSpeedCurrent;
    private const float lerpSpeedDivider = 4f;
    private const float lerpSpeedAttack = 5f;
    private const float lerpSpeedRelease = 1f;
    /// <summary>
    /// Divides lerpSpeed in the boost mode. While boosting it rises toward 4 at 5 per second, so
    /// from 1 it reaches 4 after about 0.6 s. Otherwise it falls back toward 1 at 1 per second,
    /// taking 3 s from 4.
    /// </summary>
    private float lerpSpeedCurentDivider = 1f;

    private const float smoothTime = 0.03f;
    private Vector3 velocity;

    private GameObject playerGameObject;
    private Vector3 playerPlaneInitialPosition;
    private FlightModel playerFlightModel;
    private Vector3 playerGameObjectPosition;

    void Awake()
    {
        this.lerpSpeedCurrent = this.lerpSpeed;
    }

    void LateUpdate() {
        if (this.playerGameObject != null)
        {
            this.playerGameObjectPosition = this.playerGameObject.transform.position;
            // Pins the height to the plane's initial height, so only horizontal player motion is
            // followed.
            if (ignoreAxisY) this.playerGameObjectPosition.y = this.playerPlaneInitialPosition.y;
        
            switch (followMovement)
            {
                case FollowMovement.Transform:
                    this.transform.position = relPosition + playerGameObjectPosition + positionShift;
                    break;
                case FollowMovement.LerpAffectedByPlayerBoost:
                    if (this.playerFlightModel.FlightControlBoostGetState())
                    {
                        if (this.lerpSpeedCurentDivider < lerpSpeedDivider)
                        {
                            this.lerpSpeedCurentDivider += lerpSpeedAttack * Time.smoothDeltaTime;
                            if (this.lerpSpeedCurentDivider > lerpSpeedDivider) this.lerpSpeedCurentDivider = lerpSpeedDivider;
                        }
                    }
                    else
                    {
                        if (this.lerpSpeedCurentDivider > lerpSpeedRelease)
                        {
                            this.lerpSpeedCurentDivider -= lerpSpeedRelease * Time.smoothDeltaTime;
                            if (this.lerpSpeedCurentDivider < lerpSpeedRelease) this.lerpSpeedCurentDivider = lerpSpeedRelease;
                        }
                    }
                    // With lerpSpeed 8 and the divider at 4, the speed becomes 2, so the object
                    // trails further behind during a boost.
                    this.lerpSpeedCurrent = this.lerpSpeed / this.lerpSpeedCurentDivider;
                    // Falls through to the plain lerp, which uses the divided speed.
                    goto case FollowMovement.Lerp;
                case FollowMovement.Lerp:
                    // Each frame the object covers lerpSpeedCurrent × frame time of the remaining
                    // distance. The clamp to 1 makes a long frame snap to the target instead of
                    // overshooting it.
                    this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, relPosition + this.playerGameObjectPosition + this.positionShift, Mathf.Clamp01(this.lerpSpeedCurrent * Time.smoothDeltaTime));
                    break;
                case FollowMovement.SmoothDamp:
                    // The velocity field carries the damping state from frame to frame, and the
                    // object settles on the target in roughly 0.03 s.
                    this.transform.position = Vector3.SmoothDamp(this.transform.position, relPosition + playerGameObjectPosition + positionShift, ref this.velocity, smoothTime);
                    break;
            }
        }
        else this.Init();
    }

    public void Init()
    {
        this.playerGameObject = GameObject.FindGameObjectWithTag("Player");
        if (this.playerGameObject != null) {
            // Requires the player object to have a parent that carries PlayerPlane.
            this.playerPlaneInitialPosition = this.playerGameObject.transform.parent.gameObject.GetComponent<PlayerPlane>().initialPosition;
            this.playerFlightModel = this.playerGameObject.GetComponent<FlightModel>();
            // The offset is recorded only on the first successful Init, so finding the player
            // again later keeps the same spacing.
            if (!this.relPositionSet)
            {
                this.relPosition = this.transform.localPosition - playerPlaneInitialPosition;
                this.relPositionSet = true;
            }
        }
    }

    public void SetAdditionalShift(Vector3 vec)
    {
        this.positionShift = vec;
    }

    public Vector3 GetAdditionalShift()
    {
        return this.positionShift;
    }

}

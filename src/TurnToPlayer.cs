/*
 * Each frame, turns the object about the vertical axis toward the player's locator. When
 * maxDeltaAngle is set, it turns only while the needed heading stays within that angle of the
 * object's starting rotation.
 */
using UnityEngine;

public class TurnToPlayer : MonoBehaviour {

    public GameManager gameManager;
    public float turnSpeed = 1f;

	[Tooltip("0 - rotation not limited")]
    public float maxDeltaAngle;

    private Quaternion initialRotation;
    private Vector3 relativePosition;
    private Quaternion desiredRotation;

    void Awake()
    {
        this.initialRotation = this.transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        relativePosition = this.gameManager.player.playerLocator.GetPosition() - this.transform.position;
        // Zeroing the height removes pitch, so only the yaw changes.
        relativePosition.y = 0;
        desiredRotation = Quaternion.LookRotation(relativePosition);
        // With maxDeltaAngle 45, the object stops following once the player is 45 degrees or more
        // off its starting heading and holds its last rotation.
        if (Quaternion.Angle(initialRotation, desiredRotation) < maxDeltaAngle || maxDeltaAngle == 0)
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, desiredRotation, turnSpeed * Time.deltaTime);
    }
}

/*
 * Fires the player's cannon automatically. At most every 0.15 seconds it rescans the AI planes and
 * sets autofire when any present plane older than one second lies within the maximum distance and
 * angle. While autofire holds, shots are spaced by the bullet interval. Each shot starts at the
 * plane position, or two side positions for a double cannon, gets a random yaw spread, and adds
 * the plane's forward speed to the bullet.
 */
using UnityEngine;

public class PlayerCannon : MonoBehaviour
{

    public GameManager gameManager;


    public Cannon cannon;

    [Header("Auto Fire")]
    public float autoFireMaxAngle;
    public float autoFireMaxDistance;
    public float autoFireCannonSpread;

    //prevents from firing when AI plane is just being born and has not fully emerged
    private const float aiPlaneProtectionAfterBirthPeriod = 1.0f;
    /// <summary>
    /// autofire keeps the last scan's result between scans.
    /// </summary>
    private const float aiPlanesRelationRefreshRate = 0.15f;
    private float aiPlanesRelationCalculationTimestamp;

    private float bulletFrequency;
    private bool autofire;

    private float lastBulletTime;


    //local vars
    private int i;
    private float aiPlaneDistance;
    private float aiPlaneOrientationAngle;
    private Vector3 vec;
    private Vector3 vec2;
    private Vector3 rotVec;
    private Quaternion q;
    private float extraSpeed;
    //local vars


    private void Update()
    {
        if (!Game.playerAlive)
            return;

        if (Time.time > aiPlanesRelationCalculationTimestamp + aiPlanesRelationRefreshRate)
        {
            // Reset so it is true only when this scan finds a qualifying plane.
            autofire = false;

            for (i = 0; i < gameManager.aiPlaneManager.aiPlanes.Count; i++)
            {
                if (!gameManager.aiPlaneManager.aiPlanes[i].IsPresent())
                    continue;

                if (!gameManager.aiPlaneManager.aiPlanes[i].flightModel)
                    continue;

                // Planes present for under one second are skipped.
                if (gameManager.aiPlaneManager.aiPlanes[i].IsPresentFor() < aiPlaneProtectionAfterBirthPeriod)
                    continue;

                aiPlaneDistance = Vector3.Distance(gameManager.playerInput.flightModel.GetPosition(), gameManager.aiPlaneManager.aiPlanes[i].flightModel.GetPosition());
                // Angle in degrees, 0 to 180, between the reversed forward vector of the flight
                // model and the direction to the AI plane.
                aiPlaneOrientationAngle = Vector3.Angle(gameManager.playerInput.flightModel.GetForwardVector() * (-1.0f), gameManager.aiPlaneManager.aiPlanes[i].flightModel.GetPosition() - gameManager.playerInput.flightModel.GetPosition());

                // Both limits must hold; the first plane that matches ends the scan.
                if (aiPlaneDistance < autoFireMaxDistance && aiPlaneOrientationAngle < autoFireMaxAngle)
                {
                    autofire = true;
                    break;
                }
            }

            aiPlanesRelationCalculationTimestamp = Time.time;
        }

        // bulletFrequency is the minimum gap in seconds between shots; a value of 0.2 allows at
        // most five shots per second.
        if (autofire && (Time.timeSinceLevelLoad > lastBulletTime + bulletFrequency))
        {
            lastBulletTime = Time.timeSinceLevelLoad;

            Fire();
        }
    }

    public void Init()
    {
        // planeSpecifics is filled in by PlayerInput.Init, so that has to run first.
        SetBulletFrequency(gameManager.playerInput.planeSpecifics.playerBulletFrequency);
    }

    public void Fire()
    {
        vec = gameManager.playerInput.flightModel.GetPosition();
        if (gameManager.playerInput.planeSpecifics.doubleCannon)
        {
            // vec2 is set only for a double cannon; then vec moves left and vec2 right by the
            // spacing, while a single cannon fires from the centre.
            vec2 = vec + gameManager.playerInput.flightModel.GetRightVector() * gameManager.playerInput.planeSpecifics.doubleCannonSpacing;
            vec = vec + gameManager.playerInput.flightModel.GetLeftVector() * gameManager.playerInput.planeSpecifics.doubleCannonSpacing;
        }

        rotVec = gameManager.playerInput.flightModel.GetRotation().eulerAngles;
        // Random yaw within plus or minus the spread; a spread of 3 gives a heading within 3
        // degrees either way.
        rotVec.y += Random.Range(-autoFireCannonSpread, autoFireCannonSpread);
        q = Quaternion.Euler(rotVec);

        // The bullet speed includes the plane's current forward speed plus the plane's own addend.
        extraSpeed = gameManager.playerInput.flightModel.GetCurrentMovementSpeedForward() + gameManager.playerInput.planeSpecifics.bulletSpeedAddend;

        // The statistic and sound are counted once and only when the first shot fires; the second
        // shot, sharing rotation q, fires only then.
        if (cannon.Fire(vec, q, extraSpeed, gameManager.playerInput.planeSpecifics.cannonForwardPlacement, Bullet.BulletOwner.Player))
        {
            Game.StatsAddShotFired();
            gameManager.soundManager.Play(SoundManager.soundId.bulletFire, 1.0f);

            if (gameManager.playerInput.planeSpecifics.doubleCannon)
            {
                cannon.Fire(vec2, q, extraSpeed, gameManager.playerInput.planeSpecifics.cannonForwardPlacement, Bullet.BulletOwner.Player);
            }
        }
    }

    public void SetBulletFrequency(float f)
    {
        bulletFrequency = f;
    }
}

/*
 * Fires missiles from an AI plane at the player. Init reads the fire interval and whether missile
 * attack is on from the plane's specifics, and it must run before Update does anything, since
 * missileAttackEnabled starts false. Update launches one volley when the player is close and well
 * enough in front, and missileFrequency seconds have passed since the last launch. A twin setup
 * fires a second missile from the opposite side.
 */
using UnityEngine;

public class AIPlaneMissileLauncher : MonoBehaviour {

    public MissileLauncher missileLauncher;

    [Header("Auto Fire")]
    public float autoFireMaxAngle;
    public float autoFireMaxDistance;

    bool missileAttackEnabled;
    float missileFrequency;
    bool autofire = false;
    /// <summary>
    /// Time of the last launch, in Time.timeSinceLevelLoad seconds; starting at 0 means the first
    /// volley waits missileFrequency seconds after the level loads.
    /// </summary>
    float lastMisileTime = 0;
    /// <summary>
    /// Sideways offset, in world units, of each twin launch point from the plane's position.
    /// </summary>
    private const float missileLauncherTwinSpacing = 17.5f;
    private AIPlane aiPlane;

    private Vector3 vec;
    private Vector3 vec2;
    private Missile firedMissile;
    private Quaternion firedMissileDirection;

    // Use this for initialization
    void Awake () {
        aiPlane = GetComponent<AIPlane>();
	}

    // Update is called once per frame
    void Update() {

        if (!missileAttackEnabled)
        {
            return;
        }

        if (!Game.playerAlive)
        {
            return;
        }

        if (!aiPlane.IsPresent())
        {
            return;
        }

        // Both conditions must hold: distance below autoFireMaxDistance and orientation angle
        // below autoFireMaxAngle.
        autofire = aiPlane.GetPlayerPlaneDistance() < autoFireMaxDistance && aiPlane.GetPlayerPlaneOrientationAngle() < autoFireMaxAngle;


        if (autofire && Time.timeSinceLevelLoad > lastMisileTime + missileFrequency)
        {
            lastMisileTime = Time.timeSinceLevelLoad;
            LaunchMissile();
        }
    }

    public void Init()
    {
        missileFrequency = aiPlane.planeSpecifics.opponentMissileFrequency;
        missileAttackEnabled = (aiPlane.planeSpecifics.opponentAttackMode == PlaneSpecifics.OpponentAttackMode.missile);
    }

    void LaunchMissile()
    {

        vec = aiPlane.flightModel.GetPosition();

        if (aiPlane.planeSpecifics.opponentMissileTwins)
        {
            // vec2 goes to the right and vec to the left, so twin launch points sit 35 units
            // apart.
            vec2 = vec + aiPlane.flightModel.GetRightVector() * missileLauncherTwinSpacing;
            vec = vec + aiPlane.flightModel.GetLeftVector() * missileLauncherTwinSpacing;
        }
        
        firedMissileDirection = aiPlane.flightModel.GetRotation();
        // Zeroing the x and z components keeps only the y and w parts, leaving a turn about the
        // vertical axis so the missile starts level.
        firedMissileDirection.x = 0;
        firedMissileDirection.z = 0;

        // The second twin only fires if the first Fire call succeeded, and the launch sound plays
        // once per volley.
        if (missileLauncher.Fire(vec, firedMissileDirection, aiPlane.planeBehavioralModel.gameObject, aiPlane.gameManager.player.playerLocator.transform))
        {
            aiPlane.gameManager.soundManager.Play(SoundManager.soundId.missileFire);

            if (aiPlane.planeSpecifics.opponentMissileTwins)
            {
                missileLauncher.Fire(vec2, firedMissileDirection, aiPlane.planeBehavioralModel.gameObject, aiPlane.gameManager.player.playerLocator.transform);
            }
        }
    }
}

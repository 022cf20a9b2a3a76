/*
 * Holds per-plane settings set in the inspector: the engine sound choice, the cannon placement,
 * how the plane attacks and drops parachutes as an opponent, and the firing and camera-shift
 * values used when the player flies it.
 */
using UnityEngine;


public class PlaneSpecifics : MonoBehaviour
{

    [Space(10)]
    public PlaneEngineSound.planeEngineSoundId engineSound;
    [Space(10)]
    public float cannonForwardPlacement;
    [Header("As Opponent")]
    public bool cruiseSeekingPlayerPlane;
    public OpponentAttackMode opponentAttackMode;
    public float opponentMissileFrequency;
    public bool opponentMissileTwins;
    public float opponentBulletFrequency;
    public int hitpoints;
    [Range(0, 3)]
    public int parachuteDrop;
    [Header("As Player")]
    public float directionViewportShiftRatio;
    public float playerBulletFrequency;
    public float bulletSpeedAddend;
    public bool doubleCannon;
    /// <summary>
    /// Applied on each side of the centre, so with the default of 20 the two muzzles are 40 units
    /// apart.
    /// </summary>
    public float doubleCannonSpacing = 20.0f;

    public enum OpponentAttackMode
    {
        none,
        missile,
        cannon
    }
}

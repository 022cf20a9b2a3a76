/*
 * Groups nine engine loop clips, propeller, jet and others, into one serializable block set in the
 * Inspector.
 */
using UnityEngine;

/// <summary>
/// Holds one engine loop per PlaneEngineSound.planeEngineSoundId.
/// </summary>
[System.Serializable]
public class PlaneEngineSoundClip
{
    public AudioClip planePropeller;
    public AudioClip planePropellerHigherPitch;
    public AudioClip planePropellerLowerPitch;
    public AudioClip planeJet;
    public AudioClip planeJetLowerPitch;
    public AudioClip planeJetSpace;
    public AudioClip planeWind;
    public AudioClip planeUfo;
    public AudioClip planeHelicopter;
}

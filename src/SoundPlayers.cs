/*
 * Groups audio clips into serializable sets that the Inspector shows as sections: combat and
 * player effects, in-game cues, and menu or interface sounds. Some combat clips have a pair of
 * hidden floats: a minimum gap in seconds and a last-played time.
 */
using UnityEngine;
using System;

[Serializable]
public class soundGroupPlayer
{
    public AudioClip collectableItem;
    /// <summary>
    /// These pairs are hidden from the Inspector, so only the clip is assigned there. For example,
    /// parachute has a 0.1 second minimum gap.
    /// </summary>
    public AudioClip parachute; [HideInInspector] public float parachuteMinDelay = 0.1f, parachuteLastPlayed;
    public AudioClip crash; [HideInInspector] public float crashMinDelay = 0.1f, crashLastPlayed;
    /// <summary>
    /// Impact sounds use a shorter 0.05 second gap than crash and parachute.
    /// </summary>
    public AudioClip partImpact; [HideInInspector] public float partImpactMinDelay = 0.05f, partImpactLastPlayed;
    public AudioClip partImpactWater; [HideInInspector] public float partImpactWaterMinDelay = 0.05f, partImpactWaterLastPlayed;
    public AudioClip reactiveObjBreak; [HideInInspector] public float reactiveObjBreakMinDelay = 0.1f, reactiveObjBreakLastPlayed;
    public AudioClip bulletFire;
    public AudioClip bulletFireTank; [HideInInspector] public float bulletFireTankMinDelay = 0.05f, bulletFireTankLastPlayed;
    public AudioClip bulletFireOpponent;
    public AudioClip bulletAirExplo;
    public AudioClip missileFire;
    public AudioClip missileImpact;
    public AudioClip hit;
}


[Serializable]
public class soundGroupGame
{
    /// <summary>
    /// These clips have no delay fields.
    /// </summary>
    public AudioClip gameBegin;
    public AudioClip indicator;
    public AudioClip indicatorBoss;
    public AudioClip indicatorDown;
    public AudioClip indicatorAlert;
    public AudioClip levelUp;
}


[Serializable]
public class soundGroupSystem
{
    /// <summary>
    /// These clips have no delay fields either.
    /// </summary>
    public AudioClip screenshot;
    public AudioClip planeSelect;
    public AudioClip planePurchase;
    public AudioClip guiClick;
    public AudioClip guiPop;
    public AudioClip guiSwoosh;
}

using System.Collections;
using UnityEngine;

/// <summary>
/// The damage model of a plane, on its model's root. Each hit of the other side's bullets or of a
/// missile takes one hitpoint and breaks off the parts due at that loss; at zero hitpoints the plane
/// is shot down. Touching ground, water or an obstacle crashes it. A newly born plane blinks and is
/// invulnerable for invulnerabilityPeriod seconds.
/// </summary>
public class PlaneBehavioralModel : MonoBehaviour
{
    public float invulnerabilityPeriod = 3f;
    [Tooltip("Seconds an AI plane's wreck stays before it is removed")]
    public float wreckLifetime = 10f;

    const float blinkFrequency = 0.1f;

    bool operatedByPlayer;
    bool shotDown;
    bool crashed;
    bool blinking = true;
    int hitpoints;
    int initialHitpoints;
    float birthTimestamp;
    Vector3 lastPositionBeforeCrash;
    GameObject lastPartImpactSoundObject;

    FlightModel flightModel;
    PlaneSpecifics planeSpecifics;
    ResetTrail resetTrail;
    PlanePartBehavioralModel[] parts;
    CapsuleCollider[] capsuleColliders;
    GameManager gameManager;
    AIPlaneStatusIndicator statusIndicator;

    void Awake()
    {
        flightModel = GetComponent<FlightModel>();
        planeSpecifics = GetComponent<PlaneSpecifics>();
        resetTrail = GetComponent<ResetTrail>();
        parts = GetComponentsInChildren<PlanePartBehavioralModel>();
        capsuleColliders = GetComponents<CapsuleCollider>();
        initialHitpoints = hitpoints = planeSpecifics.hitpoints;
        birthTimestamp = Time.time;
    }

    /// <summary>
    /// The operator is known by now: PlayerInput.Init marks the player's plane right after it is
    /// instantiated.
    /// </summary>
    void Start()
    {
        if (operatedByPlayer)
        {
            gameManager = GetComponentInParent<Player>().gameManager;
        }
        else
        {
            AIPlane aiPlane = GetComponentInParent<AIPlane>();
            gameManager = aiPlane.gameManager;
            statusIndicator = aiPlane.GetComponentInChildren<AIPlaneStatusIndicator>(true);
            statusIndicator.Init(initialHitpoints);
        }
    }

    void Update()
    {
        if (!blinking)
        {
            return;
        }
        blinking = IsPlaneInvulnerable();
        foreach (PlanePartBehavioralModel part in parts)
        {
            if (!blinking || Mathf.Floor(Time.time / blinkFrequency) % 2 == 0)
            {
                part.ActivatePartRenderer();
            }
            else
            {
                part.DeactivatePartRenderer();
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Messages reach disabled components too; the menu's display models are disabled.
        if (!enabled || IsPlaneBroken() || IsPlaneInvulnerable())
        {
            return;
        }

        if (col.CompareTag(operatedByPlayer ? "BulletAI" : "BulletPlayer") || col.CompareTag("Missile"))
        {
            Hit(col.CompareTag("BulletPlayer"));
        }
        else if (col.CompareTag("Ground") || col.CompareTag("Water") || col.CompareTag("CollisionObject"))
        {
            Break(false);
        }
    }

    void Hit(bool byPlayer)
    {
        hitpoints--;
        if (byPlayer)
        {
            Game.StatsAddHit();
        }
        gameManager.soundManager.Play(SoundManager.soundId.hit);
        if (statusIndicator)
        {
            statusIndicator.ShowHPValue(hitpoints);
        }

        // A part detaches once the plane has lost its share: 3 means 30% of the initial hitpoints.
        foreach (PlanePartBehavioralModel part in parts)
        {
            if (part.detachWhenPlaneLostHitpoints > 0 && (initialHitpoints - hitpoints) * 10 >= part.detachWhenPlaneLostHitpoints * initialHitpoints)
            {
                part.PlanePartGainIndependence(GetVelocity(), true);
            }
        }

        if (hitpoints <= 0)
        {
            Break(true);
        }
    }

    /// <summary>
    /// The plane comes apart: every part falls free, the trails stay behind in the world and the
    /// model coasts to a stop. An AI wreck is removed after wreckLifetime.
    /// </summary>
    void Break(bool byShot)
    {
        shotDown = byShot;
        crashed = !byShot;
        lastPositionBeforeCrash = transform.position;

        foreach (PlanePartBehavioralModel part in parts)
        {
            part.PlanePartGainIndependence(GetVelocity(), false);
        }
        foreach (CapsuleCollider capsuleCollider in capsuleColliders)
        {
            capsuleCollider.enabled = false;
        }
        // Speedstop is refused once control is disabled, so it goes first.
        flightModel.FlightControlSpeedstop();
        flightModel.DisableFlightControl();
        resetTrail.DetachTrails();

        if (statusIndicator)
        {
            statusIndicator.Hide();
        }
        if (!operatedByPlayer)
        {
            // The wreck leaves its slot, whose next model the slot's cruise AI finds among its children.
            transform.parent = null;
            StartCoroutine(RemoveWreckCoroutine());
        }
    }

    IEnumerator RemoveWreckCoroutine()
    {
        yield return new WaitForSeconds(wreckLifetime);
        Destroy(gameObject);
    }

    Vector3 GetVelocity()
    {
        // The plane flies along -forward.
        return flightModel.GetForwardVector() * -flightModel.GetCurrentMovementSpeedForward();
    }

    public bool IsPlaneBroken()
    {
        return shotDown || crashed;
    }

    public bool HasPlaneBeenShotDown()
    {
        return shotDown;
    }

    public Vector3 GetLastPlanePositionBeforeCrash()
    {
        return lastPositionBeforeCrash;
    }

    public bool IsPlaneOperatedByPlayer()
    {
        return operatedByPlayer;
    }

    public void SetPlaneAsOperatedByPlayer()
    {
        operatedByPlayer = true;
    }

    public bool IsPlaneInvulnerable()
    {
        return Time.time < birthTimestamp + invulnerabilityPeriod;
    }

    /// <summary>
    /// Falling parts hitting the same object sound once per plane, so a wreck doesn't rattle.
    /// </summary>
    public bool PartImpactSoundAttempt(GameObject collided)
    {
        if (collided == lastPartImpactSoundObject)
        {
            return false;
        }
        lastPartImpactSoundObject = collided;
        return true;
    }

    public void ResetTrails()
    {
        resetTrail.ResetTrails();
    }
}

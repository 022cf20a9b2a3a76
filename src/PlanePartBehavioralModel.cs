/*
 * Drives one plane part that stays attached until PlanePartGainIndependence detaches it, gives it
 * live physics and the parent's velocity, and optionally attaches a pooled smoke source. After
 * that, collisions and water triggers record the last object hit, play an impact sound scaled by
 * speed through the plane's sound gate, and spawn crash or ripple effects. Entering water starts a
 * sinking phase with raised drag. Update freezes the detached part once it stops or after ten
 * seconds, then parents it to the last object hit or destroys it. Start resolves the GameManager
 * through Player or AIPlane, whichever flies the plane.
 */
using UnityEngine;

public class PlanePartBehavioralModel : MonoBehaviour
{
    [Tooltip("0: ignored, 1..9 = 10..90% of initial plane HP")]
    [Range(0, 9)]
    public int detachWhenPlaneLostHitpoints;
    public bool sourceOfSmoke;

    /// <summary>
    /// The reference is not cleared by DeactivatePlaneSmokeSource.
    /// </summary>
    private PlaneSmokeSource invokedPlaneSmokeSource;

    private bool independent;
    private float independenceTimestamp;
    /// <summary>
    /// Seconds after detachment before Update freezes the part whatever its speed.
    /// </summary>
    private const float maxIndependenceTime = 10.0f;

    private bool impactCollisionEffectDone;
    private bool grounded;

    private bool sinking;
    /// <summary>
    /// Factor applied once to the Rigidbody drag on entering water; a drag of 0.5 becomes 12.5.
    /// </summary>
    private const float sinkingDragMultipler = 25.0f;
    private GameObject lastCollidedObject;
    private float lastCollisionVelocity;
    /// <summary>
    /// Collision speed at which the impact volume reaches 1; a speed of 49 gives 0.25, and anything
    /// faster than 196 still gives 1.
    /// </summary>
    private const float colVelClamp = 196.0f;

    private Rigidbody rb;
    private BoxCollider bCollider;
    private MeshRenderer mRenderer;
    private SpriteRenderer sRenderer;
    private PlaneBehavioralModel planeBehavioralModel;
    private Player player;
    private AIPlane aiPlane;
    private GameManager gameManager;
    private SoundManager soundManager;

    private float impactVolume;
    private Vector3 v;
    private ParticleSystem crashParticleSys;
    private Renderer crashParticleSysRenderer;


    private WaterRipple invokedWaterRipple;

    private CrashParticle invokedCrashParticle;


    private void Awake()
    {
        rb = gameObject.GetComponent<Rigidbody>();
        bCollider = gameObject.GetComponent<BoxCollider>();

        mRenderer = gameObject.GetComponent<MeshRenderer>();
        // The sprite renderer is looked up on children as well, unlike the mesh renderer.
        sRenderer = gameObject.GetComponentInChildren<SpriteRenderer>();
    }

    private void Start()
    {
        planeBehavioralModel = transform.GetComponentInParent<PlaneBehavioralModel>();
        // Init needs the parent plane model, so it runs after the lookup.
        Init();
    }

    private void Update()
    {
        // Attached parts are left alone; only detached parts are settled here.
        if (!independent)
            return;

        if (!rb)
            return;

        if (!grounded)
        {
            // A detached part that has fully come to rest is frozen where it lies.
            if (rb.velocity.magnitude == 0.0f)
            {
                DeactivatePartPhysics();
                grounded = true;

                // Parenting to the last object hit keeps the frozen part with that object; a part
                // that never hit anything is removed.
                if (lastCollidedObject)
                    transform.parent = lastCollidedObject.transform;
                else
                    Destroy(gameObject);

            }
        }

        // Timeout path: a part still moving ten seconds after detachment is frozen the same way,
        // and its smoke is stopped as well.
        if (!grounded && (Time.time - independenceTimestamp > maxIndependenceTime))
        {
            DeactivatePlaneSmokeSource();

            DeactivatePartPhysics();
            grounded = true;

            if (lastCollidedObject)
                transform.parent = lastCollidedObject.transform;
            else
                Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        // Only the first water entry is handled, since the sinking phase begins here.
        if (!sinking)
        {
            if (col.CompareTag("Water"))
            {
                ImpactWaterEffect();
                // Sinking is set before Impact, so later ground hits stay silent; drag acts only
                // on later physics steps, so the recorded speed is the speed at entry.
                PlanePartStartSinkingPhase();

                Impact(col.gameObject);

                DeactivatePlaneSmokeSource();
            }
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        // Every collision updates the last object hit and may play a sound, while crash particles
        // come only from the first collision.
        Impact(col.gameObject);

        ImpactCollisionEffect(col);

        DeactivatePlaneSmokeSource();
    }

    private void Init()
    {
        // The GameManager and SoundManager are reached through Player or AIPlane, depending on
        // whether the parent plane reports being player operated.
        if (planeBehavioralModel.IsPlaneOperatedByPlayer())
        {
            player = planeBehavioralModel.transform.GetComponentInParent<Player>();
            gameManager = player.gameManager;
            soundManager = gameManager.soundManager;
        }
        else
        {
            aiPlane = planeBehavioralModel.transform.GetComponentInParent<AIPlane>();
            gameManager = aiPlane.gameManager;
            soundManager = gameManager.soundManager;
        }
    }

    private void Impact(GameObject collidedObject)
    {
        lastCollidedObject = collidedObject;
        lastCollisionVelocity = rb.velocity.magnitude;

        ImpactSound();
    }

    private void ImpactWaterEffect()
    {
        gameManager.gameIndependents.WaterRippleEffect(transform.position);
        gameManager.gameIndependents.CrashParticleSys(transform.position);
    }

    private void ImpactCollisionEffect(Collision col)
    {
        if (!impactCollisionEffectDone)
        {
            impactCollisionEffectDone = true;

            if (!sinking)
            {
                gameManager.gameIndependents.CrashParticleSys(transform.position);
            }
        }
    }

    private void ImpactSound()
    {
        // Skips sound when no sound manager was resolved.
        if (!soundManager)
            return;

        impactVolume = Mathf.Clamp01(Mathf.Clamp(lastCollisionVelocity, 0.0f, colVelClamp) / colVelClamp);

        // Only the Ground, CollisionObject and Water tags make a sound, each gated by the plane's
        // PartImpactSoundAttempt; Ground is also muted once the part is sinking.
        if (lastCollidedObject.CompareTag("Ground"))
        {
            if (!sinking)
            {
                if (planeBehavioralModel.PartImpactSoundAttempt(lastCollidedObject))
                {
                    soundManager.Play(SoundManager.soundId.partImpact, impactVolume);
                }
            }
        }
        else if (lastCollidedObject.CompareTag("CollisionObject"))
        {
            if (planeBehavioralModel.PartImpactSoundAttempt(lastCollidedObject))
            {
                soundManager.Play(SoundManager.soundId.partImpact, impactVolume);
            }
        }
        else if (lastCollidedObject.CompareTag("Water"))
        {
            if (planeBehavioralModel.PartImpactSoundAttempt(lastCollidedObject))
            {
                soundManager.Play(SoundManager.soundId.partImpactWater, impactVolume);
            }
        }

    }

    public bool IsAlreadyIndependent()
    {
        return independent;
    }

    #region physics and graphics
    /// <summary>
    /// Repeat calls do nothing. Physics is switched on, the part inherits the parent's velocity so
    /// it keeps the plane's motion, and unparenting lets it move freely; the timestamp starts the
    /// ten-second timeout.
    /// </summary>
    public void PlanePartGainIndependence(Vector3 parentVelocity, bool modelPersisting)
    {
        if (!independent)
        {
            ActivatePartPhysics();
            ActivateSmokeSourceIfEnabled();

            rb.velocity = parentVelocity;
            independent = true;
            independenceTimestamp = Time.time;

            transform.parent = null;
        }
    }

    private void PlanePartStartSinkingPhase()
    {
        sinking = true;
        rb.drag *= sinkingDragMultipler;
    }

    private void ActivatePartPhysics()
    {
        // Makes the body dynamic with gravity and speculative continuous detection, and enables
        // the collider if there is one.
        rb.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
        rb.interpolation = RigidbodyInterpolation.Extrapolate;
        rb.useGravity = true;
        rb.isKinematic = false;

        if (bCollider)
        {
            bCollider.enabled = true;
        }
    }

    private void DeactivatePartPhysics()
    {
        // Freezes the part as kinematic, without gravity and asleep, with its collider off, so it
        // no longer reacts to hits.
        rb.isKinematic = true;
        rb.useGravity = false;
        rb.interpolation = RigidbodyInterpolation.None;
        rb.collisionDetectionMode = CollisionDetectionMode.Discrete;
        rb.Sleep();

        if (bCollider)
        {
            bCollider.enabled = false;
        }
    }

    public void ActivatePartRenderer()
    {
        if (mRenderer)
        {
            mRenderer.enabled = true;
        }

        if (sRenderer)
        {
            sRenderer.enabled = true;
        }
    }

    public void DeactivatePartRenderer()
    {
        if (mRenderer)
        {
            mRenderer.enabled = false;
        }

        if (sRenderer)
        {
            sRenderer.enabled = false;
        }
    }

    public bool HasSmokeSourceEnabled()
    {
        return sourceOfSmoke;
    }

    public void ActivateSmokeSourceIfEnabled()
    {
        // Pulls at most one pooled source per part; if the pool returns none, nothing is attached
        // and a later call may try again.
        if (sourceOfSmoke && !invokedPlaneSmokeSource)
        {
            invokedPlaneSmokeSource = gameManager.gameObjectPool.PullOutPlaneSmokeSource();

            if (invokedPlaneSmokeSource)
            {
                invokedPlaneSmokeSource.EnterGameplay(transform.position);
                // Parented to the part so the smoke follows it.
                invokedPlaneSmokeSource.gameObject.transform.parent = transform;
            }
        }
    }

    public void DeactivatePlaneSmokeSource()
    {
        // Only takes the source out of gameplay; the reference is kept.
        if (sourceOfSmoke && invokedPlaneSmokeSource)
        {
            invokedPlaneSmokeSource.ExitGameplay();
        }
    }
    #endregion
}

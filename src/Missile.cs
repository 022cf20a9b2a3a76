/*
 * Drives one pooled homing missile from launch to its return to the pool. EnterGameplay places and
 * resets the missile and starts a lifetime coroutine. After that, Update turns it toward its
 * target and raises the danger alert when it gets close. A trigger hit or the end of the lifetime
 * calls ExplodeAndExitGameplay, which hides the missile but leaves its trail enabled. A second
 * coroutine then waits exitGameplayTimeout seconds and hands the index back to the pool. The
 * missile may also pull a smoke source from the pool for a short puff.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;

public class Missile : MonoBehaviour
{
    public float fuelLifetime;
	public float safeDestroyLifetime;
	const float exitGameplayTimeout = 5.0f;

    public float trailTimeImpactMultiplier;
    float defaultTrailTime;

    [Space(10f)]
    public float homingRatio;
	public float delayBeforeHoming;
	[Space(10f)]
	public float closeToTargetDistance;
    public float visualDistance;

	[HideInInspector]
	public GameObjectPool gameObjectPool;
	[HideInInspector]
	public int indexInPoolArray = -1;

	[HideInInspector]
	public Vector3 pooledHomePosition;

    const float noFuelFallRatio = 0.2f;

    // Properties
    float currentFall;

	Transform targetObject;
    float enterGameplayTime;

    PlaneSmokeSource invokedPlaneSmokeSource;

	// Internal
    SphereCollider col;
    IgnoreCollision ic;
    MoveForward moveFwd;
    MeshRenderer mesh;
    TrailRenderer trail;
    ParticleSystem particleSys;

	// Temp
	Vector3 v;
    Quaternion lookToTargetRotation;

     IEnumerator lifetimeRoutine, exitGameplayTimeoutRoutine;


	// MonoBehaviour methods

	void Awake() {
        col = GetComponent<SphereCollider>();
        ic = GetComponent<IgnoreCollision>();
		moveFwd = GetComponent<MoveForward>();
        mesh = GetComponentInChildren<MeshRenderer>();
        trail = GetComponentInChildren<TrailRenderer>();
        particleSys = GetComponentInChildren<ParticleSystem>();

        // Kept so that each reuse can restore the trail length set in the inspector.
        defaultTrailTime = trail.time;
    }

	void Update() {

		// Guard
		if (!gameObjectPool.IsMissileInGame(indexInPoolArray)) {
			return;
		}

		// Only follow target if it exists
		if(targetObject && Game.playerAlive && Time.time > enterGameplayTime + delayBeforeHoming) {

            // Rotate towards target
            AdjustDirectionToTarget(Time.time > enterGameplayTime + fuelLifetime);

			// Activate close-to-target alert indicator
			if (IsCloseToTarget()) {
				gameObjectPool.gameManager.DangerAlertTrigger();
			}
        }
    }

	void OnTriggerEnter(Collider col) {

        // Ignore this tag
        if (col.CompareTag("CollisionPredict")) {
            return;
        }

        // Ignore this tag
        if (col.CompareTag("Item")) {
            return;
        }

        if (col.CompareTag("Water")) {
            // Water still leads on to the explosion below; it only adds a ripple first.
            gameObjectPool.gameManager.gameIndependents.WaterRippleEffect(transform.position);
        }

        ExplodeAndExitGameplay();
    }


    // Properties
	public void EnterGameplay(Vector3 pos, Quaternion rot, GameObject launcherOwner, Transform target) {

		// Fill ignore list for safe starting down launcher owner
		ic.ignoreList = launcherOwner.GetComponents<CapsuleCollider>();
        ic.Initialize();

        transform.position = pos;
        transform.rotation = rot;

        col.enabled = true;
        mesh.enabled = true;
        trail.enabled = true;

        // Clearing after moving to the new position stops the trail from joining the previous
        // flight's points to this one.
        trail.time = defaultTrailTime;
        trail.Clear();

        particleSys.Play();
        moveFwd.enabled = true;

        targetObject = target;
        enterGameplayTime = Time.time;
        // Resetting the fall lets a reused missile start level.
        currentFall = 0;

        // The enumerator is kept so that StopCoroutine can cancel this exact run.
        lifetimeRoutine = LifetimeCoroutine();
		StartCoroutine(lifetimeRoutine);
    }

	IEnumerator LifetimeCoroutine() {

		// Lifetime
		yield return new WaitForSeconds(safeDestroyLifetime);

		ExplodeAndExitGameplay();
	}

	void ExplodeAndExitGameplay() {

		// A hit ends the lifetime too, so the hidden missile can't explode a second time.
		StopCoroutine(lifetimeRoutine);

		// Effects and sound play only when a target still exists within visualDistance. Otherwise
		// the missile just disappears.
		if (IsVisualyCloseToTarget()) {
			gameObjectPool.gameManager.gameIndependents.CrashParticleSys(transform.position);
            MakeSomeSmoke();
            gameObjectPool.gameManager.soundManager.Play(SoundManager.soundId.missileImpact);
        }

		// The trail is left enabled on purpose, so it stays visible during the timeout while
		// everything else is hidden.
		col.enabled = false;
		moveFwd.enabled = false;
		mesh.enabled = false;
		particleSys.Stop();

        exitGameplayTimeoutRoutine = ExitGameplayAfterTimeoutCoroutine();
        StartCoroutine(exitGameplayTimeoutRoutine);
    }

    IEnumerator ExitGameplayAfterTimeoutCoroutine() {

        // Sit there nearly-invisible
        yield return new WaitForSeconds(exitGameplayTimeout);
        ExitGameplay();
    }

    void ExitGameplay() {
        trail.enabled = false;
        // Cancels any coroutine still pending before the object goes back to the pool.
        StopAllCoroutines();
        gameObjectPool.ReturnMissile(indexInPoolArray);
    }

    void AdjustDirectionToTarget(bool fall) {
        // Rotate missile towards its target object
        lookToTargetRotation = Quaternion.LookRotation(transform.position - targetObject.position, Vector3.forward);
        lookToTargetRotation.x = 0;
        lookToTargetRotation.z = currentFall;

        if (fall) {
            // The fall grows by 0.2 per second without fuel, so after 2 s z is 0.4.
            currentFall += noFuelFallRatio * Time.deltaTime;
        }

        // Each frame covers the fraction deltaTime × homingRatio of the remaining turn. With
        // homingRatio 2 at 60 fps, that is about 3.3% per frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookToTargetRotation, Time.deltaTime * homingRatio);
    }

    bool IsCloseToTarget() {
        // This dereferences targetObject without a check. Its only caller, Update, tests for the
        // target first.
        if (Vector3.Distance(transform.position, targetObject.position) < closeToTargetDistance) {
            return true;
        }

        return false;
    }

    bool IsVisualyCloseToTarget() {
        // The null check is needed here because an explosion can happen after the target is gone.
        if (targetObject && Vector3.Distance(transform.position, targetObject.position) < visualDistance) {
            return true;
        }

        return false;
    }

    void MakeSomeSmoke() {
        // The pool may return nothing, and in that case no smoke is made.
        invokedPlaneSmokeSource = gameObjectPool.PullOutPlaneSmokeSource();
        if (invokedPlaneSmokeSource) {
            invokedPlaneSmokeSource.EnterGameplay(transform.position);
            invokedPlaneSmokeSource.gameObject.transform.parent = transform;
            StartCoroutine(SmokeLifetimeCoroutine());
        }
    }

    IEnumerator SmokeLifetimeCoroutine()
    {
        // The smoke is stopped and returned after 0.1 s, so it is only a brief burst.
        yield return new WaitForSeconds(0.1f);
        EndOfSmoke();
    }

    void EndOfSmoke()
    {
        if (invokedPlaneSmokeSource)
        {
            invokedPlaneSmokeSource.ExitGameplay();
        }
    }
}

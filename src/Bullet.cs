/*
 * Runs one pooled projectile from launch to return. EnterGameplay places the bullet, picks its tag
 * and speed from the owner, turns on its parts and starts a one-second lifetime. A trigger hit and
 * an expired lifetime both lead to StopBulletGameplayActions, which hides the bullet, makes smoke
 * and hands it back to the pool one second later. The pool must set gameObjectPool and
 * indexInPoolArray before EnterGameplay is called.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour
{
    public float defaultSpeedPlayer;
    public float defaultSpeedAI;
    public float trailTimeImpactMultiplier;
    // set by pool upon instantiation, don't set yourself here
    [HideInInspector]
    public GameObjectPool gameObjectPool;
    [HideInInspector]
    public int indexInPoolArray;

    private const float lifetime = 1.0f;
    private const float exitGameplayTimeout = 1.0f;
    // to prevent shooting through other colliders
    public float maxCollisionPlayerDistance = 500f;
    private const float smokeLifetime = 0.1f;
    private PlaneSmokeSource invokedPlaneSmokeSource;
    private SphereCollider col;
    private MoveForward moveFwd;
    private MeshRenderer mesh;
    private TrailRenderer trail;
    private float defaultTrailTime;
    private float speed;
    private float distanceFromPlayer;
	private IEnumerator lifetimeRoutine;
    private IEnumerator exitGameplayTimeoutRoutine;

    void Awake()
    {
        col = GetComponent<SphereCollider>();
        moveFwd = GetComponent<MoveForward>();
        mesh = GetComponentInChildren<MeshRenderer>();
        trail = GetComponentInChildren<TrailRenderer>();
        // Stored once so each launch can restore the trail length after an impact has changed it.
        defaultTrailTime = trail.time;
    }

    void Update()
    {
        // Once the collider is off the bullet can no longer hit anything, so the distance check is
        // skipped.
        if (!col.enabled)
        {
            return;
        }

        distanceFromPlayer = Vector3.Distance(transform.position, gameObjectPool.gameManager.player.playerLocator.GetPosition());
        // With the default 500, a bullet 600 units from the player stops colliding but keeps
        // flying until its lifetime ends.
        if (distanceFromPlayer > maxCollisionPlayerDistance)
        {
            col.enabled = false;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("CollisionPredict"))
        {
            return;
        }
        if (col.CompareTag("Bullet - unset"))
        {
            return;
        }
        if (col.CompareTag("Item"))
        {
            return;
        }

        ImpactSimulation();
    }

    public enum BulletOwner
    {
        Player,
        AI
    }

    public void EnterGameplay(Vector3 pos, Quaternion rot, float extraSpeed, float extraForwardPosition, BulletOwner bulletOwner)
    {
        switch (bulletOwner)
        {
            case BulletOwner.Player:
                gameObject.tag = "BulletPlayer";
                speed = defaultSpeedPlayer;
                break;
            case BulletOwner.AI:
                gameObject.tag = "BulletAI";
                speed = defaultSpeedAI;
                break;
        }
        transform.position = pos;
        transform.rotation = rot;
        // Moves the bullet back along its facing by extraForwardPosition; a negative value moves
        // it ahead.
        transform.Translate(transform.forward * - extraForwardPosition, Space.World);

        col.enabled = true;
        mesh.enabled = true;
        trail.enabled = true;
        trail.time = defaultTrailTime;
        // Clears old trail points so no streak is drawn from where the bullet was last used.
        trail.Clear();
        moveFwd.enabled = true;
        moveFwd.speed = speed + extraSpeed;
        
        // The handle is kept so an impact can stop this coroutine and the lifetime end doesn't run
        // a second time.
        lifetimeRoutine = LifetimeCoroutine();
        StartCoroutine(lifetimeRoutine);
    }

    private IEnumerator LifetimeCoroutine()
    {
        yield return new WaitForSeconds(lifetime);
        EndOfLifetimeWhileNoImpactBefore();
    }

    private void ImpactSimulation()
    {
        gameObjectPool.gameManager.gameIndependents.CrashParticleSys(transform.position);
        
        StopBulletGameplayActions();

        StopCoroutine(lifetimeRoutine);
    }

    private void EndOfLifetimeWhileNoImpactBefore()
    {
        StopBulletGameplayActions();

        // Only AI bullets that expire in the air play the explosion sound; impacts spawn crash
        // particles instead.
        if (gameObject.tag == "BulletAI")
        {
            gameObjectPool.gameManager.soundManager.Play(SoundManager.soundId.bulletAirExplo, 1f);
        }
    }

    private void StopBulletGameplayActions()
    {
        MakeSomeSmoke();
        col.enabled = false;
        moveFwd.enabled = false;
        mesh.enabled = false;
        // The rescaled trail fades over the one second left before the pool takes the bullet back.
        trail.time = defaultTrailTime * trailTimeImpactMultiplier;

        exitGameplayTimeoutRoutine = ExitGameplayAfterTimeoutCoroutine();
        StartCoroutine(exitGameplayTimeoutRoutine);
    }

    private IEnumerator ExitGameplayAfterTimeoutCoroutine()
    {
        yield return new WaitForSeconds(exitGameplayTimeout);
        ExitGameplay();
    }

    private void ExitGameplay()
    {
        gameObject.tag = "Bullet - unset";
        trail.enabled = false;
        moveFwd.enabled = false;
        // Also cancels any lifetime or smoke coroutine still pending, so none runs after the
        // bullet is reused.
        StopAllCoroutines();
        gameObjectPool.ReturnBullet(indexInPoolArray);
    }

    private void MakeSomeSmoke()
    {
        invokedPlaneSmokeSource = gameObjectPool.PullOutPlaneSmokeSource();
        if (invokedPlaneSmokeSource)
        {
            invokedPlaneSmokeSource.EnterGameplay(transform.position);
            // Parenting makes the smoke follow the bullet; it ends after 0.1 s, well before the
            // one-second exit.
            invokedPlaneSmokeSource.gameObject.transform.parent = transform;

            StartCoroutine(SmokeLifetimeCoroutine());
        }
    }

    private IEnumerator SmokeLifetimeCoroutine()
    {
        yield return new WaitForSeconds(smokeLifetime);
        EndOfSmoke();
    }

    private void EndOfSmoke()
    {
        invokedPlaneSmokeSource.ExitGameplay();
    }
}

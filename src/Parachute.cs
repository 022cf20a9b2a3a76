/*
 * Runs one pooled parachute pickup. EnterGameplay places it, plays the appear transform and keeps
 * its colliders off. Life turns the colliders on after pickupAvailableAfter seconds, then plays
 * the disappear transform when the lifetime ends. A separate coroutine eases the spin from ten
 * times its inspector speed back down to normal. When a live player touches it, the game manager
 * is told, the screen fades to white, and 1.5 s later ExitGameplay restores every changed value
 * and returns the index to the pool.
 */
using UnityEngine;
using System.Collections;

public sealed class Parachute : MonoBehaviour
{
	[HideInInspector]
	public GameObjectPool gameObjectPool;
	[HideInInspector]
	public int indexInPoolArray;
	[HideInInspector]
	public Vector3 pooledHomePosition;

    public float lifetime;
	const float pickupAvailableAfter = 1f;
    const float pickupUnavailableBlinkFrequency = 0.15f;
    const float lifetimeAfterPickupAnimation = 1.5f;

	[HideInInspector]
	public bool unavailable;

    // Properties
    Vector3 initialScale;
    float initialRotationSpeedZ;
    const float rotationSpeedUp = 10f;
    const float rotationSpeedUpRelease = 0.75f;

    // Internal
    SphereCollider[] spColliders;
    ItemPickupEffect itemPickupEffect;

    ParachuteModelTransform pmt;
    MeshRenderer meshRenderer;
    Rotate rot;

	// Temp
	int i;
    float pickupAvailableTimestamp;
    float t;
    IEnumerator lifeRoutine;

	// Monobehaviour methods
    void Awake() {
        spColliders = GetComponentsInChildren<SphereCollider>();
        itemPickupEffect = GetComponent<ItemPickupEffect>();

        pmt = GetComponentInChildren<ParachuteModelTransform>();
        meshRenderer = GetComponentInChildren<MeshRenderer>();
        rot = GetComponentInChildren<Rotate>();

        initialScale = transform.localScale;
        // Captured so that the spin-up and the reset both go back to the inspector value.
        initialRotationSpeedZ = rot.speedZ;
    }

	void OnTriggerEnter (Collider col) {

		// Guard
		if (!gameObjectPool.IsParachuteInGame(indexInPoolArray)) {
			return;
        }

        // Guard
        if (unavailable) {
            return;
        }

        if (col.CompareTag("Player") && Game.playerAlive) {
            
			// Set first because the parachute has several sphere colliders. Without it, a second
			// trigger in the same frame could pick it up twice.
			unavailable = true;

			// Start screen fade feature
			gameObjectPool.gameManager.ParachutePickUp();

            gameObjectPool.gameManager.sceneManagerGame.screenFader.FadeScreenIn(Color.white, false, false);

            itemPickupEffect.Play(false);
			StartCoroutine(ExitGameplayAfterTimeout());
        }
	}

	public void EnterGameplay(Vector3 pos) {

        transform.position = pos;
        transform.rotation = Quaternion.identity;

        rot.enabled = true;

        pmt.Play(ParachuteModelTransform.state.appear);

        unavailable = false;

        // The colliders stay off for the first second. Life enables them.
        SetColliderState(false);
        
        lifeRoutine = Life();
        StartCoroutine(lifeRoutine);

        StartCoroutine(RotationControllerCoroutine());
    }

	IEnumerator Life() {

        // Wait until can be picked up
        yield return new WaitForSeconds(pickupAvailableAfter);

        // Parachute is now able to be picked up
        SetColliderState(true);

        // Lifetime left
        yield return new WaitForSeconds(lifetime - pickupAvailableAfter);

        EndOfLifetime();

    }

    public void EndOfLifetime() {
        unavailable = true;
        pmt.Play(ParachuteModelTransform.state.disappear);
    }

    IEnumerator RotationControllerCoroutine() {

        // "Rotate up" the rotation speed
        t = 0;
        while (t <= 1f) {
            // t rises by 0.75 per second, so the ramp takes about 1.33 s. An initial speed of 30
            // starts at 300 and eases down to 30.
            rot.speedZ = Mathf.Lerp(initialRotationSpeedZ * rotationSpeedUp, initialRotationSpeedZ, t);
            rot.SetLocalRotationVectorFromInspectorValues();
            yield return null;
            t += Time.deltaTime * rotationSpeedUpRelease;
        }
    }

	IEnumerator ExitGameplayAfterTimeout() {

        // Don't Life()
        if (lifeRoutine != null) {
            StopCoroutine(lifeRoutine);
        }

        // Allow some time to bring in bonus parachute
        yield return new WaitForSeconds(lifetimeAfterPickupAnimation);

		// Automatically return to the pool
		ExitGameplay();
	}

	public void ExitGameplay() {
		if (lifeRoutine != null) {
			StopCoroutine(lifeRoutine);
			// Cleared so that a later exit does not stop a finished routine again.
			lifeRoutine = null;
		}
		SetColliderState(false);

		// Restore initial state
		transform.localScale = initialScale;

		rot.enabled = false;
		rot.speedZ = initialRotationSpeedZ;

		// Set rotation to initial state
		rot.SetLocalRotationVectorFromInspectorValues();
		rot.SetRotationToDefault();

        // Stop transform control, restore to exact initial values
        pmt.StopAndResetToInitial();

        // Turn back on
        meshRenderer.enabled = true;

		// Automatically return to the pool
		gameObjectPool.ReturnParachute(indexInPoolArray);
	}

    void SetColliderState(bool enabled) {
        // Null entries are skipped rather than throwing.
        for (i = 0; i < spColliders.Length; i++) {
            if (spColliders[i] != null) {
                spColliders[i].enabled = enabled;
            }
        }
    }
}

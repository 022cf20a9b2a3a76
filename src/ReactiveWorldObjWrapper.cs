/*
 * A trigger or collision on the outer collider of a breakable object breaks it, but only the first
 * hit counts. That hit can disable the wrapper's own colliders, sets off every listed part, plays
 * a break sound and counts a collapsed structure.
 */
using UnityEngine;

public class ReactiveWorldObjWrapper : MonoBehaviour {

	public GameManager gameManager;

	[Space(10)]
	public ReactiveWorldObjPart[] reactiveWorldObjParts;

	[Tooltip ("Deactivate collider of wrapper on collision or trig. Use for things that stay being obstacles")]
	[Header ("On Collision or Trigger Enter")]
	public bool deactivateCollider;

	bool firstReaction = true;
	public bool playBreakingSound = true;

	Collider[] ownColliders;


	void Awake () {
		ownColliders = GetComponents <Collider>();		
	}
	
	void OnTriggerEnter (Collider col) {
		if (col.CompareTag ("CollisionPredict")) return;
		// Planes that report invulnerability leave the object intact.
		if (col.CompareTag ("Player") || col.CompareTag ("AIPlane")) {
			// extra layer to ensure invulnerability state
			if (col.gameObject.GetComponent <PlaneBehavioralModel>().IsPlaneInvulnerable()) return;
		}
		// The direction points from the other object toward this one. Example: other at (0,0,10),
		// wrapper at origin, so vec = (0,0,-1).
		Vector3 vec = col.transform.position - transform.position;
		vec = -vec.normalized;
		ReactOnCollision (vec);
	}
	void OnCollisionEnter (Collision col) {
		// Uses only the first contact point.
		Vector3 vec = col.contacts[0].point - transform.position;
		vec = -vec.normalized;
		ReactOnCollision (vec);
	}

	void ReactOnCollision (Vector3 normalizedCollisionDirection) {
		if (firstReaction) {
			if (deactivateCollider) {
				for (int i = 0; i < ownColliders.Length; i++) {
					if (ownColliders[i] != null) ownColliders[i].enabled = false;
				}
			}
			for (int i = 0; i < reactiveWorldObjParts.Length; i++) {
				reactiveWorldObjParts[i].ReactOnWrapperCollision (normalizedCollisionDirection);
			}
			if (playBreakingSound) gameManager.soundManager.Play (SoundManager.soundId.reactiveObjBreak, 1);
			Game.StatsAddCollapsedStructures();
		}
		// Cleared after the first call, so later hits do nothing.
		firstReaction = false;
	}
}

/*
 * A breakable sub-part of a world object that sits asleep until its wrapper calls
 * ReactOnWrapperCollision. That call turns on its physics, can push it away from the hit, and
 * starts a timer. Later collisions and water triggers then spawn effects and play impact sounds at
 * most once each. Update puts the part back to rest, kinematic and asleep, once its speed reaches
 * zero or ten seconds pass. Colliders are switched off at that point only if the inspector flags
 * allow it.
 */
using UnityEngine;

public class ReactiveWorldObjPart : MonoBehaviour {

	public GameManager gameManager;

	[Space(10)]
	public bool addForce;
	const float forceAmount = 7500;
	public bool playImpactSound = true;
	const float objectPartImpactSoundVolume = 1f;
	/// <summary>
	/// Each impact sound plays at most once per part; these flags latch after the first play.
	/// </summary>
	bool impactGeneralSoundPlayed;
	bool impactWaterSoundPlayed;
	/// <summary>
	/// Impact sounds are held back until this many seconds after independence. Example: independent
	/// at 5.00, hit at 5.05, so no sound and the flag stays unset; a hit at 5.20 plays it.
	/// </summary>
	const float playImpactSoundAfterBeingIndependentFor = 0.1f;

	[Space(10f)]
	[Tooltip ("Activate particle system. Use for things that start smoking")]
	public bool playParticles;
	[Tooltip ("Deactivate particle system. Use for things that not stay smoking")]
	public bool stopParticles;
	[Space(10f)]
	[Tooltip ("Deactivate collider of part if physically inactive. Use for things that not stay being obstacles")]
	public bool deactivateCollider;
	[Tooltip ("Must touched the ground to allow collider deactivation")]
	public bool onlyIfTouchedGround;
	/// <summary>
	/// Recorded only when onlyIfTouchedGround is set; it lets DeactivatePartPhysics disable
	/// colliders.
	/// </summary>
	bool groundTouched;

	[Space(10f)]
	public bool lockKinematic;

	bool independent;
	float independenceTimestamp;
	const float maxIndependenceTime = 10f;
	bool impactCollisionEffectDone;
	bool grounded;

	Collider[] cols;
	Rigidbody rb;
	ParticleSystem particleSys;
	ParticleSystem.MainModule particleSysSettings;
	AudioSource audioSrc;


	/// <summary>
	/// Cols and rb are used without null checks later, so the object needs a Rigidbody. The
	/// particle system and audio source may be absent and are checked before use.
	/// </summary>
	void Awake () {
		cols = GetComponents <Collider>();
		rb = GetComponent <Rigidbody>();
		rb.Sleep();
		particleSys = GetComponentInChildren <ParticleSystem>();
		audioSrc = GetComponentInChildren <AudioSource>();
	}

	/// <summary>
	/// Does nothing until the part is independent, and stops doing anything once grounded is set.
	/// Example: independent at t=3, still moving, so it is forced to rest once Time.time passes 13.
	/// </summary>
	void Update () {
		if (!independent) return;
		if (!rb) return;
		if (!grounded) {
			if (rb.velocity.magnitude == 0) {
				DeactivatePartPhysics();
				grounded = true;
			}
		}
		if (!grounded) {
			if (Time.time - independenceTimestamp > maxIndependenceTime) {
				DeactivatePartPhysics();
				grounded = true;
				Debug.Log (gameObject.name + " deactivated physics because of sustaining physics activity");
			}
		}
	}

	void OnTriggerEnter (Collider col) {
		if (col.CompareTag ("Water")) ImpactWaterEffect();
	}

	void OnCollisionEnter (Collision col) {
		if (onlyIfTouchedGround && !groundTouched && col.gameObject.CompareTag ("Ground")) {
			groundTouched = true;
		}
		Impact(col.gameObject);
		ImpactCollisionEffect(col);
		// If both flags are set, stopParticles runs last and wins.
		if (particleSys) {
			if (playParticles) {
				particleSys.Play();
				particleSysSettings = particleSys.main;
				particleSysSettings.playOnAwake = true;
			}
			if (stopParticles) {
				particleSys.Stop();
				particleSysSettings = particleSys.main;
				particleSysSettings.playOnAwake = false;
			}
		}
		if (audioSrc) {
			audioSrc.Stop();
		}
	}

	/// <summary>
	/// Only the first call has any effect. The timestamp feeds both the ten-second limit in Update
	/// and the sound delay.
	/// </summary>
	public void ReactOnWrapperCollision (Vector3 normalizedCollisionDirection) {
		if (independent) return;
		ActivatePartPhysics();
		if (addForce) rb.AddForce (normalizedCollisionDirection * forceAmount);
		independent = true;
		independenceTimestamp = Time.time;
	}

	void ActivatePartPhysics () {
		for (int i = 0; i < cols.Length; i++) {
			cols[i].enabled = true;
		}
		rb.WakeUp();
		rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
		rb.interpolation = RigidbodyInterpolation.Interpolate;
		// With lockKinematic, gravity and the kinematic flag are left as they are, so the part
		// only wakes and enables its colliders.
		if (!lockKinematic) {
			rb.useGravity = true;
			rb.isKinematic = false;
		}
		// The small upward nudge keeps the next Update from seeing zero speed and putting the part
		// to rest at once.
		if (rb.velocity.magnitude == 0) rb.velocity = new Vector3 (0, 0.1f, 0);
	}

	void DeactivatePartPhysics () {
		// Reads as deactivateCollider AND (NOT onlyIfTouchedGround OR groundTouched).
		if (deactivateCollider && onlyIfTouchedGround && groundTouched || deactivateCollider && !onlyIfTouchedGround) {
			for (int i = 0; i < cols.Length; i++) {
				cols[i].enabled = false;
			}
		}
		rb.isKinematic = true;
		rb.useGravity = false;
		rb.interpolation = RigidbodyInterpolation.None;
		rb.collisionDetectionMode = CollisionDetectionMode.Discrete;
		rb.Sleep();
	}

	void Impact (GameObject collidedObject) {

	}

	/// <summary>
	/// The ripple plays on every water entry; only the sound is limited to once.
	/// </summary>
	void ImpactWaterEffect () {
		gameManager.gameIndependents.WaterRippleEffect (transform.position);
		if (playImpactSound) {
			if (!impactWaterSoundPlayed) {
				if (Time.time > independenceTimestamp + playImpactSoundAfterBeingIndependentFor) {
					impactWaterSoundPlayed = true;
					gameManager.soundManager.Play (SoundManager.soundId.partImpactWater, objectPartImpactSoundVolume);
				}
			}
		}
	}

	/// <summary>
	/// Crash particles spawn once, at the first contact point of the first collision.
	/// </summary>
	void ImpactCollisionEffect (Collision col) {
		if (!impactCollisionEffectDone) {
			impactCollisionEffectDone = true;
			gameManager.gameIndependents.CrashParticleSys (col.contacts[0].point);
		}
		if (playImpactSound) {
			if (!impactGeneralSoundPlayed) {
				if (Time.time > independenceTimestamp + playImpactSoundAfterBeingIndependentFor) {
					impactGeneralSoundPlayed = true;
					gameManager.soundManager.Play (SoundManager.soundId.partImpact, objectPartImpactSoundVolume);
				}
			}
		}
	}
}

/*
 * Fires a cannon at the player from this object's position at a fixed interval while the player is
 * in range and, in one mode, inside a cone around the object's -forward axis. Update gates on an
 * active flag and on the player being alive. When the cannon sits under a FlightModel, it also
 * checks that the parent plane is still whole. It then applies a one-time settings override,
 * measures distance and angle, and schedules a shot. Each shot runs through a delayed coroutine,
 * plays an optional sound and attaches pooled smoke to the cannon for 0.15 seconds.
 */
using System.Collections;
using UnityEngine;

public class AICannonOperator : MonoBehaviour
{
	public GameManager gameManager;

	[Space(10)]
	public bool playSound = false;
	public bool slightlyLowerVolume = false;

	[Header("Autofire")]
	public DataTypes.AICannonAutofireMode autofireMode;
	public float autoFireFrequency;
	public float autoFireMinDistance;
	public float autoFireDelayed;
	/// <summary>
	/// In the distance-and-angle mode the player must be within 45 degrees of the object's -forward
	/// axis.
	/// </summary>
	const float autoFireMaxAngle = 45;

	[Header("Override Through Gameplay")]
	public bool overrideConditionEnabled = false;
	public int overrideWithShotDownsInSixthLevel = 10;
	public float overrideMinDistance = 250;
	public float overrideFrequency = 2;
	/// <summary>
	/// Set once the override is applied so it is never applied again; nothing here resets it.
	/// </summary>
	bool valuesOverridden = false;

	/// <summary>
	/// Cleared by Deactivate and never set back, so a cannon stopped by a broken plane stays
	/// stopped even when re-enabled.
	/// </summary>
	bool active = true;

	bool autofire;
	bool partOfPlane;
	FlightModel parentFlightModel;
	PlaneBehavioralModel parentPlaneBehavioralModel;
	PlanePartBehavioralModel parentPlanePartBehavioralModel;
	PlaneSmokeSource invokedPlaneSmokeSource;
	float nextBulletTime;
	float playerPlaneOrientationAngle;
	float playerPlaneDistance;

	/// <summary>
	/// A FlightModel among the parents marks the cannon as plane-mounted; the two behavioural
	/// models are cached for the break checks in Update.
	/// </summary>
	void Awake()
	{
		parentFlightModel = GetComponentInParent<FlightModel>();
		parentPlaneBehavioralModel = GetComponentInParent<PlaneBehavioralModel>();
		parentPlanePartBehavioralModel = GetComponentInParent<PlanePartBehavioralModel>();

		if (parentFlightModel)
		{
			partOfPlane = true;
		}
	}

	void Start()
	{
		// Falls back to the GameManager of the enclosing AIPlane when none is assigned.
		if (!gameManager)
		{
			gameManager = GetComponentInParent<AIPlane>().gameManager;
		}
	}

	/// <summary>
	/// Pushes the next shot one autoFireFrequency into the future on every enable, including after
	/// the no-fire zone switch.
	/// </summary>
	void OnEnable()
	{
		SetNextBulletTime();
	}

	void Update()
	{
		if (!active)
		{
			return;
		}

		if (!Game.playerAlive)
		{
			return;
		}

		if (partOfPlane)
		{
			// Once the parent plane is destroyed, the cached FlightModel compares equal to null
			// under Unity's object comparison, which takes the else branch and deactivates the
			// cannon.
			if (parentFlightModel)
			{
				// The cannon stops for good once the plane breaks or its own part has become
				// independent of it.
				if (parentPlaneBehavioralModel.IsPlaneBroken() || parentPlanePartBehavioralModel.IsAlreadyIndependent())
				{
					Deactivate();
					return;
				}
			}
			else
			{
				Deactivate();
				return;
			}
		}

		CheckOperatorSettingsOverride();
		playerPlaneDistance = Vector3.Distance(transform.position, gameManager.player.playerLocator.GetPosition());
		// Distance is tested in every mode; with autoFireMinDistance 250, a player 240 units away
		// passes and one 260 away does not.
		autofire = playerPlaneDistance < autoFireMinDistance;

		if (autofire && autofireMode == DataTypes.AICannonAutofireMode.PlayerDistanceAndAngle)
		{
			playerPlaneOrientationAngle = Vector3.Angle(transform.forward * -1, gameManager.player.playerLocator.GetPosition() - transform.position);
			autofire = playerPlaneOrientationAngle < autoFireMaxAngle;
		}
		
		// The timer is reset before the shot is started, so autoFireDelayed shifts when each
		// bullet leaves but not the spacing; e.g. timer set at 10 s with frequency 2 fires on the
		// first frame after 12 s.
		if (autofire && Time.timeSinceLevelLoad > nextBulletTime)
		{
			SetNextBulletTime();
			Fire();
		}
	}

	void Fire()
	{
		StartCoroutine(FireCoroutine(autoFireDelayed));
	}

	/// <summary>
	/// Sound and smoke follow only when the cannon accepts the shot, so a refused Fire call
	/// produces neither.
	/// </summary>
	IEnumerator FireCoroutine(float fireDelayed)
	{
		yield return new WaitForSeconds(fireDelayed);

		// Zero extra speed and zero forward placement, so the bullet starts at the cannon's own
		// pose.
		if (gameManager.cannon.Fire(transform.position, transform.rotation, 0, 0, Bullet.BulletOwner.AI))
		{
			if (playSound)
			{
				gameManager.soundManager.Play(SoundManager.soundId.bulletFireTank, slightlyLowerVolume ? 0.5f : 1f);
			}

			MakeSomeSmoke();
		}
	}

	void SetNextBulletTime()
	{
		nextBulletTime = Time.timeSinceLevelLoad + autoFireFrequency;
	}

	void Deactivate()
	{
		active = false;
	}

	/// <summary>
	/// Applies at most once, on the first frame Game.killsInLastLevel reaches the threshold; the
	/// new frequency counts from the next scheduled shot, since nextBulletTime is not recomputed
	/// here.
	/// </summary>
	void CheckOperatorSettingsOverride()
	{
		if (!overrideConditionEnabled)
		{
			return;
		}

		if (valuesOverridden)
		{
			return;
		}

		if (Game.killsInLastLevel >= overrideWithShotDownsInSixthLevel)
		{
			autoFireFrequency = overrideFrequency;
			autoFireMinDistance = overrideMinDistance;
			valuesOverridden = true;
		}
	}

	void MakeSomeSmoke()
	{
		// The smoke starts one unit along forward and is parented so it moves with the cannon;
		// when the pool yields nothing, no smoke is shown.
		invokedPlaneSmokeSource = gameManager.gameObjectPool.PullOutPlaneSmokeSource();
		if (invokedPlaneSmokeSource)
		{
			invokedPlaneSmokeSource.EnterGameplay(transform.position + transform.forward);
			invokedPlaneSmokeSource.gameObject.transform.parent = transform;
			StartCoroutine(SmokeLifetimeCoroutine());
		}
	}

	IEnumerator SmokeLifetimeCoroutine()
	{
		yield return new WaitForSeconds(0.15f);
		EndOfSmoke();
	}

	void EndOfSmoke()
	{
		if (invokedPlaneSmokeSource) //in case user leaves the level to menu when smoke exists
		{
			invokedPlaneSmokeSource.ExitGameplay();
		}
	}
}

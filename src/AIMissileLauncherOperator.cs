/*
 * Launches missiles from this object at the player at a fixed interval while the player is alive
 * and closer than autoFireMinDistance. Update follows the cannon operator's pattern without the
 * angle test or plane-break checks. It applies an optional one-time settings override, tests
 * distance, then resets the timer and starts a delayed launch coroutine. A launch the launcher
 * accepts plays an optional sound and shows pooled smoke for 0.15 seconds.
 */
using System.Collections;
using UnityEngine;

public class AIMissileLauncherOperator : MonoBehaviour
{
	/// <summary>
	/// There is no fallback lookup here; Update dereferences this reference directly.
	/// </summary>
	public GameManager gameManager;

	[Space(10)]
	public bool playSound = false;
	public bool slightlyLowerVolume = false;

	[Header("Autofire")]
	public float autoFireFrequency;
	public float autoFireMinDistance;
	public float autoFireDelayed;

	[Header("Override Through Gameplay")]
	public bool overrideConditionEnabled = false;
	public int overrideWithShotDownsInSixthLevel = 10;
	public float overrideMinDistance = 250;
	public float overrideFrequency = 2;
	bool valuesOverridden = false;

	bool active = true;
	
	bool autofire;
	PlaneSmokeSource invokedPlaneSmokeSource;
	float nextMissileTime;
	float playerPlaneDistance;

	/// <summary>
	/// The first launch comes no sooner than autoFireFrequency after each enable.
	/// </summary>
	void OnEnable()
	{
		SetNextMissileTime();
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

		CheckOperatorSettingsOverride();
		playerPlaneDistance = Vector3.Distance(transform.position, gameManager.player.playerLocator.GetPosition());
		autofire = playerPlaneDistance < autoFireMinDistance;

		// The timer resets when the launch is decided, so autoFireDelayed shifts each launch but
		// not the interval between them.
		if (autofire && Time.timeSinceLevelLoad > nextMissileTime)
		{
			SetNextMissileTime();
			Fire();
		}
	}

	void Fire()
	{
		StartCoroutine(FireCoroutine(autoFireDelayed));
	}

	IEnumerator FireCoroutine(float fireDelayed)
	{
		yield return new WaitForSeconds(fireDelayed);

		// Passes this GameObject and the player locator's transform to the launcher along with the
		// pose.
		if (gameManager.missileLauncher.Fire(transform.position, transform.rotation, gameObject, gameManager.player.playerLocator.transform))
		{
			if (playSound)
			{
				gameManager.soundManager.Play(SoundManager.soundId.missileFire, slightlyLowerVolume ? 0.5f : 1f);
			}

			MakeSomeSmoke();
		}
	}

	void SetNextMissileTime()
	{
		nextMissileTime = Time.timeSinceLevelLoad + autoFireFrequency;
	}

	/// <summary>
	/// With the defaults, 10 kills switch the launcher once to a 2 s interval and a 250 unit range.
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

	/// <summary>
	/// Parented one unit ahead of the launcher; skipped when the pool yields nothing.
	/// </summary>
	void MakeSomeSmoke()
	{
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

/*
 * Fires the AI plane's cannon when the player is inside a distance band and angle limit, using the
 * parent AIPlane's cached relations. Init runs on each plane creation and reads the bullet
 * interval, and whether cannon attack is on, from the plane's specifics. The first time the player
 * qualifies, a one-off delay must pass before any shot. After that, shots are spaced by the bullet
 * interval.
 */
using UnityEngine;
using System.Collections;

public class AIPlaneCannon : MonoBehaviour
{
	public GameManager gameManager;
	public Cannon cannon;

	[Header("Auto Fire")]
	public float autoFireMaxAngle;
	public float autoFireMinDistance;
	public float autoFireMaxDistance;
	public float autoFireInitialDelay = 3;
	/// <summary>
	/// Together these make the initial delay run once per component lifetime; Init does not reset
	/// them.
	/// </summary>
	bool autoFireInitialDelayRunning = false;
	bool autoFireInitialDelayCompleted = false;

	bool cannonAttackEnabled;
	float bulletFrequency;
	bool autofire;
	float lastBulletTime;

	AIPlane aiPlane;

	//vector3/quaternion init in calc loops
	Vector3 vec;
	Quaternion q;
	float extraSpeed;

	void Awake()
	{
		aiPlane = GetComponent<AIPlane>();
	}

	void Update()
	{
		if (!cannonAttackEnabled)
		{
			return;
		}

		if (!Game.playerAlive)
		{
			return;
		}

		if (!aiPlane.IsPresent())
		{
			return;
		}

		if (!aiPlane.flightModel)
		{
			return;
		}

		// Both bounds are strict; with a 50 to 400 band, a player 300 units away and inside
		// autoFireMaxAngle qualifies.
		autofire = aiPlane.GetPlayerPlaneDistance() < autoFireMaxDistance &&
			aiPlane.GetPlayerPlaneDistance() > autoFireMinDistance &&
			aiPlane.GetPlayerPlaneOrientationAngle() < autoFireMaxAngle;

		//inital delay
		if (autofire && !autoFireInitialDelayCompleted)
		{
			if (!autoFireInitialDelayRunning)
				StartCoroutine(AutoFireInitialDelayCoroutine());

			// Suppresses shooting until the delay completes; the delay keeps running even if the
			// player leaves range meanwhile.
			autofire = false;
		}
		
		// lastBulletTime starts at 0, so once the delay ends the first shot usually goes out at
		// once.
		if (autofire && Time.timeSinceLevelLoad > lastBulletTime + bulletFrequency)
		{
			lastBulletTime = Time.timeSinceLevelLoad;
			Fire();
		}
	}

	IEnumerator AutoFireInitialDelayCoroutine()
	{
		autoFireInitialDelayRunning = true;
		yield return new WaitForSeconds(autoFireInitialDelay);
		autoFireInitialDelayRunning = false;
		autoFireInitialDelayCompleted = true;
	}

	public void Init()
	{
		bulletFrequency = aiPlane.planeSpecifics.opponentBulletFrequency;
		cannonAttackEnabled = (aiPlane.planeSpecifics.opponentAttackMode == PlaneSpecifics.OpponentAttackMode.cannon);
	}

	public void Fire()
	{
		vec = aiPlane.flightModel.GetPosition();
		q = aiPlane.flightModel.GetRotation();
		extraSpeed = 0;
		// Zero extra speed with the plane's own forward placement; the sound plays only when the
		// cannon accepts the shot.
		if (cannon.Fire(vec, q, extraSpeed, aiPlane.planeSpecifics.cannonForwardPlacement, Bullet.BulletOwner.AI))
		{
			gameManager.soundManager.Play(SoundManager.soundId.bulletFireOpponent, 1f);
		}
	}
}

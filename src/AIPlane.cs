/*
 * Manages one AI plane slot. It instantiates a plane model from the current level's definitions,
 * initialises the cruise, cannon and missile helpers, and tracks whether a plane is present. While
 * one is present, Update watches for the plane breaking and refreshes its distance and angle to
 * the player every 0.25 seconds; the helpers read these back through the getters. On destruction
 * it reports a shoot-down or crash to the GameManager, drops a coin or parachutes depending on the
 * instance kind, and clears presence. Within this class, recreation is scheduled only after a
 * world-border recycle.
 */
using System.Collections;
using UnityEngine;

public class AIPlane : MonoBehaviour
{
	public enum AIPlaneInstance { unset, enemyAIPlane, bossAIPlane, AIPlane }
	/// <summary>
	/// The kind picks the layer for plane parts, the prefab list, and what drops on a shoot-down.
	/// </summary>
	public AIPlaneInstance aiPlaneInstance;

	[Space(10)]
	public GameManager gameManager;
	public SoundManager soundManager;

	[Space(10)]
	public AIPlaneCruise aiPlaneCruise;
	public AIPlaneCannon aiPlaneCannon;
	public AIPlaneMissileLauncher aiPlaneMissileLauncher;
	public PlaneEngineSound aiPlaneEngineSound;
	public Transform locator;

	[Space(10)]
	public float aiPlaneSpeedMultiplier;

	[Space(10)]
	public float recreateTimeout;
	public float recreateTimeoutInstanceShift;

	Parachute placedParachute;
	const float parachuteSpread = 25;

	[HideInInspector]
	public PlaneBehavioralModel planeBehavioralModel;
	[HideInInspector]
	public FlightModel flightModel;
	[HideInInspector]
	public PlaneSpecifics planeSpecifics;

	bool isPresent = false;
	float isPresentSince = 0;
	float playerPlaneOrientationAngle;
	float playerPlaneDistance;
	/// <summary>
	/// Relations to the player are recomputed at most four times a second rather than every frame.
	/// </summary>
	const float playerPlaneRelationRefreshRate = 0.25f;
	float lastPlayerPlaneRelationCalculationTimestamp;
	SpriteRenderer planeLabelSprite;

	/// <summary>
	/// Loop counter and pick index shared by the prefab selection and the layer and follower loops.
	/// </summary>
	int i;
	int modelIndex;
	GameObject planePrefab;
	GameObject plane;
	Follow[] follow;
	PlanePartBehavioralModel[] ppbm;
	int aiPlanePartLayer;

	//vector3/quaternion init in calc loops
	Quaternion rot;
	Vector3 vec;
	float f;

	void Awake()
	{
		// Expects the label SpriteRenderer under the first child; it stays hidden until a plane is
		// created.
		planeLabelSprite = transform.GetChild(0).gameObject.GetComponentInChildren<SpriteRenderer>();
		planeLabelSprite.enabled = false;

		//layermask

		if (aiPlaneInstance == AIPlaneInstance.AIPlane)
		{
			// For the unset kind no branch matches, so the layer stays 0, Unity's Default layer.
			aiPlanePartLayer = LayerMask.NameToLayer("AI Plane Part");
		}
		else if (aiPlaneInstance == AIPlaneInstance.enemyAIPlane)
		{
			aiPlanePartLayer = LayerMask.NameToLayer("enemy AI Plane Part");
		}
		else if (aiPlaneInstance == AIPlaneInstance.bossAIPlane)
		{
			aiPlanePartLayer = LayerMask.NameToLayer("boss AI Plane Part");
		}
	}

	void Update()
	{
		if (!isPresent)
		{
			return;
		}

		// HasBeenDestroyed clears isPresent, so it runs once per plane, and the relation refresh
		// later in this frame returns early.
		if (planeBehavioralModel.IsPlaneBroken())
		{
			HasBeenDestroyed();
		}

		if (Time.time > lastPlayerPlaneRelationCalculationTimestamp + playerPlaneRelationRefreshRate) //not 60 fps
		{
			CalculatePlayerPlaneRelations();
			lastPlayerPlaneRelationCalculationTimestamp = Time.time;
		}
	}

	public bool IsPresent()
	{
		return isPresent;
	}

	/// <summary>
	/// Seconds since the last creation; after destruction it keeps counting from that creation.
	/// </summary>
	public float IsPresentFor()
	{
		return Time.timeSinceLevelLoad - isPresentSince;
	}

	void Create()
	{
		// Calling again while a plane exists does nothing, and a boss slot stays empty on levels
		// without a boss prefab.
		if (isPresent)
		{
			return;
		}

		if (aiPlaneInstance == AIPlaneInstance.bossAIPlane)
		{
			if (!gameManager.levelDefinitions.levels[Game.GetCurrentLevelIndex()].bossAIPlanePrefab)
			{
				return;
			}
		}

		// The model must exist before the helpers' Init, since they read planeSpecifics and the
		// FlightModel from it.
		InstantiateModel(Game.GetCurrentLevelIndex());
		aiPlaneCruise.Init();
		aiPlaneCannon.Init();
		aiPlaneMissileLauncher.Init();

		gameManager.dirIndicatorSys.NewAIPlaneSignIn(this);
		planeLabelSprite.enabled = true;
		isPresent = true;
		isPresentSince = Time.timeSinceLevelLoad;

		gameManager.hud.UpdateHUD();
	}

	public void RecreateIfInstanceRecyclableWithWorld()
	{
		// Only plain AIPlane slots recycle at the world border: the live model is destroyed and a
		// new one is scheduled after the recreate timeout.
		if (aiPlaneInstance != AIPlaneInstance.AIPlane)
		{
			return;
		}
		
		if (isPresent)
		{
			if (planeBehavioralModel.gameObject)
			{
				planeLabelSprite.enabled = false;
				isPresent = false;
				Destroy(planeBehavioralModel.gameObject);
				CreateAfterTimeout();
			}
		}
	}

	void HasBeenDestroyed()
	{
		// A shoot-down is reported with an instant sign-out, drops loot by kind and spawns debris
		// and particles at the last position before the crash; any other break is reported as a
		// crash.
		if (planeBehavioralModel.HasPlaneBeenShotDown())
		{
			gameManager.dirIndicatorSys.DestroyedAIPlaneSignOut(this, instant: true, playerActionIndependent: false);
			gameManager.AIPlaneShotDown(this);
			switch (aiPlaneInstance)
			{
				case AIPlaneInstance.AIPlane:
					DropCollectable();
					break;
				case AIPlaneInstance.bossAIPlane:
					DropParachutes();
					break;
				case AIPlaneInstance.enemyAIPlane:
					//nothing
					break;
			}
			gameManager.gameIndependents.DebrisExplosion(planeBehavioralModel.GetLastPlanePositionBeforeCrash(), 10);
			gameManager.gameIndependents.ExplosionParticleSys(planeBehavioralModel.GetLastPlanePositionBeforeCrash());
		}
		else
		{
			gameManager.dirIndicatorSys.DestroyedAIPlaneSignOut(this, instant: false, playerActionIndependent: true);
			gameManager.AIPlaneCrashed(this);
		}

		// Uses the distance from the last refresh, which may be up to 0.25 s old.
		if (IsPlayerPlaneClose())
		{
			soundManager.Play(SoundManager.soundId.crash, 1f);
		}

		gameManager.soundManager.PauseAIPlaneEngineSoundWithFade(this);

		// The broken model is not destroyed here and no recreation is scheduled here.
		planeLabelSprite.enabled = false;
		isPresent = false;
		gameManager.hud.UpdateHUD();
	}

	public void CreateAfterTimeout()
	{
		StartCoroutine(CreateAfterTimeoutCoroutine());
	}

	IEnumerator CreateAfterTimeoutCoroutine()
	{
		// For example, recreateTimeout 10 with shift 2 brings the plane back after 12 seconds.
		yield return new WaitForSeconds(recreateTimeout + recreateTimeoutInstanceShift);
		Create();
	}

	void DropParachutes()
	{
		// Values 1 to 3 place that many parachutes around the crash point, offset by 25 units on x
		// and z; any other value drops none.
		switch (planeSpecifics.parachuteDrop)
		{
			case 1:
				PlaceParachute(new Vector3(0, 0, 0));
				break;
			case 2:
				PlaceParachute(new Vector3(parachuteSpread, 0, 0));
				PlaceParachute(new Vector3(-parachuteSpread, 0, 0));
				break;
			case 3:
				PlaceParachute(new Vector3(parachuteSpread, 0, 0));
				PlaceParachute(new Vector3(-parachuteSpread, 0, parachuteSpread));
				PlaceParachute(new Vector3(-parachuteSpread, 0, -parachuteSpread));
				break;
		}
	}

	void PlaceParachute(Vector3 v)
	{
		placedParachute = gameManager.gameObjectPool.PullOutParachute();
		// When the pool yields nothing, this parachute is skipped.
		if (placedParachute)
		{
			placedParachute.EnterGameplay(planeBehavioralModel.GetLastPlanePositionBeforeCrash() + v);
		}
	}

	void DropCollectable()
	{
		// No coin drops once the player's credits are at the maximum.
		if (Game.playerAssets.MaxCreditsReached())
		{
			return;
		}
		var newCoin = gameManager.gameObjectPool.PullOutCollectable();
		if (newCoin)
		{
			newCoin.EnterGameplay(null, planeBehavioralModel.GetLastPlanePositionBeforeCrash());
		}
	}

	/// <summary>
	/// Chooses a prefab by kind, spawns it at a position from the AI plane manager, then sets
	/// heading, speed, part layers, follower targets and engine sound on the new model.
	/// </summary>
	void InstantiateModel(int levelIndex)
	{
		switch (aiPlaneInstance)
		{
			case AIPlaneInstance.bossAIPlane:
				planePrefab = gameManager.levelDefinitions.levels[levelIndex].bossAIPlanePrefab;
				break;
			case AIPlaneInstance.enemyAIPlane:
				//if randomizing, make sure it's neither player nor boss
				for (i = 0; i < 10; i++)
				{
					// At most 10 random draws try to avoid the player's selected plane; if all 10
					// match it, the last draw is used anyway.
					modelIndex = UnityEngine.Random.Range(0, gameManager.levelDefinitions.levels[levelIndex].enemyAIPlanePrefabs.Length);
					if (gameManager.levelDefinitions.levels[levelIndex].enemyAIPlanePrefabs[modelIndex].name != Game.selectedPlayerPlaneID)
					{
						break;
					}
				}
				planePrefab = gameManager.levelDefinitions.levels[levelIndex].enemyAIPlanePrefabs[modelIndex];
				break;
			default:
				//if level does not have any AIPlane, keep the current prefab
				if (gameManager.levelDefinitions.levels[levelIndex].aiPlanePrefabs.Length == 0)
				{
					break;
				}

				//if randomizing, make sure it's neither player nor boss nor enemy
				for (i = 0; i < 10; i++)
				{
					// Same bounded retry as for enemy planes.
					modelIndex = UnityEngine.Random.Range(0, gameManager.levelDefinitions.levels[levelIndex].aiPlanePrefabs.Length);
					if (gameManager.levelDefinitions.levels[levelIndex].aiPlanePrefabs[modelIndex].name != Game.selectedPlayerPlaneID)
					{
						break;
					}
				}
				planePrefab = gameManager.levelDefinitions.levels[levelIndex].aiPlanePrefabs[modelIndex];
				break;
		}

		plane = Instantiate(planePrefab,
			gameManager.aiPlaneManager.PickPositionForAIPlaneInstantiation(),
			Quaternion.identity);
		plane.tag = "AIPlane";
		plane.transform.parent = transform;

		flightModel = plane.GetComponent<FlightModel>();
		// Turns the plane by a random multiple of 90 degrees (0 to 270) and scales its base
		// forward speed, e.g. 40 with multiplier 1.5 gives 60.
		flightModel.AdjustTurnManually(UnityEngine.Random.Range(0, 4) * 90);
		flightModel.AdjustModelForwardSpeed(flightModel.forwardSpeed * aiPlaneSpeedMultiplier);
		

		planeBehavioralModel = plane.GetComponent<PlaneBehavioralModel>();
		planeSpecifics = plane.GetComponent<PlaneSpecifics>();

		// Every part takes the layer chosen in Awake for this instance kind.
		ppbm = plane.GetComponentsInChildren<PlanePartBehavioralModel>();
		for (i = 0; i < ppbm.Length; i++)
		{
			ppbm[i].gameObject.layer = aiPlanePartLayer;
		}

		// Followers anywhere under this slot, including inside the new model, are pointed at the
		// new plane.
		follow = transform.GetComponentsInChildren<Follow>();
		for (i = 0; i < follow.Length; i++)
		{
			follow[i].SetTarget(plane);
		}

		gameManager.soundManager.SetAIPlaneEngineSoundClip(this, planeSpecifics.engineSound);
		gameManager.soundManager.PlayAIPlaneEngineSound(this);
	}

	void CalculatePlayerPlaneRelations()
	{
		if (!IsPresent() || !Game.playerAlive)
		{
			return;
		}

		// The angle is taken against -forward, so it is 0 when the player lies straight along the
		// plane's -forward axis and 180 along +forward.
		playerPlaneDistance = Vector3.Distance(flightModel.GetPosition(), gameManager.playerInput.flightModel.GetPosition());
		playerPlaneOrientationAngle = Vector3.Angle(flightModel.GetForwardVector() * -1, gameManager.playerInput.flightModel.GetPosition() - flightModel.GetPosition());
	}

	public float GetPlayerPlaneDistance()
	{
		return playerPlaneDistance;
	}

	public float GetPlayerPlaneOrientationAngle()
	{
		return playerPlaneOrientationAngle;
	}

	//this relator MUST be synced with player plane relative behaviour
	public bool IsPlayerPlaneClose()
	{
		// Compares the cached distance, which stops updating once the plane is gone or the player
		// has died.
		return playerPlaneDistance < gameManager.playerPlane.aiPlaneCloseMaxDistance;
	}
}

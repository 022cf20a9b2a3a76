/*
 * Steers an AI plane by switching between flying straight, turning left or right, and boosting,
 * and applies the current choice to its FlightModel every frame. Init runs after the model is
 * created: it finds the FlightModel, starts flying forward and reads whether this plane seeks the
 * player. At each state deadline, a seeking plane farther than seekMinDistance steers relative to
 * the player; otherwise a random state is drawn. The next deadline depends on the state and on
 * whether seek or cruise timing applies.
 */
using UnityEngine;

public class AIPlaneCruise : MonoBehaviour
{
	/// <summary>
	/// AutoUpdate only asks UpdateState to decide by itself; it is never stored as currentState.
	/// </summary>
	public enum state { AutoUpdate, Forward, TurningLeft, TurningRight, Boost }

	public GameManager gameManager;

	[Header("Cruise")]
	public float cruiseTurnDuration;
	public float cruiseForwardDuration;
	public float cruiseBoostDuration;
	public float cruiseStateDurationVariability;

	[Header("Seek")]
	public float seekTurnDuration;
	public float seekForwardDuration;
	public float seekMinDistance;

	[Space(10)]
	state currentState = state.Forward;
	bool turnSeekingPlayerPlane = true;
	float nextStateUpdate;

	AIPlane parentAIPlane;
	FlightModel flightModel;

	//vector3/quaternion init in calc loops
	float sideOffset;
	Vector3 right;
	Vector3 targetDir;
	float angle;
	const float minRelativePointToTurn = 100;

	void Awake()
	{
		parentAIPlane = gameObject.GetComponent<AIPlane>();
	}

	void Update()
	{
		// Idle until Init has found a FlightModel.
		if (!flightModel)
		{
			return;
		}

		// Deadlines use realtimeSinceStartup, so they run on regardless of time scaling.
		if (Time.realtimeSinceStartup > nextStateUpdate)
		{
			UpdateState();
		}

		// Forward issues no control call.
		switch (currentState)
		{
			case state.TurningLeft:
				flightModel.FlightControlTurnLeft();
				break;
			case state.TurningRight:
				flightModel.FlightControlTurnRight();
				break;
			case state.Boost:
				flightModel.FlightControlBoost();
				break;
		}
	}

	public void Init()
	{
		flightModel = gameObject.GetComponentInChildren<FlightModel>();
		UpdateState(state.Forward);

		turnSeekingPlayerPlane = parentAIPlane.planeSpecifics.cruiseSeekingPlayerPlane;
	}

	public void UpdateState(state setTo = state.AutoUpdate)
	{
		if (setTo == state.AutoUpdate)
		{
			// The distance comes from the AIPlane's cached relations, refreshed every 0.25 s.
			if (turnSeekingPlayerPlane && parentAIPlane.GetPlayerPlaneDistance() > seekMinDistance)
			{
				// The seek step returns true only when it fell back to a random state, which then
				// gets cruise timing.
				SetNextStateUpdateTime(SeekingPlayerPlaneChangeState());
			}
			else
			{
				RandomChangeState();
				SetNextStateUpdateTime(true);
			}
		}
		else
		{
			currentState = setTo;
			SetNextStateUpdateTime(true);
		}
		
	}

	bool SeekingPlayerPlaneChangeState()
	{
		// The plane flies along -forward, so with these operands this is its left side. sideOffset > 100
		// means the target lies more than 100 units to that side.
		right = Vector3.Cross(Vector3.up, flightModel.GetForwardVector());
		//FlightModel so there is no random axis swing

		targetDir = gameManager.player.playerLocator.GetPosition() - flightModel.GetPosition();
		sideOffset = Vector3.Dot(right, targetDir);

		// Example: sideOffset 150 turns left, -150 turns right, and 40 falls through to the angle
		// test.
		if (sideOffset > minRelativePointToTurn)
		{
			currentState = state.TurningLeft;
			return false; //soft turn for realism
		}

		if (sideOffset < (minRelativePointToTurn) * -1)
		{
			currentState = state.TurningRight;
			return false; //soft turn for realism
		}

		// Vector3.Angle is 0 to 180. Under 90 means the target is behind.
		angle = Vector3.Angle(flightModel.GetForwardVector(), targetDir);
		// A target under 90 degrees draws a random state with cruise timing; 90 or more flies
		// forward with seek timing.
		if (Mathf.Abs(angle) < 90)
		{
			RandomChangeState();
			return true;
		}
		else
		{
			currentState = state.Forward;
			return false;
		}
	}

	void RandomChangeState()
	{
		// The integer Range excludes 4, so each of the four states is equally likely.
		switch (UnityEngine.Random.Range(0, 4))
		{
			case 0:
				currentState = state.Forward;
				break;
			case 1:
				currentState = state.TurningLeft;
				break;
			case 2:
				currentState = state.TurningRight;
				break;
			case 3:
				currentState = state.Boost;
				break;
		}
	}

	/// <summary>
	/// Any state other than Forward, Boost included, uses the turn duration; seek timing has no
	/// jitter, while cruise timing adds a uniform offset, e.g. forward 4 with variability 1 gives 3
	/// to 5 seconds.
	/// </summary>
	void SetNextStateUpdateTime(bool forceCruiseTiming)
	{
		if (turnSeekingPlayerPlane && !forceCruiseTiming) //no randomization when full seeking
		{
			nextStateUpdate = Time.realtimeSinceStartup +
				(currentState != state.Forward ? seekTurnDuration : seekForwardDuration);
		}
		else
		{
			nextStateUpdate = Time.realtimeSinceStartup +
				  (currentState != state.Forward ? cruiseTurnDuration : cruiseForwardDuration) +
				  UnityEngine.Random.Range(-cruiseStateDurationVariability, cruiseStateDurationVariability);
		}
		
	}
}

/*
 * Turns keyboard, touch and gamepad input into turn, boost and idle commands for the player's
 * FlightModel, and feeds the camera and engine sound from the flight state. Input stays off until
 * inputEnableDelay seconds after level load, when the HUD slides in and the GUI switches to game
 * state. Init finds the plane's PlaneSpecifics, PlaneBehavioralModel and FlightModel among the
 * children and marks the plane as the player's. After that, each frame sets the camera FOV value
 * from boost and slowdown, the engine pitch modifiers and the camera shift.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    public GameManager gameManager;

    [Header("Camera influences")]
    public float boostZoomMultiplier;
    public float slowdownZoomMultiplier;

    [HideInInspector]
    public float currentCameraFOVValue;

    [Tooltip("Affects also delayed HUD appearance")]
    [Space(10)]
    public float inputEnableDelay = 3.0f;

    private bool initialized;
    private bool userInputEnabled;


    private DataTypes.PlayerInputState inputState;

    private float defaultCameraFieldOfView;
    private float halfOfScreenWidth;
    private float directionViewportShiftRatio;

    private bool quickTurnLeft;
    private bool quickTurnRight;
    private const float quickTurnDoubleTouchTime = 0.25f;
    private float lastTurnLeftTimestamp;
    private float lastTurnRightTimestamp;
    private float lastNoTurnTimestamp;

    [HideInInspector]
    public FlightModel flightModel;
    [HideInInspector]
    public PlaneBehavioralModel planeBehavioralModel;
    [HideInInspector]
    public PlaneSpecifics planeSpecifics;
    private PlaneEngineSound playerPlaneEngineSound;

    [HideInInspector]
    public Camera mainCamera;
    private FollowPlayer cameraFollowPlayer;

    private Vector3 vec;

    private void Awake()
    {
        // Measured once at wake; a single touch left of this x turns left and one right of it
        // turns right, so a width of 1080 splits at 540.
        halfOfScreenWidth = Screen.width / 2.0f;

        mainCamera = Camera.main;
        defaultCameraFieldOfView = mainCamera.GetComponent<CameraBaseFOV>().CalculateBaseFOV();

        playerPlaneEngineSound = gameObject.GetComponentInChildren<PlaneEngineSound>();
        // The FollowPlayer component sits on the parent of the main camera.
        cameraFollowPlayer = mainCamera.transform.parent.gameObject.GetComponent<FollowPlayer>();
    }

    private void Update()
    {
        // One-time switch to live input once the delay has passed.
        if (!userInputEnabled && Time.timeSinceLevelLoad > inputEnableDelay)
        {
            userInputEnabled = true;
            gameManager.hud.SlideIn();
            gameManager.sceneManagerGame.guiGame.SetState(GUIGame.GUIState.game);
        }

        if (userInputEnabled)
        {
            ProcessUserInput();
            FlightModelControl();
        }

        if (initialized)
        {
            // With default 60, boost value 1.5, boostZoomMultiplier 10, slowdown value 1 and a
            // fader modifier of 0, the value is 65; it is stored for other code to read.
            currentCameraFOVValue = defaultCameraFieldOfView + (flightModel.FlightControlBoostGetValue() - 1.0f) * boostZoomMultiplier - (flightModel.FlightControlSlowdownGetValue() - 1.0f) * slowdownZoomMultiplier + gameManager.sceneManagerGame.gameFader.currentFOVModifier;

            playerPlaneEngineSound.SetBoostPitchModifier(flightModel.FlightControlBoostGetValue());
            playerPlaneEngineSound.SetSlowdownPitchModifier(flightModel.FlightControlSlowdownGetValue());
            // The current turn goes in as an euler angle for the doppler pitch.
            playerPlaneEngineSound.SetDopplerPitchModifier(flightModel.GetCurrentTurn());

            // The camera is shifted along the plane's reversed forward vector, scaled by the ratio
            // from PlaneSpecifics.
            vec = flightModel.gameObject.transform.forward * (-directionViewportShiftRatio);
            cameraFollowPlayer.SetAdditionalShift(vec);
        }
    }

    public void Init()
    {
        initialized = true;

        planeSpecifics = gameObject.GetComponentInChildren<PlaneSpecifics>();
        directionViewportShiftRatio = planeSpecifics.directionViewportShiftRatio;

        planeBehavioralModel = gameObject.GetComponentInChildren<PlaneBehavioralModel>();
        planeBehavioralModel.SetPlaneAsOperatedByPlayer();

        flightModel = gameObject.GetComponentInChildren<FlightModel>();
    }

    private void ProcessUserInput()
    {
        // Left wins the if-else order: left arrow without right, one touch on the left half, or a
        // negative horizontal axis.
        if ((Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.RightArrow)) || (Input.touchCount == 1 && Input.GetTouch(0).position.x < halfOfScreenWidth) || (Input.GetAxisRaw("Horizontal") < 0.0f || Input.GetAxisRaw("DPadHorizontal") < 0.0f))
        {
            inputState = DataTypes.PlayerInputState.TurnLeft;

            // && binds tighter than ||, so a quick turn comes from either a double tap (left,
            // release, left again, with both the release and the earlier left within 0.25 s) or a
            // touch at full pressure; the timestamp for left is updated after this check, so it
            // compares the earlier press.
            if (lastNoTurnTimestamp > (Time.time - quickTurnDoubleTouchTime) && lastTurnLeftTimestamp > (Time.time - quickTurnDoubleTouchTime) && lastTurnLeftTimestamp > lastTurnRightTimestamp && lastNoTurnTimestamp > lastTurnLeftTimestamp || (Input.touchPressureSupported && Input.touchCount > 0 && Input.GetTouch(0).pressure == Input.GetTouch(0).maximumPossiblePressure))
            {
                quickTurnLeft = true;
                quickTurnRight = false;
            }

            lastTurnLeftTimestamp = Time.time;
        }
        else if ((Input.GetKey(KeyCode.RightArrow) && !Input.GetKey(KeyCode.LeftArrow)) || (Input.touchCount == 1 && Input.GetTouch(0).position.x > halfOfScreenWidth) || (Input.GetAxisRaw("Horizontal") > 0.0f || Input.GetAxisRaw("DPadHorizontal") > 0.0f))
        {
            // A right-half touch on the pause button area is treated as idle, not as a right turn.
            if (!GUIGame.pointerDownOnPauseButtonArea)
            {
                inputState = DataTypes.PlayerInputState.TurnRight;

                // Mirror of the left double-tap check; once set, a quick turn lasts while the same
                // direction is held, since only idle or the opposite turn clears it.
                if (lastNoTurnTimestamp > (Time.time - quickTurnDoubleTouchTime) && lastTurnRightTimestamp > (Time.time - quickTurnDoubleTouchTime) && lastTurnRightTimestamp > lastTurnLeftTimestamp && lastNoTurnTimestamp > lastTurnRightTimestamp || (Input.touchPressureSupported && Input.touchCount > 0 && Input.GetTouch(0).pressure == Input.GetTouch(0).maximumPossiblePressure))
                {
                    quickTurnLeft = false;
                    quickTurnRight = true;
                }

                lastTurnRightTimestamp = Time.time;
            }
            else
            {
                inputState = DataTypes.PlayerInputState.Idle;
                quickTurnLeft = false;
                quickTurnRight = false;

                lastNoTurnTimestamp = Time.time;
            }
        }
        else
        {
            inputState = DataTypes.PlayerInputState.Idle;
            quickTurnLeft = false;
            quickTurnRight = false;

            lastNoTurnTimestamp = Time.time;
        }

        // Boost overrides any turn state set above: both arrows, two touches, space, or joystick
        // buttons 0 to 3.
        if ((Input.GetKey(KeyCode.LeftArrow) && Input.GetKey(KeyCode.RightArrow)) || (Input.touchCount == 2 || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.JoystickButton0) || Input.GetKey(KeyCode.JoystickButton1) || Input.GetKey(KeyCode.JoystickButton2) || Input.GetKey(KeyCode.JoystickButton3)))
        {
            inputState = DataTypes.PlayerInputState.Boost;
        }
    }

    private void FlightModelControl()
    {
        // Each state ends the other controls; idle applies slowdown, so no input slows the plane,
        // and boost ends slowdown.
        switch (inputState)
        {
            case DataTypes.PlayerInputState.Idle:
                flightModel.FlightControlBoostEnd();
                flightModel.FlightControlSlowdown();
                break;
            case DataTypes.PlayerInputState.TurnLeft:
                flightModel.FlightControlBoostEnd();
                flightModel.FlightControlSlowdownEnd();
                flightModel.FlightControlTurnLeft(quickTurnLeft);
                break;
            case DataTypes.PlayerInputState.TurnRight:
                flightModel.FlightControlBoostEnd();
                flightModel.FlightControlSlowdownEnd();
                flightModel.FlightControlTurnRight(quickTurnRight);
                break;
            case DataTypes.PlayerInputState.Boost:
                flightModel.FlightControlSlowdownEnd();
                flightModel.FlightControlBoost();
                break;
        }
    }

}

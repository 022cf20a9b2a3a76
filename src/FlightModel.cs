/*
 * Flies its GameObject like an arcade plane. Callers set input flags through the FlightControl
 * methods, and Update turns them into a yaw (turn), a roll (totalTilt) and a forward speed. The
 * roll adds four parts: the steering tilt, a fading cosine wobble after a turn is released, a slow
 * floating sway while level, and one full roll after boost is held. The speed is forwardSpeed
 * times three multipliers that ease toward their targets. Turn flags are cleared in the same frame
 * they are read, so a turn must be requested every frame; each turning frame also ends boost.
 */
using UnityEngine;

public class FlightModel : MonoBehaviour
{
    public float forwardSpeed;
    public float turnSpeed;
    public float tiltSpeed;
    public float tiltReturnSpeed;

    /// <summary>
    /// The tilt starts returning to level only 0.15 s after the last frame that had a turn input.
    /// </summary>
    const float tiltReturnDelay = 0.15f;
    float tiltReturnBeginTime;

    public float tiltMax;
    
    [Space(10)]
    public bool spinOnBoost = true;

    [Space(10)]
    public bool decreasedLeveling;
    const float decreasedLevelingMultiplier = 0.5f;

    /// <summary>
    /// Scales per-frame rates, so a rate of 0.01 becomes 1 per second. For example, boostCurrent
    /// climbs from 1 to 2 in about one second.
    /// </summary>
    const float TDM = 100f;

    bool flightControlEnabled = true;

    float turn;
    float tilt;

    float tiltRatio;

    /// <summary>
    /// The quick-turn multiplier falls 0.25 per second, from 1.75 to 1 in 3 s.
    /// </summary>
    float quickTurnRelease = 0.25f;

    float totalTilt;
    
    bool quickTurn;
    const float quickTurnMultiplier = 1.75f;
    float quickTurnMultiplierCurrent;

    float tiltFloating;
    float tiltFloatingDegree;
    const float tiltFloatingSpeed = 2f;
    const float tiltFloatingRange = 10f;
    float tiltFloatingRangeCurrent;
    const float tiltFloatingRangeAttack = 0.01f;
    const float tiltFloatingRangeRelease = 0.2f;

    bool levelling;
    int levellingDirection;
    float tiltLevelling;
    float tiltLevellingDegree;
    const float tiltLevellingSpeed = 8f;
    /// <summary>
    /// Not const, because Start halves it from 10 to 5 when decreasedLeveling is set.
    /// </summary>
    float tiltLevellingRange = 10f;
    float tiltLevellingRangeCurrent;
    const float tiltLevellingRangeRelease = 0.1f;

    bool turnLeft;
    bool turnRight;
    
    bool boost;
    float boostCurrent = 1f;
    const float boostMultiplier = 2f;
    const float boostAttack = 0.01f;
    const float boostRelease = 0.01f;
    float boostLength;
    bool boostSpin;
    bool boostSpinAvailableToBegin = true;
    /// <summary>
    /// Follows the side of the last turn, but is frozen while a spin is running so the spin cannot
    /// reverse.
    /// </summary>
    int spinDirection = 1;
    float tiltBoostSpin;
    const float boostLengthUntilSpin = 2f;
    const float tiltBoostSpinSpeed = 500f;
    const float tiltBoostSpinAttackRelease = 2f;
    float tiltBoostSpinFullSpeedAngle;
    float tiltBoostSpinDeltaRatio;

    bool slowdown;
    float slowdownCurrent = 1f;
    const float slowdownMultiplier = 0.75f;
    const float slowdownAttack = 0.0025f;
    const float slowdownRelease = 0.01f;
    bool slowdownTimestamp;
    float slowdownChangeTimestamp;
    /// <summary>
    /// Keeps its default of 0 in this class, so slowdown starts easing on the frame after it is
    /// requested.
    /// </summary>
    float slowdownChangeTime;

    bool speedstop;
    float speedstopCurrent = 1f;
    const float speedstopMultiplier = 0.015f;
    const float speedstopAttack = 0.005f;

    float totalSpeed;

    Vector3 vec;

    void Awake()
    {

    }

	void Start () 
    {
        // Clears the input flags while control is still enabled, so the FlightControlBoostEnd step
        // takes effect.
        FlightControlReset();

        if (decreasedLeveling)
            tiltLevellingRange = tiltLevellingRange * decreasedLevelingMultiplier;
	}
	
	void Update () 
    {
        // Turning controls

        if (turnLeft)
        {

            // 1 - small
            // 0 - tilt mav value

            tiltRatio = (tiltMax + tilt) / tiltMax;
            
            // The ratio eases the tilt. With tiltMax 30 and tilt -15, the ratio is (30-15)/30 =
            // 0.5, so tilting slows as it nears -tiltMax and stops at the limit.
            tilt -= tiltSpeed * tiltRatio * Time.smoothDeltaTime;
            levellingDirection = 1;

            if (boostSpin == false)
                spinDirection = 1;

            // Clearing the flags here means turning needs a fresh call every frame. Through
            // FlightControlBoostEnd it also drops boost before the boost section below runs.
            FlightControlReset();

            // Pushed forward on every turning frame, so the return delay counts from the last
            // input.
            tiltReturnBeginTime = Time.time + tiltReturnDelay;

        }
        else if (turnRight)
        {

            // 1 - small
            // 0 - tilt max value

            tiltRatio = (tiltMax - tilt) / tiltMax;
            
            // Mirror of the left branch: positive tilt is right, and the ratio shrinks as tilt
            // nears +tiltMax.
            tilt += tiltSpeed * tiltRatio * Time.smoothDeltaTime;
            levellingDirection = 2;

            if (boostSpin == false)
                spinDirection = -1;

            FlightControlReset();

            tiltReturnBeginTime = Time.time + tiltReturnDelay;

        }
        else            
        {
            quickTurn = false;

            // Returns toward 0 at tiltReturnSpeed per second and snaps to exactly 0 instead of
            // overshooting. The later tilt == 0 checks depend on that exact zero.
            if (Time.time > tiltReturnBeginTime)
            {
                if (tilt > 0)
                {
                    tilt -= tiltReturnSpeed * Time.smoothDeltaTime;
                    if (tilt < 0) 
                        tilt = 0;
                }

                if (tilt < 0)
                {
                    tilt += tiltReturnSpeed * Time.smoothDeltaTime;
                    if (tilt > 0) 
                        tilt = 0;
                }
            }

            // Fires once per turn, when the tilt first reaches level. The start phase is 270°
            // after a left turn and 90° after a right turn; both give cos 0, but the first swing
            // goes opposite to the turn. Setting the direction to 0 stops it from firing again.
            if (tilt == 0)
            {
                switch (levellingDirection)
                {
                    case (0):
                        {
                            // We are already in the state of 'levelling done' and can proceed

                            break;
                        }
                    case (1):
                        {

                            levelling = true;
                            levellingDirection = 0;

                            tiltLevellingDegree = 270;
                            tiltLevellingRangeCurrent = tiltLevellingRange;

                            break;

                        }
                    case (2):
                        {

                            levelling = true;
                            levellingDirection = 0;

                            tiltLevellingDegree = 90;
                            tiltLevellingRangeCurrent = tiltLevellingRange;
                            
                            break;

                        }


                }

            }

        }
        
        // Also caps a tilt pushed past the limit by the last step of a large frame time.
        tilt = Mathf.Clamp(tilt, -tiltMax, tiltMax);

        // The yaw rate is proportional to the tilt. With turnSpeed 2 and tilt 30 that is 60° per
        // second, or 105° per second at the full quick-turn multiplier.
        turn += turnSpeed * tilt * (quickTurn ? quickTurnMultiplierCurrent : 1f ) * Time.smoothDeltaTime;

        // Decays every frame, so a quick turn held for 3 s ends up at normal speed.
        quickTurnMultiplierCurrent -= quickTurnRelease * Time.smoothDeltaTime;
        if (quickTurnMultiplierCurrent < 1f) quickTurnMultiplierCurrent = 1f;

        // Levelling after the tilt

        if (levelling)
        {
            // While level, the phase advances 800° per second and the amplitude shrinks 10 per
            // second, so the wobble dies in 1 s (0.5 s with decreasedLeveling). If the player
            // tilts again, only the amplitude shrinks.
            if (tilt == 0)
            {
                tiltLevellingDegree += tiltLevellingSpeed * Time.smoothDeltaTime * TDM;
                if (tiltLevellingDegree > 360)
                    tiltLevellingDegree = tiltLevellingDegree - 360;

                tiltLevellingRangeCurrent -= tiltLevellingRangeRelease * Time.smoothDeltaTime * TDM;
                if (tiltLevellingRangeCurrent <= 0)
                {
                    tiltLevellingRangeCurrent = 0;
                    levelling = false;
                }
            }
            else
            {
                tiltLevellingRangeCurrent -= tiltLevellingRangeRelease * Time.smoothDeltaTime * TDM;
                if (tiltLevellingRangeCurrent < 0)
                    tiltLevellingRangeCurrent = 0;
            }
                    
            tiltLevelling = Mathf.Cos(tiltLevellingDegree * Mathf.PI/180) * tiltLevellingRangeCurrent;
        } else
        {
            tiltLevelling = 0;
        }

        // Floating motion

        if (tilt == 0 && boostSpin == false)
        {
            tiltFloatingRangeCurrent += tiltFloatingRangeAttack * Time.smoothDeltaTime * TDM;
            if (tiltFloatingRangeCurrent > tiltFloatingRange)
                tiltFloatingRangeCurrent = tiltFloatingRange;
        } 
        else
        {
            tiltFloatingRangeCurrent -= tiltFloatingRangeRelease * Time.smoothDeltaTime * TDM;
            if (tiltFloatingRangeCurrent < 0)
                tiltFloatingRangeCurrent = 0;
        }

        tiltFloatingDegree += tiltFloatingSpeed * Time.smoothDeltaTime * TDM;
        if (tiltFloatingDegree > 360f)
            tiltFloatingDegree = tiltFloatingDegree - 360;


        tiltFloating = Mathf.Cos(tiltFloatingDegree * Mathf.PI / 180) * tiltFloatingRangeCurrent;

        // Speed Boost

        if (boost)
        {
            boostCurrent += boostAttack * Time.smoothDeltaTime * TDM;
            if (boostCurrent > boostMultiplier)
                boostCurrent = boostMultiplier;

            // Uses Time.deltaTime, unlike the smoothed rates around it, so the spin delay is
            // measured in real frame time.
            boostLength += Time.deltaTime;

            // After more than 2 s of continuous boost, one spin starts. It is re-armed only after
            // boost is released and boostCurrent has decayed back to exactly 1.
            if (boostLength > boostLengthUntilSpin && boostSpinAvailableToBegin == true && spinOnBoost)
            {
                boostSpin = true;
                boostSpinAvailableToBegin = false;
                
                tiltBoostSpin = 0;
                tiltBoostSpinDeltaRatio = 0;
                tiltBoostSpinFullSpeedAngle = 0;
            }
        } else
        {
            boostLength = 0;

            if (boostCurrent > 1f)
            {
                boostCurrent -= boostRelease * Time.smoothDeltaTime * TDM;
                if (boostCurrent < 1f)
                {
                    boostCurrent = 1f;
                    boostSpinAvailableToBegin = true;
                }
            } 
        }

        if (boostSpin && spinOnBoost)
        {
            // During the first half of the spin, the speed ratio ramps from 0 to 1 at 2 per second
            // (0.5 s). The angle reached at full speed is recorded so the slowdown can mirror it.
            if (Mathf.Abs(tiltBoostSpin) < 180)
            {
                if (tiltBoostSpinDeltaRatio < 1f)
                    tiltBoostSpinDeltaRatio += tiltBoostSpinAttackRelease * Time.smoothDeltaTime;
                else
                {
                    if (tiltBoostSpinFullSpeedAngle == 0)
                        tiltBoostSpinFullSpeedAngle = Mathf.Abs(tiltBoostSpin);
                }
            }

            // If full speed was reached at 60°, braking starts past 300°. The 0.005 floor keeps
            // the spin creeping on so it still completes.
            if (Mathf.Abs(tiltBoostSpin) > 360 - tiltBoostSpinFullSpeedAngle)
            {
                tiltBoostSpinDeltaRatio -= tiltBoostSpinAttackRelease * Time.smoothDeltaTime;
                if (tiltBoostSpinDeltaRatio < 0)
                    tiltBoostSpinDeltaRatio = 0.005f;
            }

            tiltBoostSpin += tiltBoostSpinSpeed * spinDirection * tiltBoostSpinDeltaRatio * Time.smoothDeltaTime;
            // A full 360° roll looks the same as 0, so resetting does not jump the model.
            if (Mathf.Abs(tiltBoostSpin) > 360)
            {
                tiltBoostSpin = 0;
                boostSpin = false;
            }
        }

        // Slowdown

        if (slowdown)
        {
            if(slowdownTimestamp == false)
            {
                slowdownChangeTimestamp = Time.time;
                slowdownTimestamp = true;
            }

            // Eases 0.25 per second toward 0.75 (1 s from full speed) and recovers 1 per second
            // after release.
            if (Time.time - slowdownChangeTimestamp > slowdownChangeTime)
            {
                slowdownCurrent -= slowdownAttack * Time.smoothDeltaTime * TDM;
                if (slowdownCurrent < slowdownMultiplier)
                    slowdownCurrent = slowdownMultiplier;
            }
        } else
        {
            if (slowdownTimestamp == true)
                slowdownTimestamp = false;

            if (slowdownCurrent < 1f)
            {
                slowdownCurrent += slowdownRelease * Time.smoothDeltaTime * TDM;
                if (slowdownCurrent > 1f)
                    slowdownCurrent = 1f;
            }
        }

        // Speedstop

        if (speedstop)
        {
            // Falls 0.5 per second toward 0.015, about 2 s. No method in this class clears
            // speedstop, so the stop cannot be undone here.
            if (speedstopCurrent > speedstopMultiplier)
            {
                speedstopCurrent -= speedstopAttack * Time.smoothDeltaTime * TDM;
                if (speedstopCurrent < speedstopMultiplier)
                    speedstopCurrent = speedstopMultiplier;
            }
        }

        // Position update

        totalTilt = tilt + tiltLevelling + tiltFloating + tiltBoostSpin;
        // With forwardSpeed 10, full boost 2 and the other multipliers at 1, the plane moves 20
        // units per second.
        totalSpeed = forwardSpeed * boostCurrent * speedstopCurrent * slowdownCurrent;

        transform.rotation = Quaternion.Euler(0, turn, totalTilt);

        vec = transform.position;
        // Moves along the negative forward axis, so the model's nose faces -forward.
        vec += transform.forward * -totalSpeed * Time.smoothDeltaTime;
        transform.position = vec;

        
	}

    public void AdjustModelForwardSpeed(float newForwardSpeed)
    {
        forwardSpeed = newForwardSpeed;
    }

    public void AdjustTurnManually(float eulerAngle) // Can be interesting on some random situations
    {
        turn = eulerAngle;
    }

    /// <summary>
    /// The reset must come before disabling, because FlightControlBoostEnd returns early once
    /// control is off and would leave boost set.
    /// </summary>
    public void DisableFlightControl()
    {
        FlightControlReset();
        flightControlEnabled = false;
    }

    void FlightControlReset()
    {
        turnLeft = false;
        turnRight = false;

        FlightControlBoostEnd();
    }

    public void FlightControlTurnLeft(bool setQuick = false)
    {
        if (flightControlEnabled == false)
            return;

        turnLeft = true;

        if (quickTurn == false && setQuick == true)
        {
            quickTurnMultiplierCurrent = quickTurnMultiplier;
        }

        quickTurn = setQuick;
    }

    public void FlightControlTurnRight(bool setQuick = false)
    {
        if (flightControlEnabled == false)
            return;

        turnRight = true;

        if (quickTurn == false && setQuick == true)
        {
            quickTurnMultiplierCurrent = quickTurnMultiplier;
        }

        quickTurn = setQuick;
    }

    public void FlightControlBoost()
    {
        if (flightControlEnabled == false)
            return;

        boost = true;
    }

    /// <summary>
    /// FlightControlReset relies on this. While control is disabled, boost is not cleared by
    /// turning either.
    /// </summary>
    public void FlightControlBoostEnd()
    {
        if (flightControlEnabled == false)
            return;

        boost = false;
    }

    public bool FlightControlBoostGetState()
    {
        return boost;
    }

    public float FlightControlBoostGetValue()
    {
        return boostCurrent;
    }

    public void FlightControlSpeedstop()
    {
        if (flightControlEnabled == false)
            return;

        speedstop = true;
    }

    public void FlightControlSlowdown()
    {
        if (flightControlEnabled == false)
            return;

        slowdown = true;
    }

    public void FlightControlSlowdownEnd()
    {
        if (flightControlEnabled == false)
            return;

        slowdown = false;
    }

    public float FlightControlSlowdownGetValue()
    {
        return slowdownCurrent;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public Quaternion GetRotation()
    {
        return transform.rotation;
    }

    public Vector3 GetForwardVector()
    {
        return transform.forward;
    }

    public Vector3 GetLeftVector()
    {
        // Negated right vector; the transform has no left axis of its own.
        return transform.right * -1f;
    }

    public Vector3 GetRightVector()
    {
        return transform.right;
    }

    public float GetCurrentMovementSpeedForward()
    {
        return totalSpeed;
    }

    public float GetCurrentTurn()
    {
        return turn;
    }

    public float GetCurrentTilt()
    {
        return tilt;
    }

    public float GetCurrentTiltFloating()
    {
        return tiltFloating;
    }
}

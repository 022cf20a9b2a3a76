/*
 * Applies three optional camera effects from Update, each gated by its own enabled flag. The
 * fly-in eases from an offset back to the starting position. The shake jitters position and
 * rotation until its strength decays to zero. The drift slowly turns the local rotation toward
 * random targets. Fly-in and shake write positions as offsets from the pose captured in Awake, so
 * the camera ends back at that pose when they finish.
 */
using UnityEngine;

public class CameraEffector : MonoBehaviour {

    [Header("Shake")]
    public bool shakeEnabled = false;
    public float shakeIntensity;
    public float shakeFrequency;
    public float shakeDecay;
    public float shakeRotationMultiplier;

    private bool shake;
    private float currentShake;
    private float nextShakeMove;

    [Header ("Fly In")]
    public bool flyInEnabled = false;
    public Vector3 flyInDistance;
    public float flyInSpeed;

    private bool flyIn;
    private Vector3 currentFlyInPosition;
    private float flyInProgress;

    [Header ("Variable Camera Position")]
    public bool variablePositionEnabled = false;

    private Quaternion variablePosition;
    public float variablePositionRange;
    public float variablePositionChangeFrequency;
    public float variablePositionChangeSpeed;
    private float lastVariablePositionChangeTimestamp;

    /// <summary>
    /// Captured in Awake; fly-in and shake positions are offsets from this pose.
    /// </summary>
    Vector3 originalPos;
    Quaternion originalRot;

    void Awake()
    {
        originalPos = transform.position;
        originalRot = transform.rotation;

        if (flyInEnabled)
        {
            FlyIn();
        }
    }

    void Update()
    {
        if (flyInEnabled)
        {
            FlyInRuntime();
        }

        if (shakeEnabled)
        {
            ShakeRuntime();
        }

        if (variablePositionEnabled)
        {
            VariablePositionRuntime();
        }
    }

    // Camera Fly In
    public void FlyIn()
    {
        flyIn = true;
        currentFlyInPosition = flyInDistance;
        flyInProgress = 0;
    }

    void FlyInRuntime()
    {
        if (flyIn)
        {
            flyInProgress += flyInSpeed * Time.smoothDeltaTime;

            if (flyInProgress > 1)
            {
                flyInProgress = 1;
                flyIn = false;
            }

            // Lerps from the current offset rather than the original one with a rising t, so the
            // offset shrinks faster than linearly: t = 0.1 leaves 90%, then t = 0.2 leaves 72%. At
            // progress 1 the offset is exactly zero.
            currentFlyInPosition = Vector3.Lerp(currentFlyInPosition, Vector3.zero, flyInProgress);

            transform.position = originalPos + currentFlyInPosition;
        }
    }

    // Camera Shake
    public void Shake()
    {
        shake = true;
        currentShake = shakeIntensity;
        // The first jitter comes shakeFrequency seconds after Shake is called.
        nextShakeMove = Time.time + shakeFrequency;
    }

    void ShakeRuntime()
    {
        if (currentShake > 0)
        {
            if (Time.time > nextShakeMove)
            {
                transform.position = originalPos + Random.insideUnitSphere * currentShake;
                // Shifts each raw quaternion component by a random amount of up to currentShake
                // times shakeRotationMultiplier.
                transform.rotation = new Quaternion(
                   originalRot.x + Random.Range(-currentShake, currentShake) * shakeRotationMultiplier,
                   originalRot.y + Random.Range(-currentShake, currentShake) * shakeRotationMultiplier,
                   originalRot.z + Random.Range(-currentShake, currentShake) * shakeRotationMultiplier,
                   originalRot.w + Random.Range(-currentShake, currentShake) * shakeRotationMultiplier);
                // Strength falls by shakeDecay per jitter, not per second; an intensity of 1 with
                // a decay of 0.25 gives four jitters.
                currentShake -= shakeDecay;
                nextShakeMove = Time.time + shakeFrequency;
            }
        }
        else if (shake == true)
        {
            shake = false;
            transform.position = originalPos;
            transform.rotation = originalRot;
        }
    }

    void VariablePositionRuntime()
    {
        // Picks a new random target every variablePositionChangeFrequency seconds, with each Euler
        // angle within plus or minus variablePositionRange degrees.
        if (Time.time > lastVariablePositionChangeTimestamp + variablePositionChangeFrequency)
        {
            variablePosition = Quaternion.Euler(
                Random.Range(-variablePositionRange, variablePositionRange),
                Random.Range(-variablePositionRange, variablePositionRange),
                Random.Range(-variablePositionRange, variablePositionRange));
            lastVariablePositionChangeTimestamp = Time.time;
        }

        transform.localRotation = Quaternion.Lerp(transform.localRotation, variablePosition, Time.smoothDeltaTime * variablePositionChangeSpeed);
    }
}

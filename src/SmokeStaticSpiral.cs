/*
 * Moves a spawned trail-renderer child along an outward spiral that rises over time, leaving a
 * smoke-like trail. StartRendering points this object's forward axis up and creates the child.
 * Update then advances the angle, radius and height each frame, and stops once the height passes
 * maxHeight times 0.01. With a finite lifetime the trail fades and can destroy itself.
 */
using UnityEngine;

public class SmokeStaticSpiral : MonoBehaviour {
    public bool  autoplay = true;
    public float  riseUpSpeed = 1.0f;
    public float  radiusIncreaseSpeed = 10.0f;
    public float  angularSpeed = 6.0f;
    public float  maxHeight = 300.0f;
    public float  lifetime = float.PositiveInfinity;
    [Space(5)]
    public float  startWidth = 40.0f;
    public float  endWidth = 1.0f;
    public GameObject  smokeTrailPrefab;
    [Header("Rendering")]
    public Material  material;
    private GameObject smokeCarrier;
    private bool rendering = false;
    private float alpha = 0.0f;
    private float radius = 0.0f;
    private Vector3 smokeCarrierLocalPos;
    private TrailRenderer tr;

    void Start() {
        if (autoplay == true) {
            StartRendering();
        }
    }

    void Update() {
        if (rendering == false) {
            return;
        }

        // Both speeds are scaled by 0.01, so the default angularSpeed of 6 adds 0.06 per second
        // and the default radiusIncreaseSpeed of 10 adds 0.1 per second.
        alpha += angularSpeed * 0.01f * Time.deltaTime;
        radius += radiusIncreaseSpeed * 0.01f * Time.deltaTime;

        if (alpha > 360.0f) {
            alpha -= 360.0f;
        }

        smokeCarrierLocalPos.x = Mathf.Sin(alpha * 180.0f / Mathf.PI) * radius;
        smokeCarrierLocalPos.y = Mathf.Cos(alpha * 180.0f / Mathf.PI) * radius;
        // Local z is the rise axis, and since this object faces world up, it moves the carrier
        // upward.
        smokeCarrierLocalPos.z += riseUpSpeed * Time.deltaTime;

        // With the defaults of maxHeight 300 and riseUpSpeed 1, the limit is 3 local units,
        // reached after about 3 seconds.
        if (smokeCarrierLocalPos.z > maxHeight * 0.01f) {
            rendering = false;
        }

        // A destroyed carrier, for example one removed by autodestruct, tests false here, so it is
        // skipped.
        if (smokeCarrier) {
            smokeCarrier.transform.localPosition = smokeCarrierLocalPos;
        }
    }

    public void StartRendering() {
        rendering = true;
        transform.rotation = Quaternion.LookRotation(Vector3.up);
        InitSmokeCarrier();
    }

    void InitSmokeCarrier() {
        // While a carrier exists it is reused rather than created again.
        if (smokeCarrier) {
            return;
        }
        smokeCarrier = Instantiate(smokeTrailPrefab);
        smokeCarrier.transform.parent = transform;
        smokeCarrier.transform.rotation = Quaternion.identity;
        smokeCarrier.transform.localPosition = Vector3.zero;
        smokeCarrierLocalPos = smokeCarrier.transform.localPosition;
        tr = smokeCarrier.GetComponent<TrailRenderer>();
        tr.startWidth = startWidth;
        tr.endWidth = endWidth;
        tr.time = lifetime;
        tr.material = material;
        if (lifetime != float.PositiveInfinity) {
            tr.autodestruct = true;
        }
    }
}

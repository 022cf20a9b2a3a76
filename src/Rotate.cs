/*
 * Spins the object about its own axes at speedX/Y/Z degrees per second, in scaled or unscaled
 * time. When a FlightModel sits in a parent, each frame scales those speeds by the model's boost
 * and slowdown values. Spinning stops once that model is gone or the plane is broken, and any
 * collision also stops it. An optional sprite renderer is switched on and off along with the spin,
 * and a stored rotation can be restored.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    public float speedX;
    public float speedY;
    public float speedZ;

    [Header("Optional Rotation Fake Sprite Renderer")]
    public SpriteRenderer rotoFake;

    private bool active = true;
    private bool inUnscaledTime;
    private Vector3 localRotationVector;
    private Quaternion defaultRotation;

    private bool partOfPlane;
    private FlightModel parentFlightModel;
    private PlaneBehavioralModel parentPlaneBehavioralModel;

    void Awake()
    {
        this.SetLocalRotationVectorFromInspectorValues();
        this.parentFlightModel = this.GetComponentInParent<FlightModel>();
        this.parentPlaneBehavioralModel = this.GetComponentInParent<PlaneBehavioralModel>();
        // The plane path in Update is chosen once, here. It also uses parentPlaneBehavioralModel,
        // which is found the same way.
        if (this.parentFlightModel) this.partOfPlane = true;
        this.SetDefaultRotationToCurrent();
    }

    void Update() 
    {
        if (!this.active) return;
        if (this.partOfPlane)
        {
            if (!this.parentFlightModel || this.parentPlaneBehavioralModel.IsPlaneBroken())
            {
                this.Deactivate();
                return;
            }
            // With speedX 360, boost 2 and slowdown 0.5, the spin stays at 360 degrees per second
            // about X.
            this.localRotationVector.x = (this.speedX * this.parentFlightModel.FlightControlBoostGetValue() * this.parentFlightModel.FlightControlSlowdownGetValue());
            this.localRotationVector.y = (this.speedY * this.parentFlightModel.FlightControlBoostGetValue() * this.parentFlightModel.FlightControlSlowdownGetValue());
            this.localRotationVector.z = (this.speedZ * this.parentFlightModel.FlightControlBoostGetValue() * this.parentFlightModel.FlightControlSlowdownGetValue());
        }
        // Unscaled time keeps the spin going when the timescale is slowed or set to zero.
        if (this.inUnscaledTime) this.transform.Rotate(this.localRotationVector * Time.unscaledDeltaTime, Space.Self);
        else this.transform.Rotate(this.localRotationVector * Time.deltaTime, Space.Self);
    }

    void OnCollisionEnter(Collision collision) {
        this.Deactivate();
    }

    /// <summary>
    /// Call this after changing the speed fields from code on objects that are not part of a plane,
    /// because Update only rereads them for plane parts.
    /// </summary>
    public void SetLocalRotationVectorFromInspectorValues()
    {
        this.localRotationVector.x = this.speedX;
        this.localRotationVector.y = this.speedY;
        this.localRotationVector.z = this.speedZ;
    }

    /// <summary>
    /// Only sets the flag; the speeds are not reapplied. The sprite renderer is enabled only when
    /// the argument asks for it.
    /// </summary>
    public void Activate(bool activateWithRotoFake)
    {
        this.active = true;
        if (activateWithRotoFake) this.ActivateRotoFake();
    }

    public void Deactivate()
    {
        this.active = false;
        this.DeactivateRotoFake();
    }

    public void ActivateRotoFake()
    {
        if (this.rotoFake) this.rotoFake.enabled = true;
    }

    public void DeactivateRotoFake()
    {
        if (this.rotoFake) this.rotoFake.enabled = false;
    }

    public void SetUpdateToUnscaledTime()
    {
        this.inUnscaledTime = true;
    }

    public void SetDefaultRotationToCurrent()
    {
        this.defaultRotation = this.transform.rotation;
    }

    public void SetRotationToDefault()
    {
        this.transform.rotation = this.defaultRotation;
    }

    public Quaternion GetCurrentRotation()
    {
        return this.transform.rotation;
    }

    public void SetCurrentRotation(Quaternion q)
    {
        this.transform.rotation = q;
    }
}

using UnityEngine;

/// <summary>
/// Bobs the local position up and down by amplitude. It moves by the change of the wave each frame,
/// so positions set by other scripts are kept as the centre of the motion.
/// </summary>
public class Levitate : MonoBehaviour
{
    public float speed;
    public float amplitude;

    Vector3 defaultLocalPosition;
    float phaseStart;
    float lastOffset;

    void Awake()
    {
        defaultLocalPosition = transform.localPosition;
    }

    void OnEnable()
    {
        phaseStart = Time.time;
        lastOffset = 0f;
    }

    void Update()
    {
        float offset = Offset();
        transform.localPosition += Vector3.up * (offset - lastOffset);
        lastOffset = offset;
    }

    float Offset()
    {
        return Mathf.Sin((Time.time - phaseStart) * speed) * amplitude;
    }

    public void SetLocalPositionToDefault()
    {
        transform.localPosition = defaultLocalPosition;
        OnEnable();
    }
}

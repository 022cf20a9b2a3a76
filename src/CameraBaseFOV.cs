/*
 * Sets a camera's field of view from the screen's aspect ratio, mapping the ratio range
 * srMin..srMax in a straight line onto fovMin..fovMax.
 */
using UnityEngine;

public class CameraBaseFOV : MonoBehaviour {

    public Camera cam;

    [Header("Screen Ratio Range")]
    public float srMin = 1.5f;
    public float srMax = 2.15f;
    [Header("Related FOV Range (square to widescreen)")]
    public int fovMin = 60;
    public int fovMax = 50;

    string log = "unset";

    void Awake()
    {
        SetCameraBaseFOV();
    }
    
    public void SetCameraBaseFOV()
    {
        cam.fieldOfView = CalculateBaseFOV();
    }

    public float CalculateBaseFOV()
    {
        // Ratios outside the range are clamped to its ends. For example, 1920x1080 gives 1.778, so
        // lerpT = (1.778 - 1.5) / 0.65 ≈ 0.43 and the FOV is about 55.7.
        float currentSR = Mathf.Clamp((float)cam.pixelWidth / cam.pixelHeight, srMin, srMax);
        float lerpT = Mathf.InverseLerp(srMin, srMax, currentSR);

        // Kept only for GetCalculationLog.
        log = cam.pixelWidth + ":" + cam.pixelHeight + " = " + currentSR + " (LerpT = " + lerpT + ")";
        
        return Mathf.Lerp(fovMin, fovMax, lerpT);
    }

    public string GetCalculationLog()
    {
        return log;
    }

}

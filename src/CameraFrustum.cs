/*
 * Culls with one field of view and far plane but renders with another. In pre-cull it swaps in
 * cameraFOVAdj and cameraFarClipPlaneAdj and resets the matrices so culling uses them. In
 * pre-render it puts back the smoothed FOV and the starting far plane. The handlers subscribe to
 * global Camera events, so each one checks that the camera is this one.
 */
using UnityEngine;

public class CameraFrustum : MonoBehaviour {

    public GameManager gameManager;

    [Space]
    public float FOVAdjustSmoothingSpeed;
    private float currentSmoothedRenderingFOV;
    private float initialFarClipPlane;
    private Camera thisCamera;

    [Header("Pre Culling Adjustment")]
    [Range(1,179)]
    public int cameraFOVAdj = 60;

    [Range(1, 1500)]
    public int cameraFarClipPlaneAdj = 900;

    public void Start()
    {
        thisCamera = GetComponent<Camera>();
        initialFarClipPlane = thisCamera.farClipPlane;
    }

    public void OnEnable()
    {
        Camera.onPreCull += PreCullAdjust;
        Camera.onPreRender += PreRenderAdjust;
    }

    public void OnDisable()
    {
        Camera.onPreCull -= PreCullAdjust;
        Camera.onPreRender -= PreRenderAdjust;
    }

    void Update()
    {
        // Eases from the camera's current FOV toward the player input's target FOV, using unscaled
        // time so it keeps moving while the game is paused.
        currentSmoothedRenderingFOV = Mathf.Lerp(thisCamera.fieldOfView, gameManager.playerInput.currentCameraFOVValue, Time.unscaledDeltaTime * FOVAdjustSmoothingSpeed);
    }

    public void PreRenderAdjust(Camera cam)
    {
        if (cam == thisCamera)
        {
            cam.fieldOfView = currentSmoothedRenderingFOV;
            cam.farClipPlane = initialFarClipPlane;
        }
    }

    public void PreCullAdjust(Camera cam)
    {
        if (cam == thisCamera)
        {
            cam.fieldOfView = cameraFOVAdj;
            cam.farClipPlane = cameraFarClipPlaneAdj;


            // Makes the camera rebuild its matrices from the swapped FOV and far plane before
            // culling.
            cam.ResetWorldToCameraMatrix();
            cam.ResetProjectionMatrix();
        }
    }
}

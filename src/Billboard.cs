using UnityEngine;

/// <summary>
/// Turns local +Z toward the camera each frame, keeping world up as up.
/// </summary>
public class Billboard : MonoBehaviour {
	
    //Object should always face the camera.

    private Camera mainCamera;

    void Awake(){
        this.mainCamera = Camera.main;
    }

    void Update() {
        transform.LookAt(mainCamera.transform.position,Vector3.up);
	}
}

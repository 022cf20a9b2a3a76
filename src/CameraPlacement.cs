/*
 * Turns the camera by a random multiple of 90° about y and moves its x and z into the matching
 * quadrant.
 */
using UnityEngine;

public class CameraPlacement : MonoBehaviour
{
	// Use this for initialization
	void Awake () 
	{
	    int rotationIndex = Random.Range(0, 4);

        Vector3 vec = transform.eulerAngles;
        vec.y += rotationIndex * 90;
        transform.eulerAngles = vec;

        vec = transform.position;
        float x = Mathf.Abs(vec.x);
        float z = Mathf.Abs(vec.z);
        vec.x = x;
        vec.z = z;

        // For example, with a start position of x = 10, z = 20: rotation 0 gives (-10, -20), 1
        // gives (-20, 10), 2 gives (10, 20), and 3 gives (20, -10).
        switch (rotationIndex)
        {
            case 0:
                vec.x = -x;
                vec.z = -z;
                break;
            case 1:
                vec.x = -z;
                vec.z = x;
                break;
            case 2:
                vec.x = x;
                vec.z = z;
                break;
            case 3:
                vec.x = z;
                vec.z = -x;
                break;

        }
        transform.position = vec;
    }
}

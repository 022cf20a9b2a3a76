/*
 * Moves the object backward along its own forward axis at speed units per second.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour {

    public float speed;

    void Update()
    {
        this.transform.position -= this.transform.forward * this.speed * Time.smoothDeltaTime;
    }
}

/*
 * Each frame, subtracts speed × frame time from the object's local or world position.
 */
using UnityEngine;

public class Move : MonoBehaviour {

    public Vector3 speed;
    public bool localPosition;

    void Update() {
        if (this.localPosition) this.transform.localPosition -= speed * Time.deltaTime;
        else this.transform.position -= speed * Time.deltaTime;
    }
}

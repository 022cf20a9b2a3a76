/*
 * On Awake, moves this object under reparentInto; its world position is kept.
 */
using UnityEngine;

public class Birthplace : MonoBehaviour
{
    public Transform reparentInto;

    void Awake()
    {
        transform.parent = reparentInto;
    }
}

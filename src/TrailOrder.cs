/*
 * Sets the attached TrailRenderer's sorting layer and order from inspector values once, in Awake,
 * to control its draw order.
 */
using UnityEngine;

public class TrailOrder : MonoBehaviour
{
    public string layerName;
    public int    sortingOrder;

    private TrailRenderer trail;



    // ========
    // METHODS
    // ========
    private void Awake()
    {
        this.trail = GetComponent<TrailRenderer>();

        this.trail.sortingLayerName = this.layerName;
        this.trail.sortingOrder     = this.sortingOrder;
    }
}

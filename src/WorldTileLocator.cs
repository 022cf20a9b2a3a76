/*
 * Trigger on a tile: shows the parent tile when the camera locator enters and hides it after a
 * random delay when the locator leaves.
 */
using UnityEngine;

public class WorldTileLocator : MonoBehaviour {

    private WorldTile parentTile;
    /// <summary>
    /// Tiles entered in the first 0.25 s of a level show at once, so the opening view appears
    /// complete instead of popping in.
    /// </summary>
    private const float maxTimeSinceLevelLoad = 0.25f;//if shorter, tile will be immediately show, not randomly delayed

    void Awake()
    {
        this.parentTile = gameObject.transform.parent.GetComponent<WorldTile>();
    }

    void OnTriggerEnter(Collider collider) {
        if (collider.gameObject.CompareTag("CameraLocator"))
        {
            if (Time.timeSinceLevelLoad < maxTimeSinceLevelLoad) this.parentTile.Show();
            else this.parentTile.ShowRandomlyDelayed();
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.CompareTag("CameraLocator")) this.parentTile.HideRandomlyDelayed();
    }
}

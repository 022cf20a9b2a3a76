/*
 * Border trigger: when the player locator enters it, asks the world tile manager to cycle the
 * tiles in this border's direction.
 */
using UnityEngine;
using static DataTypes;

public class WorldCycle : MonoBehaviour {
    public WorldTileManager worldTileManager;
    public Direction thisBorderPosition;

    void OnTriggerEnter (Collider collider) {
        if (collider.gameObject.CompareTag("PlayerLocator")) this.worldTileManager.CycleWorld(thisBorderPosition);
	}

    #region Getters      

    public Direction GetThisBorderPosition()
    {
        return this.thisBorderPosition;
    }

    #endregion
}

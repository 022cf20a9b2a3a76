/*
 * A spot that holds one pooled collectable at a time. PopulateWithItem fills it unless it is
 * occupied, the player is at maximum credits, or no kill has happened since the last pickup.
 * ItemPickedUpFromThisPlaceholder frees the spot and records the kill count at that moment.
 */
using UnityEngine;

public class CollectablePlaceholder : MonoBehaviour {

	public GameManager gameManager;

    bool itemPresent;
    Collectable placedCollectable;
    GameObject prefab;
    GameObject newItem;
    /// <summary>
    /// Starts at -1 so the first fill in Start is not blocked when the kill count is 0.
    /// </summary>
    int killsWhenLastItemPickedUp = -1;

    void Start ()
    {
        PopulateWithItem();
    }
    
    public void PopulateWithItem()
    {
        if (itemPresent)
        {
            return;
        }

        if (Game.playerAssets.MaxCreditsReached())
        {
            return;
        }

        if (Game.kills == killsWhenLastItemPickedUp)
        {
            return;
        }

        placedCollectable = gameManager.gameObjectPool.PullOutCollectable();
        if (placedCollectable)
        {
            placedCollectable.EnterGameplay(this, Vector3.zero);
            itemPresent = true;
        }
    }

    public void ItemPickedUpFromThisPlaceholder()
    {
        itemPresent = false;
        killsWhenLastItemPickedUp = Game.kills;
    }
}

using UnityEngine;
using UnityEngine.UI;

public class LifeIndicator : MonoBehaviour
{   
    [Header("This array size sets up the max amount of lifes!")]
    public Image[] lifeIndicatorItem;
    public LifeIndicatorGhost[] lifeIndicatorGhost;

    private Sprite spriteDefault;
    private Sprite spriteActive;
    private Color colorDefault;
    private Color colorActive;
    private int i;

    private int lastUpdatedLifeAmount = -1;

    /// <summary>
    /// The filled look is read from the first item and the empty look from the last, so set them
    /// that way in the scene.
    /// </summary>
    public void Awake()
    {
        // Grab the data we need...here lays some assumptions
        spriteActive = lifeIndicatorItem[0].sprite; // we assume there is at least 1 item in the list.
        colorActive = lifeIndicatorItem[0].color;

        spriteDefault = lifeIndicatorItem[lifeIndicatorItem.Length - 1].sprite; // we assume there is at least 1 item in the list.
        colorDefault = lifeIndicatorItem[lifeIndicatorItem.Length - 1].color;
    }

    public void UpdateLives(int lives)
    {
        // The first call only records the count, so the starting lives show without a flash.
        if(lastUpdatedLifeAmount == -1)
        {
            lastUpdatedLifeAmount = lives;
        }
        else if(lastUpdatedLifeAmount < lives) // we achieved a life
        {
            if(lives > 0)
            {
                // Lives must not exceed the ghost count; ghosts pair with items by index.
                lifeIndicatorGhost[lives-1].VisualizeLifeAchieved();
            }
            lastUpdatedLifeAmount = lives;
        }
        else if(lastUpdatedLifeAmount > lives) // we lost a life
        {
            // Only the topmost lost slot flashes, even when several lives go at once.
            lifeIndicatorGhost[lastUpdatedLifeAmount-1].VisualizeLifeLost();
            lastUpdatedLifeAmount = lives;
        }
        else
        {
            lastUpdatedLifeAmount = lives;
        }

        for (i = 0; i < lifeIndicatorItem.Length; i++)
        {
            if(i >= lives) // Meaning we are at a point that has no life.
            {
                lifeIndicatorItem[i].sprite = spriteDefault;
                lifeIndicatorItem[i].color = colorDefault;
            }
            else // Meaning we are below or reached the life count.
            {
                lifeIndicatorItem[i].sprite = spriteActive;
                lifeIndicatorItem[i].color = colorActive;
            }
        }
    }
}

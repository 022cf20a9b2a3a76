using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the highest level reached on the menu. Its Animator plays the show animation.
/// </summary>
public class LevelIndicator : MonoBehaviour
{
    public Text levelText;

    public void UpdateLevel(int level)
    {
        levelText.text = level.ToString();
    }
}

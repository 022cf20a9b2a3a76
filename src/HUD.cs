/*
 * Heads-up display that copies the static Game counters into its fields and drives its visibility
 * through the Animator.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lives, kills, level and credits over the game. Its Animator slides it in and out.
/// </summary>
public class HUD : MonoBehaviour
{
    public Animator animator;
    public LifeIndicator lifeIndicator;
    public LevelProgressIndicator levelProgressIndicator;

    [Header("Element references")]
    public Text kills;
    public Text level;
    public Text credits;

    /// <summary>
    /// Reads Game afresh on each call and keeps no copy, so it shows what Game held at the last
    /// call.
    /// </summary>
    public void UpdateHUD()
    {
        lifeIndicator.UpdateLives(Game.lives);
        kills.text = Game.kills.ToString();
        level.text = Game.level.ToString();
        credits.text = Game.playerAssets.credits.ToString();
    }

    public void SlideIn()
    {
        gameObject.SetActive(true);
        animator.Play("HUDSlideIn");
    }

    public void SlideOut()
    {
        animator.Play("HUDSlideOut");
    }

    public void HideImmediate()
    {
        gameObject.SetActive(false);
    }

    public void ShowImmediate()
    {
        // Activation comes first, so the Animator can run the clip.
        gameObject.SetActive(true);
        animator.Play("HUDShowImmediate");
    }
}

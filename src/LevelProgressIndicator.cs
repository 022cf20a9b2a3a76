using UnityEngine;

/// <summary>
/// The HUD's level progress bar; hidden while a game begins.
/// </summary>
public class LevelProgressIndicator : MonoBehaviour
{
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game layout state machine: each state shows its own layout. The respawn countdown shows and hides
/// itself through its animations.
/// </summary>
public class GUIGame : MonoBehaviour
{
    public enum GUIState { game, pause, gameover, dialogGotoMenu, screenshotPreview, waitingForRespawn, gameWithTutorialOpened }
    [HideInInspector]
    public GUIState guiState;

    /// <summary>
    /// Set while a touch holds the pause button, so that touch doesn't steer the plane.
    /// </summary>
    public static bool pointerDownOnPauseButtonArea;

    [Header("Layouts")]
    public GameObject gameLayout;
    public GameObject pauseLayout;
    public GameObject gameOverLayout;
    public GameObject dialogGotoMenuLayout;
    public ScreenshotPreviewPanel screenshotPreviewPanel;
    public RespawnCountdown respawnCountdown;

    [Header("Element references")]
    public Text ministatText;
    public GameObject enableSoundButton;
    public GameObject disableSoundButton;
    public GameObject disableMusicButton;

    MinistatToShow ministatToShow;

    void Start()
    {
        SetState(guiState);
        SetSoundButtonsState(false);
    }

    /// <summary>
    /// The go-to-menu dialog opens over the pause layout. The screenshot preview remembers the state
    /// it was opened from, for its Back button.
    /// </summary>
    public void SetState(GUIState state)
    {
        if (state == GUIState.screenshotPreview)
        {
            screenshotPreviewPanel.Initialize(guiState);
        }
        guiState = state;

        gameLayout.SetActive(state == GUIState.game);
        pauseLayout.SetActive(state == GUIState.pause || state == GUIState.dialogGotoMenu);
        dialogGotoMenuLayout.SetActive(state == GUIState.dialogGotoMenu);
        gameOverLayout.SetActive(state == GUIState.gameover);
        screenshotPreviewPanel.gameObject.SetActive(state == GUIState.screenshotPreview);

        if (state == GUIState.gameover)
        {
            ShowMinistat();
        }
    }

    public void LeaveLayoutGameOver()
    {
        gameOverLayout.SetActive(false);
    }

    public void LeaveLayoutDialogGotoMenu()
    {
        dialogGotoMenuLayout.SetActive(false);
        pauseLayout.SetActive(false);
    }

    /// <summary>
    /// Same switch as the menu's: the one button that leads to the next sound setting. The flag asks
    /// for an animated change; the layout switches at once either way.
    /// </summary>
    public void SetSoundButtonsState(bool animated)
    {
        enableSoundButton.SetActive(!SoundManager.gameSound);
        disableSoundButton.SetActive(SoundManager.gameSound && !SoundAmbience.gameAmbience);
        disableMusicButton.SetActive(SoundManager.gameSound && SoundAmbience.gameAmbience);
    }

    /// <summary>
    /// The game-over layout shows the run's most notable count: shot-downs in the last level, the
    /// level reached, shot-downs, gems, parachutes, then collapsed structures; nothing when all are 0.
    /// </summary>
    void ShowMinistat()
    {
        if (Game.killsInLastLevel > 0) ministatToShow = MinistatToShow.shotdownsInLastLevel;
        else if (Game.level > 1) ministatToShow = MinistatToShow.levelReached;
        else if (Game.kills > 0) ministatToShow = MinistatToShow.shotdowns;
        else if (Game.collectables > 0) ministatToShow = MinistatToShow.diamonds;
        else if (Game.parachutes > 0) ministatToShow = MinistatToShow.parachutes;
        else if (Game.collapsedStructures > 0) ministatToShow = MinistatToShow.collapsedStructures;
        else ministatToShow = MinistatToShow.nothing;

        switch (ministatToShow)
        {
            case MinistatToShow.shotdownsInLastLevel: ministatText.text = Game.killsInLastLevel + " SHOT-DOWN(S) IN 6TH LEVEL"; break;
            case MinistatToShow.levelReached: ministatText.text = "LEVEL " + Game.level + " REACHED"; break;
            case MinistatToShow.shotdowns: ministatText.text = Game.kills + " SHOT-DOWN(S)"; break;
            case MinistatToShow.diamonds: ministatText.text = Game.collectables + " GEM(S) COLLECTED"; break;
            case MinistatToShow.parachutes: ministatText.text = Game.parachutes + " PARACHUTE(S) COLLECTED"; break;
            case MinistatToShow.collapsedStructures: ministatText.text = Game.collapsedStructures + " STRUCTURE(S) DESTROYED"; break;
            default: ministatText.text = null; break;
        }
    }
}

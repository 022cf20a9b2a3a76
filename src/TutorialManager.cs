/*
 * Shows the tutorial panel until a PlayerPrefs flag marks it as shown. PrepareToShowTutorial
 * checks the flag, waits one second, slows the timescale, then opens the panel and sets the GUI
 * state, fader and sounds for it. TutorialFinished undoes each of those steps, restores the
 * default timescale and sets the flag. MarkToShowNextTime clears the flag so the tutorial will
 * show again.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour {

    public SceneManagerGame sceneManagerGame;
    public GameObject tutorialGUIPanel;

    public void PrepareToShowTutorial()
    {
        if (this.WasAlreadyShown()) return;
        this.StartCoroutine(this.ShowTutorialAfterTimeoutCoroutine());
    }

    private IEnumerator ShowTutorialAfterTimeoutCoroutine()
    {
        // WaitForSeconds runs on scaled time, so this delay passes before the timescale is slowed.
        yield return new WaitForSeconds(1f);
        this.sceneManagerGame.appManager.SlowdownTimescale();
        this.ShowTutorial();
    }

    private void ShowTutorial()
    {
        this.sceneManagerGame.guiGame.SetState(GUIGame.GUIState.gameWithTutorialOpened);
        this.tutorialGUIPanel.SetActive(true);
        this.sceneManagerGame.gameFader.LerpToSemiTransparent(false);
        this.sceneManagerGame.gameManager.soundManager.PausePlayerPlaneEngineSoundWithFade();
        this.sceneManagerGame.gameManager.soundManager.Play(SoundManager.soundId.guiPop, 1f);
    }

    public void TutorialFinished()
    {
        this.sceneManagerGame.guiGame.SetState(GUIGame.GUIState.game);
        this.tutorialGUIPanel.SetActive(false);
        this.sceneManagerGame.gameFader.LerpToTransparent();
        this.sceneManagerGame.gameManager.soundManager.PlayPlayerPlaneEngineSound();
        this.sceneManagerGame.appManager.SetDefaultTimescale();
        this.MarkAsShown();
    }

    public bool WasAlreadyShown()
    {
        // The flag defaults to 0 when the key is absent, so a fresh install shows the tutorial.
        if (PlayerPrefs.GetInt("pref_tutorialshown", 0) == 1) return true;
        else return false;
    }

    public void MarkAsShown()
    {
        PlayerPrefs.SetInt("pref_tutorialshown", 1);
    }

    public void MarkToShowNextTime()
    {
        PlayerPrefs.SetInt("pref_tutorialshown", 0);
    }
}

/*
 * Drives the game scene by mapping UI buttons, Escape, Return and focus loss onto GUIGame state
 * changes. Pausing and unpausing mirror each other: timescale, gameplay-time measuring, HUD, and
 * every engine, world and ambience sound. Leaving for the menu or retrying fades the screen out,
 * and the fader's callback then loads the scene. A continue runs only through a finished ad, which
 * restarts play and then shows the respawn wait.
 */
using UnityEngine;

public class SceneManagerGame : MonoBehaviour {

	public Camera mainCamera;

	[Space(10f)]
	public GUIGame guiGame;
	[Space(10f)]
	public ScreenFader screenFader;
	public GameFader gameFader;
	[Space(10f)]
	public SoundManager soundManager;
	public GameManager gameManager;
	public ScreenshotManager screenshotManager;
	public TutorialManager tutorialManager;

	[HideInInspector]public AppManager appManager;


	void Awake () {
		// Finds the persistent manager by object name. InitNewGameValues runs in Awake so game
		// values are reset before any Start uses them.
		appManager = GameObject.Find ("App Manager").GetComponent <AppManager>();
		Game.InitNewGameValues();
	}

	void Start () {
		appManager.materialManager.LerpToCurve();
		appManager.SetDefaultTimescale();
		gameManager.GameBegin (true);
		soundManager.SetAmbienceTrack (SoundAmbience.ambienceId.game);
		soundManager.PlayAmbience();
		// Same color as the menu's NewGame fade-out.
		screenFader.FadeScreenIn (new Color32(3, 169, 244, 255), true, true);
		gameManager.hud.HideImmediate();
		gameManager.hud.levelProgressIndicator.Hide();
		tutorialManager.PrepareToShowTutorial();
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			HardwareBackButtonPressed();
		}
		if (Input.GetKeyDown (KeyCode.Return)) {
			HardwareStartButtonPressed();
		}
	}

	public void PauseGameWithScreenshot () {
		screenshotManager.CreateScreenshotPreview (ScreenshotCallback.Pause);
	}

	public void PauseGame () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		appManager.FreezeTimescale();
		Game.StatsGameplayTimeEndMeasuring();
		guiGame.SetState (GUIGame.GUIState.pause);
		gameManager.hud.SlideOut();
		soundManager.PausePlayerPlaneEngineSound();
		soundManager.PauseAllAIPlanesEngineSounds();
		soundManager.PauseWorldSoundSubmix();
		soundManager.PauseAmbience();
		screenFader.Reset();
		gameFader.LerpToSemiTransparent (true);
	}

	public void UnpauseGame () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		appManager.SetDefaultTimescale();
		Game.StatsGameplayTimeStartMeasuring();
		guiGame.SetState (GUIGame.GUIState.game);
		gameManager.hud.ShowImmediate();
		soundManager.PlayPlayerPlaneEngineSound();
		soundManager.PlayAllAIPlanesEngineSounds();
		soundManager.PlayWorldSoundSubmix();
		soundManager.PlayAmbience();
		gameFader.SetTransparent();
	}

	/// <summary>
	/// If no ad is ready, only the click plays and the game-over layout stays.
	/// </summary>
	public void ContinueGame () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		if (appManager.unityAdsManager.IsReady ()) {
			guiGame.LeaveLayoutGameOver();
			appManager.unityAdsManager.ShowAd();
		}
	}

	public void Retry () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		guiGame.LeaveLayoutGameOver();
		screenFader.FadeScreenOut (new Color32(3, 169, 244, 255), true, ScreenFader.CallbackSceneLoad.loadGame);
		soundManager.PauseAmbienceWithFade();
	}

	/// <summary>
	/// From game over it leaves at once; from pause it first asks for confirmation through
	/// dialogGotoMenu, which Yes or No then handles. Any other state only clicks.
	/// </summary>
	public void MainMenu () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		switch (guiGame.guiState) {
		case GUIGame.GUIState.gameover:
			guiGame.LeaveLayoutGameOver();
			screenFader.FadeScreenOut (Color.black, false, ScreenFader.CallbackSceneLoad.loadMenu);
			soundManager.PauseAmbienceWithFade();
			break;
		case GUIGame.GUIState.pause:
			guiGame.SetState (GUIGame.GUIState.dialogGotoMenu);
			break;
		}
	}

	public void EnableSound () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		soundManager.SetSoundState (true);
		soundManager.soundAmbience.SetAmbienceState (true);
		soundManager.PlayAmbience();
		guiGame.SetSoundButtonsState (false);
	}

	public void DisableSound () {
		Handheld.Vibrate();
		soundManager.SetSoundState (false);
		guiGame.SetSoundButtonsState (false);
	}

	public void DisableMusic () {
		soundManager.SetSoundState (true);
		soundManager.soundAmbience.SetAmbienceState (false);
		soundManager.PauseAmbienceWithFade();
		guiGame.SetSoundButtonsState (false);
	}

	public void Yes () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		switch (guiGame.guiState) {
		case GUIGame.GUIState.dialogGotoMenu:
			guiGame.LeaveLayoutDialogGotoMenu();
			screenFader.FadeScreenOut (Color.black, false, ScreenFader.CallbackSceneLoad.loadMenu);
			soundManager.PauseAmbienceWithFade();
			break;
		}
	}

	public void No () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		switch (guiGame.guiState) {
		case GUIGame.GUIState.dialogGotoMenu:
			guiGame.SetState (GUIGame.GUIState.pause);
			break;
		}
	}

	public void PreviewScreenshot () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		if (guiGame.guiState != GUIGame.GUIState.screenshotPreview) {
			guiGame.SetState (GUIGame.GUIState.screenshotPreview);
		}
	}

	/// <summary>
	/// Continue count and values are updated before the delayed begin and the HUD refresh, so both
	/// read the new values.
	/// </summary>
	public void AdSuccessfullyFinished () {
		Game.StatsAddAdWatched();
		Game.IncrementContinues();
		Game.InitGameContinueValues();
		guiGame.respawnCountdown.BeginCountdownAnimationForContinue();
		gameManager.DelayedGameBegin();
		gameManager.hud.UpdateHUD();
		WaitingForRespawn();
	}

	public void AdFailed () {
		Debug.LogError ("SceneManagerGame().AdFailed()");
		guiGame.SetState (GUIGame.GUIState.gameover);
	}

	public void GameOverWithScreenshot () {
		screenshotManager.CreateScreenshotPreview (ScreenshotCallback.GameOver);
	}

	public void GameOver () {
		guiGame.SetState (GUIGame.GUIState.gameover);
	}

	public void WaitingForRespawn () {
		guiGame.SetState (GUIGame.GUIState.waitingForRespawn);
	}

	/// <summary>
	/// Back and Start differ only at game over: Back goes to the menu, Start retries.
	/// </summary>
	public void HardwareBackButtonPressed () {
		switch (guiGame.guiState) {
		case GUIGame.GUIState.game:
			PauseGame();
			break;
		case GUIGame.GUIState.pause:
			UnpauseGame();
			break;
		case GUIGame.GUIState.gameover:
			MainMenu();
			break;
		}
	}

	public void HardwareStartButtonPressed () {
		switch (guiGame.guiState) {
		case GUIGame.GUIState.game:
			PauseGame();
			break;
		case GUIGame.GUIState.pause:
			UnpauseGame();
			break;
		case GUIGame.GUIState.gameover:
			Retry();
			break;
		}
	}

	/// <summary>
	/// Only an active game is paused on focus loss; other states are left untouched.
	/// </summary>
	void OnApplicationFocus (bool focusStatus) {
		if (!focusStatus){
			if (guiGame.guiState == GUIGame.GUIState.game) {
				PauseGame();
			}
		}
	}
}

/*
 * Runs the menu scene. It fetches the persistent AppManager, flattens world shaders, fades in from
 * black and starts the menu ambience. It then routes button presses, Escape and Return through the
 * current GUIMenu state, such as starting a game with a fade-out whose callback loads the game
 * scene.
 */
using UnityEngine;

public class SceneManagerMenu : MonoBehaviour {

	public GUIMenu guiMenu;

	public ScreenFader screenFader;
	public SoundManager soundManager;
	public ImgFxPostprocess imgFxPostprocess;

	[HideInInspector]public AppManager appManager;


	void Awake () {
		ReferencePersistentAppManager();
	}

	/// <summary>
	/// Public and guarded so an outside caller can ensure the reference before Awake has run,
	/// without a second lookup.
	/// </summary>
	public void ReferencePersistentAppManager () {
		if (!appManager) {
			appManager = GameObject.Find ("App Manager").GetComponent <AppManager>();
		}
	}

	void Start () {
		appManager.materialManager.FlattenWorldShaders();
		screenFader.FadeScreenIn (Color.black, false, false);
		soundManager.SetAmbienceTrack (SoundAmbience.ambienceId.menu);
		soundManager.PlayAmbience();
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			HardwareBackButtonPressed();
		}
		if (Input.GetKeyDown (KeyCode.Return)) {
			HardwareStartButtonPressed();
		}
	}

	public void NewGame () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		soundManager.PauseAmbience();
		// The empty state hides the menu UI while the fade-out runs.
		guiMenu.SetState (GUIMenu.GUIState.empty);
		screenFader.FadeScreenOut (new Color32(3, 169, 244, 255), true, ScreenFader.CallbackSceneLoad.loadGame);
	}

	public void CreditManagement () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		guiMenu.panels.creditDialog.Show();
	}

	public void SideMenuTrigger () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		guiMenu.SetSideMenuState (true);
		guiMenu.SetPlaceForSideMenuState (true);
	}

	public void Stats () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		guiMenu.SetState (GUIMenu.GUIState.stats);
	}

	public void Settings () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		guiMenu.SetState (GUIMenu.GUIState.settings);
	}

	public void EnableSound () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		soundManager.SetSoundState (true);
		soundManager.soundAmbience.SetAmbienceState (true);
		soundManager.PlayAmbience();
		guiMenu.SetSoundButtonsState (false);
	}

	public void DisableSound () {
		Handheld.Vibrate();
		soundManager.SetSoundState (false);
		guiMenu.SetSoundButtonsState (false);
	}

	public void DisableMusic () {
		soundManager.SetSoundState (true);
		soundManager.soundAmbience.SetAmbienceState (false);
		soundManager.PauseAmbienceWithFade();
		guiMenu.SetSoundButtonsState (false);
	}

	/// <summary>
	/// Returning to main from either panel replays the selected plane landing from above.
	/// </summary>
	public void Back () {
		soundManager.Play (SoundManager.soundId.guiClick, 1);
		switch (guiMenu.guiState) {
		case GUIMenu.GUIState.stats:
			guiMenu.SetState (GUIMenu.GUIState.main);
			guiMenu.panels.selectPlane.GetComponent <SelectPlanePanel>().PseudoLandWithSelectedModelFromAbove();
			break;
		case GUIMenu.GUIState.settings:
			guiMenu.SetState (GUIMenu.GUIState.main);
			guiMenu.panels.selectPlane.GetComponent <SelectPlanePanel>().PseudoLandWithSelectedModelFromAbove();
			break;
		}
	}

	/// <summary>
	/// In the main state, Escape exits the app; Return starts a new game only there.
	/// </summary>
	public void HardwareBackButtonPressed () {
		switch (guiMenu.guiState) {
		case GUIMenu.GUIState.main:
			appManager.Exit();
			break;
		case GUIMenu.GUIState.stats:
			Back();
			break;
		case GUIMenu.GUIState.settings:
			Back();
			break;
		}
	}

	public void HardwareStartButtonPressed () {
		switch (guiMenu.guiState) {
		case GUIMenu.GUIState.main:
			NewGame();
			break;
		}
	}
}

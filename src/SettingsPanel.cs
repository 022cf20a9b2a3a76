/*
 * Drives a settings menu whose buttons play a click sound and then open an external page, toggle
 * whether the tutorial will show, or toggle post-processing on the menu's image effect. Each
 * button label is its starting text with statusOn or statusOff appended, and the starting text is
 * captured once in Awake. The tutorial state lives in a local flag mirrored to PlayerPrefs, while
 * the quality state is read back from the post-processing component each time. Awake has to run
 * before OnEnable or any toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour {
    public SceneManagerMenu  sceneManagerMenu;
    [Header("Button References")]
    public GameObject  tutorialButton;
    public GameObject  qualityLevelButton;
    [Header("Status String Additions")]
    public string  statusOn;
    public string  statusOff;
    private Text tutorialButtonText;
    private string initialTutorialButtonText;
    private Text qualityLevelButtonText;
    private string initialQualityLevelButtonText;
    private bool tutorialStatus;

    void Awake() {
        tutorialButtonText = tutorialButton.GetComponentInChildren<Text>();
        initialTutorialButtonText = tutorialButtonText.text;
        qualityLevelButtonText = qualityLevelButton.GetComponentInChildren<Text>();
        initialQualityLevelButtonText = qualityLevelButtonText.text;
        // The stored key is 1 once the tutorial has been shown, so the flag is inverted: a key of
        // 1 gives false, and any other value or a missing key gives true.
        tutorialStatus = PlayerPrefs.GetInt( "pref_tutorialshown", 0 ) == 1 ? false : true;
    }

    void OnEnable() {
        SetTutorialButtonTextState(tutorialStatus);
        // The quality label comes from the live post-processing state rather than a cached value,
        // so it stays correct if that state changed while the panel was hidden.
        SetQualityLevelButtonTextState(sceneManagerMenu.imgFxPostprocess.GetPostprocessingState());
    }

    public void Appstore() {
        sceneManagerMenu.soundManager.Play(SoundManager.soundId.guiClick, 1.0f);
        TakeMeToAppStores();
    }

    public void Website() {
        sceneManagerMenu.soundManager.Play(SoundManager.soundId.guiClick, 1.0f);
        TakeMeToWebsite();
    }

    public void RevokeTutorial() {
        sceneManagerMenu.soundManager.Play(SoundManager.soundId.guiClick, 1.0f);

        // Toggling from true to false writes 1, so the tutorial counts as already shown. Toggling
        // from false to true writes 0, so it will show again.
        tutorialStatus = !tutorialStatus;
        if (tutorialStatus == false) {
            PlayerPrefs.SetInt( "pref_tutorialshown", 1 );
        } else if (tutorialStatus == true) {
            PlayerPrefs.SetInt( "pref_tutorialshown", 0 );
        }

        SetTutorialButtonTextState(tutorialStatus);
    }

    public void QualityLevelSwitch() {
        sceneManagerMenu.soundManager.Play(SoundManager.soundId.guiClick, 1.0f);

        // The state is read, flipped, and then read again for the label, so the label matches what
        // the component reports after the switch.
        bool currentPostprocessState = sceneManagerMenu.imgFxPostprocess.GetPostprocessingState();
        if (currentPostprocessState == false) {
            sceneManagerMenu.imgFxPostprocess.EnablePostprocessing();
        } else if (currentPostprocessState == true) {
            sceneManagerMenu.imgFxPostprocess.DisablePostprocessing();
        }

        SetQualityLevelButtonTextState(sceneManagerMenu.imgFxPostprocess.GetPostprocessingState());
    }

    public void SetTutorialButtonTextState(bool state) {
        // Building from the saved starting text replaces the suffix instead of stacking it. For
        // example, "Tutorial" with " ON" gives "Tutorial ON", and a later call gives "Tutorial
        // OFF" rather than "Tutorial ON OFF".
        tutorialButtonText.text = initialTutorialButtonText + ( state ? statusOn : statusOff );
    }

    public void SetQualityLevelButtonTextState(bool state) {
        qualityLevelButtonText.text = initialQualityLevelButtonText + ( state ? statusOn : statusOff );
    }

    public void TakeMeToAppStores() {
        Application.OpenURL( "market://details?id=com.example.skyduels");
    }

    public void TakeMeToWebsite() {
        Application.OpenURL( "https://studio.example/skyduels");
    }
}

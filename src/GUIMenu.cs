using System;
using UnityEngine;

[Serializable]
public class GUIMenuPanelReferences
{
    public GameObject main;
    public GameObject stats;
    public GameObject settings;
    public SideMenuPanel sideMenu;
    public CreditDialogPanel creditDialog;
    public GameObject selectPlane;
    public PurchaseConfirmationPanel purchaseConfirmation;
}

/// <summary>
/// Menu layout state machine: each state shows its own panel. The side menu closes on every state
/// change.
/// </summary>
public class GUIMenu : MonoBehaviour
{
    public enum GUIState { empty, main, stats, settings }
    [HideInInspector]
    public GUIState guiState;

    public GUIMenuPanelReferences panels;

    [Header("Element references")]
    public GameObject playButton;
    public Animator placeForSideMenuAnimator;
    public GameObject enableSoundButton;
    public GameObject disableSoundButton;
    public GameObject disableMusicButton;

    void Start()
    {
        SetState(GUIState.main);
        SetSoundButtonsState(false);
    }

    public void SetState(GUIState state)
    {
        guiState = state;
        panels.main.SetActive(state == GUIState.main);
        panels.stats.SetActive(state == GUIState.stats);
        panels.settings.SetActive(state == GUIState.settings);
        SetSideMenuState(false);
        SetPlaceForSideMenuState(false);
    }

    public void SetSideMenuState(bool opened)
    {
        if (opened)
        {
            panels.sideMenu.SlideIn();
        }
        else
        {
            panels.sideMenu.SlideOut();
        }
    }

    public void SetPlaceForSideMenuState(bool placeMade)
    {
        placeForSideMenuAnimator.Play(placeMade ? "GUIMenuPlaceForSideMenuShow" : "GUIMenuPlaceForSideMenuHide");
    }

    /// <summary>
    /// Shows the one switch that leads to the next sound setting: music off, then sound off, then
    /// both on. The flag asks for an animated change; the layout switches at once either way.
    /// </summary>
    public void SetSoundButtonsState(bool animated)
    {
        enableSoundButton.SetActive(!SoundManager.gameSound);
        disableSoundButton.SetActive(SoundManager.gameSound && !SoundAmbience.gameAmbience);
        disableMusicButton.SetActive(SoundManager.gameSound && SoundAmbience.gameAmbience);
    }

    public void SetPlayButtonState(bool visible)
    {
        playButton.SetActive(visible);
    }
}

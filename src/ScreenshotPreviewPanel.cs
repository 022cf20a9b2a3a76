using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ScreenshotPreviewPanelButtonReferences
{
	public GameObject share;
	public GameObject back;
}

public class ScreenshotPreviewPanel : MonoBehaviour
{
	public SceneManagerGame sceneManagerGame;						// (Set in Editor) A reference to the SceneManagerGame

	[Header("Element references")]
	public ScreenshotPreviewPanelButtonReferences buttons;			// (Set in Editor) A reference to the buttons on the panel

	private GUIGame.GUIState guiStateOrigin;

	/// <summary>
	/// Records the screen Back returns to; until this is called, Back uses the enum's default
	/// value.
	/// </summary>
	public void Initialize(GUIGame.GUIState guiStateCalling)
	{
		guiStateOrigin = guiStateCalling;
	}

	public void Share()
	{
		sceneManagerGame.screenshotManager.ShareScreenshot();
	}

	public void Back()
	{
		sceneManagerGame.guiGame.SetState(guiStateOrigin);
	}
}

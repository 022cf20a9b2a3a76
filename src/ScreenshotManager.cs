using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotManager : MonoBehaviour
{
	public SceneManagerGame sceneManagerGame;					// (Set in Editor) A reference to the SceneManagerGame

	public RawImage screenshotPreview;							// (Set in Editor) A reference to the RawImage for the screenshot preview
	private RectTransform previewTransform;

	private Texture2D snap;										// A reference to the final screenshot
	private Rect rect;											// (Set in Awake) The rectangle for the screenshot. Use this to set the correct dimensions
	
	private float width;
	private float height;
	private float ratio;

	public void Awake()
	{
		// Set the screenshot rectangle to the size of the device's
		// screen, create the snap texture, and cache a reference
		// to its RectTransform
		snap = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		// The texture and rect keep the screen size read here and are never resized, so each
		// capture uses that size.
		rect = new Rect(0, 0, Screen.width, Screen.height);
		previewTransform = screenshotPreview.transform.GetComponent<RectTransform>();
	}

	public void CreateScreenshotPreview(ScreenshotCallback callback)
	{
		// Runs as a coroutine on this component, so this object must stay active until the capture
		// finishes.
		StartCoroutine(TakeScreenshot(callback));
	}

	private IEnumerator TakeScreenshot(ScreenshotCallback callback)
	{
		// Wait until the end of drawing this frame
		yield return new WaitForEndOfFrame();

		// Depending on the passed enum value, pause or game over
		switch(callback)
		{
			// Pausing after the frame is drawn keeps the pause or game-over UI out of the capture,
			// which shows the last gameplay frame.
			case(ScreenshotCallback.Pause) :
				sceneManagerGame.PauseGame();
				break;
			case(ScreenshotCallback.GameOver) :
				sceneManagerGame.GameOver();
				break;
		}

		// Capture the screenshot, apply it,
		// and set it to the RawImage
		snap.ReadPixels(rect, 0, 0);
		// Without Apply the RawImage would keep showing the previous pixels.
		snap.Apply();
		screenshotPreview.texture = snap;

		// Get the realtive ratio of the height versus the width
		// and then resize the screenshot preview accordingly
		ratio = (float)Screen.width / Screen.height;
		width = previewTransform.rect.size.x;
		// Example: a 1080x1920 screen gives ratio 0.5625, so a 540 wide preview becomes 960 high.
		height = width / ratio;
		previewTransform.sizeDelta = new Vector2(width, height);
	}

	public void ShareScreenshot()
	{
		// Shares the texture from the most recent capture, which each new capture overwrites.
		NativeShare.ShareImage(snap);
		Game.StatsAddSocialShare();
	}
}

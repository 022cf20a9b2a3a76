/*
 * Swaps the image to the notched sprite when the safe area is inset on the left, xMin > 0; other
 * sides do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenSafeAreaUISpriteSwitch : MonoBehaviour {

	public ScreenSafeAreaManager screenSafeAreaManager;
	public Image image;
	public Sprite notchedSprite;
	[Header ("This maybe one day dynamic. Now cares of left side only")]
	public NotchedSide notchedSide;


	void Start () {
		switch (notchedSide) {
		case NotchedSide.left:
			if (screenSafeAreaManager.currentSafeArea.xMin > 0) {
				image.sprite = notchedSprite;
			}
			break;
		}
	}
}

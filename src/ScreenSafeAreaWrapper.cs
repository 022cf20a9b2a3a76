/*
 * Stretches this RectTransform to the safe area by scaling pixel coordinates into its own rect
 * size.
 */
using UnityEngine;

public class ScreenSafeAreaWrapper : MonoBehaviour {

	public ScreenSafeAreaManager screenSafeAreaManager;

	RectTransform rectTransform;


	void Awake () {
		rectTransform = GetComponent <RectTransform>();
	}

	void Start () {
		ResizeToSafeArea();
	}

	void ResizeToSafeArea () {
		ResizeToArea (screenSafeAreaManager.currentSafeArea.xMin, screenSafeAreaManager.currentSafeArea.yMin,
					  screenSafeAreaManager.currentSafeArea.xMax, screenSafeAreaManager.currentSafeArea.yMax);
	}

	void ResizeToArea (float xMin, float yMin, float xMax, float yMax) {
		if (!gameObject.activeSelf) return;
		rectTransform.anchorMin = Vector2.zero;
		rectTransform.anchorMax = Vector2.one;
		// Example: Screen.width 1000, rect width 2000, xMin 50, so offsetMin.x = 100; xMax 950
		// gives offsetMax.x = 1900 - 2000 = -100.
		rectTransform.offsetMin = new Vector2 (xMin / Screen.width * rectTransform.rect.width, yMin / Screen.height * rectTransform.rect.height);
		rectTransform.offsetMax = new Vector2 ((xMax / Screen.width) * rectTransform.rect.width - rectTransform.rect.width, (yMax / Screen.height) * rectTransform.rect.height - rectTransform.rect.height);
	}
}

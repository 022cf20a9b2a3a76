/*
 * Reads the device safe area in pixels during Awake. In simulation mode it overwrites that with
 * fixed insets, 50 px top and bottom in portrait, or 50 px per side and 22 px at the bottom in
 * landscape. The other safe-area scripts read it in Start, after every Awake has run.
 */
using UnityEngine;

public class ScreenSafeAreaManager : MonoBehaviour {

	[Header ("Applied Editor Only, Switch Screen Ratio to 19.5:9")]
	public ScreenSafeAreaSimulationMode simulationMode;

	[HideInInspector]public CurrectSafeArea currentSafeArea;


	void Awake () {
		GetScreenSafeAreaCoords();
		if (simulationMode == ScreenSafeAreaSimulationMode.ipxPortrait) SimulateIPhoneXPortraitSafeArea();
		else if (simulationMode == ScreenSafeAreaSimulationMode.ipxLandscape) SimulateIPhoneXLandscapeSafeArea();
	}

	void GetScreenSafeAreaCoords () {
		currentSafeArea.xMin = Screen.safeArea.xMin;
		currentSafeArea.yMin = Screen.safeArea.yMin;
		currentSafeArea.xMax = Screen.safeArea.xMax;
		currentSafeArea.yMax = Screen.safeArea.yMax;		
	}

	public void SimulateIPhoneXPortraitSafeArea () {
		currentSafeArea.xMin = 0;
		currentSafeArea.yMin = 50;
		currentSafeArea.xMax = Screen.width;
		currentSafeArea.yMax = Screen.height - 50;
	}

	public void SimulateIPhoneXLandscapeSafeArea () {
		currentSafeArea.xMin = 50;
		currentSafeArea.yMin = 22;
		currentSafeArea.xMax = Screen.width - 50;
		currentSafeArea.yMax = Screen.height;
	}
}

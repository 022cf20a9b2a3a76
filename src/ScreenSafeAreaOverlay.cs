/*
 * Shows the overlay child matching the simulation mode, or hides this whole object when simulation
 * is off.
 */
using UnityEngine;

public class ScreenSafeAreaOverlay : MonoBehaviour {

	public ScreenSafeAreaManager screenSafeAreaManager;

	[Header ("Child Overlays")]
	public GameObject ipxOverlayPortrait;
	public GameObject ipxOverlayLandscape;


	void Start () {
		switch (screenSafeAreaManager.simulationMode) {
		case ScreenSafeAreaSimulationMode.none:
			gameObject.SetActive (false);
			break;
		case ScreenSafeAreaSimulationMode.ipxPortrait:
			ipxOverlayPortrait.SetActive (true);
			ipxOverlayLandscape.SetActive (false);
			break;
		case ScreenSafeAreaSimulationMode.ipxLandscape:
			ipxOverlayPortrait.SetActive (false);
			ipxOverlayLandscape.SetActive (true);
			break;
		}
	}
}

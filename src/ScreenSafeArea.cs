/*
 * Declares enums for safe-area simulation modes and for screenshot callback kinds.
 */
using UnityEngine;

public enum ScreenSafeAreaSimulationMode { none, ipxPortrait, ipxLandscape }

public enum ScreenshotCallback { Pause, GameOver }

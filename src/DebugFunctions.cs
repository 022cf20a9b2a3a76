/*
 * Holds an inspector reference to the game scene manager and has no behavior of its own.
 */
using UnityEngine;

public class DebugFunctions : MonoBehaviour {

    public SceneManagerGame sceneManagerGame;
}

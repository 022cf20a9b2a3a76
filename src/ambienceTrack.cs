/*
 * A serializable pair of clips, one for the menu and one for gameplay.
 */
using UnityEngine;

[System.Serializable]
public class ambienceTrack {
    public AudioClip menu;
    public AudioClip game;
}

/*
 * Central point for one-shot effects, ambience, plane engine sounds and a global sound switch.
 * Awake takes the AudioSource on the same object, applies the stored sound preference and sets the
 * world mixer group to its default level. Play maps a soundId to a clip from one of three sound
 * groups and plays it as a one-shot, throttling some ids by a per-sound minimum delay. The other
 * methods forward to the ambience and engine sound scripts, skip playback while sound is off, and
 * raise or drop the world submix.
 */
using UnityEngine;
using UnityEngine.Audio;

public sealed class SoundManager : MonoBehaviour
{

	// ========================
	// PUBLIC MEMBERS [GLOBAL]
	// ========================

	// VARS

	// game sound setting
	public static bool gameSound;

	// scripts
	public GameManager gameManager;

	// mixer
	[Header("Mixer")] public AudioMixer audioMixer;
	/// <summary>
	/// Must name a parameter exposed on audioMixer; SetWorldSubmixLevel sets it by this name.
	/// </summary>
	public string     worldSubmixExposedName;
	/// <summary>
	/// Mixer volumes are in decibels: 0 leaves the group at unity gain and -80 is the mixer's
	/// floor, heard as silence.
	/// </summary>
	private float     defaultWorldVolumeLevel = 0f;
	private const float silentWorldVolumeLevel  = -80f;

	// references to sound scripts
	[Header("Subscripts")]
	public SoundAlert    soundAlert;
	/// <summary>
	/// Ambience calls are forwarded to this script, which does the loading, pausing and fading.
	/// </summary>
	public SoundAmbience soundAmbience;

	// references to hierarchy game objects
	[Header("Hierarchy References")]
	public PlaneEngineSound playerPlaneEngineSound;

	// audio assets
	[Header("Assets")]
	public soundGroupPlayer playerSounds;
	/// <summary>
	/// The groups hold the clips and, for throttled sounds, each sound's last-played time and
	/// minimum delay, which Play reads and updates.
	/// </summary>
	public soundGroupGame   gameSounds;
	public soundGroupSystem systemSounds;

	// fx audio source component
	[HideInInspector] public AudioSource audioSrcGameSound;

	// =========================
	// PUBLIC MEMBERS UTILITARY
	// =========================

	// enums
	public enum soundId
	{
		// player sounds
		collectableItem,
		parachute,
		crash,
		partImpact,
		partImpactWater,
		reactiveObjBreak,
		bulletFire,
		bulletFireTank,
		bulletFireOpponent,
		bulletAirExplo,
		// independent structure missiles live in the player sounds group
		missileFire,
		missileImpact,
		hit,

		// game sounds
		gameBegin,
		indicator,
		indicatorBoss,
		indicatorDown,
		indicatorAlert,
		levelUp,

		// system sounds
		screenshot,
		planeSelect,
		planePurchase,
		guiClick,
		guiPop,
		guiSwoosh
	}



	// =============
	// MONOBEHAVIOR
	// =============

	private void Awake()
	{
		// Needs an AudioSource on the same GameObject, since every one-shot in Play goes through
		// it; the sound preference then defaults to on when nothing is stored.
		audioSrcGameSound = gameObject.GetComponent<AudioSource>();

		// load sound prefs
		SetSoundState(PlayerPrefs.GetInt("pref_sound", 1) == 1);

		// get default mixer vol level
		if(audioMixer) SetWorldSubmixLevel(this.defaultWorldVolumeLevel);
	}



	// ============
	// METHODS [FX]
	// ============

	// FX
	public void Play(soundId id, float volume = 1f)
	{
		// all sounds are filtered at this point
		if(!gameSound) return;

		// validate & play
		switch(id)
		{

			// =============
			// PLAYER SOUNDS
			// =============

			case soundId.collectableItem:
				// PlayOneShot lets clips overlap on the single source; volume scales this shot
				// only.
				audioSrcGameSound.PlayOneShot(this.playerSounds.collectableItem, volume);
				break;
			// Throttled: with minDelay 0.5 and a last play at 10.0, a call at 10.3 is dropped
			// since 10.5 > 10.3, while one at 10.6 plays and stamps 10.6. Dropped calls leave the
			// stamp alone, so a steady stream still sounds once per delay.
			case soundId.parachute:
				// filter audio delay
				if(playerSounds.parachuteLastPlayed + playerSounds.parachuteMinDelay > Time.realtimeSinceStartup) return;
				// else
				audioSrcGameSound.PlayOneShot(this.playerSounds.parachute, volume);
				playerSounds.parachuteLastPlayed = Time.realtimeSinceStartup;
				break;
			case soundId.crash:
				// filter audio delay
				if(playerSounds.crashLastPlayed + playerSounds.crashMinDelay > Time.realtimeSinceStartup) return;
				// else
				audioSrcGameSound.PlayOneShot(this.playerSounds.crash, volume);
				playerSounds.crashLastPlayed = Time.realtimeSinceStartup;
				break;
			case soundId.partImpact:
				// filter audio delay
				if(playerSounds.partImpactLastPlayed + playerSounds.partImpactMinDelay > Time.realtimeSinceStartup) return;
				// else
				audioSrcGameSound.PlayOneShot(this.playerSounds.partImpact, volume);
				playerSounds.partImpactLastPlayed = Time.realtimeSinceStartup;
				break;
			case soundId.partImpactWater:
				// filter audio delay
				if(playerSounds.partImpactWaterLastPlayed + playerSounds.partImpactWaterMinDelay > Time.realtimeSinceStartup) return;
				// else
				audioSrcGameSound.PlayOneShot(this.playerSounds.partImpactWater, volume);
				playerSounds.partImpactWaterLastPlayed = Time.realtimeSinceStartup;
				break;
			case soundId.reactiveObjBreak:
				// filter audio delay
				if(playerSounds.reactiveObjBreakLastPlayed + playerSounds.reactiveObjBreakMinDelay > Time.realtimeSinceStartup) return;
				// else
				audioSrcGameSound.PlayOneShot(this.playerSounds.reactiveObjBreak, volume);
				playerSounds.reactiveObjBreakLastPlayed = Time.realtimeSinceStartup;
				break;
			// Player gunfire is not throttled, so every shot sounds; tank fire below is.
			case soundId.bulletFire:
				audioSrcGameSound.PlayOneShot(this.playerSounds.bulletFire, volume);
				break;
			case soundId.bulletFireTank:
				// filter audio delay
				if(playerSounds.bulletFireTankLastPlayed + playerSounds.bulletFireTankMinDelay > Time.realtimeSinceStartup) return;
				// else
				audioSrcGameSound.PlayOneShot(this.playerSounds.bulletFireTank, volume);
				playerSounds.bulletFireTankLastPlayed = Time.realtimeSinceStartup;
				break;
			case soundId.bulletFireOpponent:
				audioSrcGameSound.PlayOneShot(this.playerSounds.bulletFireOpponent, volume);
				break;
			case soundId.bulletAirExplo:
				audioSrcGameSound.PlayOneShot(this.playerSounds.bulletAirExplo, volume);
				break;
			case soundId.missileFire:
				audioSrcGameSound.PlayOneShot(this.playerSounds.missileFire, volume);
				break;
			case soundId.missileImpact:
				audioSrcGameSound.PlayOneShot(this.playerSounds.missileImpact, volume);
				break;
			case soundId.hit:
				audioSrcGameSound.PlayOneShot(this.playerSounds.hit, volume);
				break;

			// ===========
			// GAME SOUNDS
			// ===========

			case soundId.gameBegin:
				// Game and system ids play with no throttling; an id without a case plays nothing.
				audioSrcGameSound.PlayOneShot(this.gameSounds.gameBegin, volume);
				break;
			case soundId.indicator:
				audioSrcGameSound.PlayOneShot(this.gameSounds.indicator, volume);
				break;
			case soundId.indicatorBoss:
				audioSrcGameSound.PlayOneShot(this.gameSounds.indicatorBoss, volume);
				break;
			case soundId.indicatorDown:
				audioSrcGameSound.PlayOneShot(this.gameSounds.indicatorDown, volume);
				break;
			case soundId.indicatorAlert:
				audioSrcGameSound.PlayOneShot(this.gameSounds.indicatorAlert, volume);
				break;
			case soundId.levelUp:
				audioSrcGameSound.PlayOneShot(this.gameSounds.levelUp, volume);
				break;

			// =============
			// SYSTEM SOUNDS
			// =============

			case soundId.screenshot:
				audioSrcGameSound.PlayOneShot(this.systemSounds.screenshot, volume);
				break;
			case soundId.planeSelect:
				audioSrcGameSound.PlayOneShot(this.systemSounds.planeSelect, volume);
				break;
			case soundId.planePurchase:
				audioSrcGameSound.PlayOneShot(this.systemSounds.planePurchase, volume);
				break;
			case soundId.guiClick:
				audioSrcGameSound.PlayOneShot(this.systemSounds.guiClick, volume);
				break;
			case soundId.guiPop:
				audioSrcGameSound.PlayOneShot(this.systemSounds.guiPop, volume);
				break;
			case soundId.guiSwoosh:
				audioSrcGameSound.PlayOneShot(this.systemSounds.guiSwoosh, volume);
				break;

		}
	}



	// ==============
	// METHODS [SET]
	// ==============

	// SET SOUND ON //
	public void SetSoundState(bool soundSetState)
	{
		// store it & save it
		gameSound = soundSetState;
		// The choice is stored for the next launch, and AudioListener.volume mutes or restores
		// every AudioSource at once, ambience and engines included.
		PlayerPrefs.SetInt("pref_sound", (soundSetState ? 1 : 0));

		// toggle sound values for AudioSources
		AudioListener.volume = (soundSetState ? 1 : 0);
	}



	// ======================
	// METHODS [AMBIENT FX]
	// ======================

	// -- AMBIENT MUSIC -- //

	// setup
	public void SetAmbienceTrack(SoundAmbience.ambienceId trackId)
	{
		this.soundAmbience.LoadAmbienceTrack(trackId);
	}

	// pause
	public void PauseAmbience()
	{
		this.soundAmbience.Pause();
	}

	// play
	public void PlayAmbience()
	{
		// Gated by SoundAmbience's own gameAmbience flag, not by gameSound, so ambience can be off
		// while effects play.
		if(!SoundAmbience.gameAmbience) return;
		// else
		this.soundAmbience.Play();
	}

	// fade out
	public void PauseAmbienceWithFade()
	{
		this.soundAmbience.FadeOut();
	}



	// ================================
	// METHODS [ENGINE SOUNDS]
	// ================================

	// Player
	public void SetPlayerPlaneEngineSoundClip(PlaneEngineSound.planeEngineSoundId clipId)
	{
		this.playerPlaneEngineSound.LoadPlaneEngineSoundClip(clipId);
	}

	public void PausePlayerPlaneEngineSound()
	{
		this.playerPlaneEngineSound.Pause();
	}

	/// <summary>
	/// Engine playback is skipped while sound is off; pausing and fading are not gated, so they
	/// still stop a running engine.
	/// </summary>
	public void PlayPlayerPlaneEngineSound()
	{
		// filter game sound prefs
		if(!gameSound)
			return;

		this.playerPlaneEngineSound.Play();
	}

	public void PausePlayerPlaneEngineSoundWithFade()
	{
		this.playerPlaneEngineSound.FadeOut();
	}

	// AI
	public void SetAIPlaneEngineSoundClip(AIPlane aiPlaneInstance, PlaneEngineSound.planeEngineSoundId clipId)
	{
		aiPlaneInstance.aiPlaneEngineSound.LoadPlaneEngineSoundClip(clipId);
	}

	public void PauseAllAIPlanesEngineSounds()
	{
		// Only planes reporting IsPresent are touched; aiPlanes is reached through gameManager,
		// which must be assigned.
		foreach(AIPlane aiPlane in this.gameManager.aiPlaneManager.aiPlanes)
		{
			if(aiPlane.IsPresent())
				aiPlane.aiPlaneEngineSound.Pause();
		}
	}

	public void PlayAIPlaneEngineSound(AIPlane aiPlaneInstance)
	{
		// filter game sound prefs
		if(!gameSound)
			return;

		aiPlaneInstance.aiPlaneEngineSound.Play();
	}

	public void PlayAllAIPlanesEngineSounds()
	{
		// filter game sound prefs
		if(!gameSound)
			return;

		// Same IsPresent filter as the pause loop, behind the sound switch.
		foreach(AIPlane aiPlane in this.gameManager.aiPlaneManager.aiPlanes)
		{
			if(aiPlane.IsPresent())
				aiPlane.aiPlaneEngineSound.Play();
		}
	}

	public void PauseAIPlaneEngineSoundWithFade(AIPlane aiPlaneInstance)
	{
		aiPlaneInstance.aiPlaneEngineSound.FadeOut();
	}



	// =========================
	// METHODS [AUDIO MIXING]
	// =========================

	// mixing
	private void SetWorldSubmixLevel(float worldSubmixLevel)
	{
		// Sets the exposed mixer parameter by name, in decibels.
		audioMixer.SetFloat(this.worldSubmixExposedName, worldSubmixLevel);
	}

	public void PlayWorldSoundSubmix()
	{
		SetWorldSubmixLevel(this.defaultWorldVolumeLevel);
	}

	/// <summary>
	/// Drops the world group to -80 dB instead of stopping sources, so they keep playing inaudibly
	/// and carry on in place when PlayWorldSoundSubmix restores 0 dB.
	/// </summary>
	public void PauseWorldSoundSubmix()
	{
		SetWorldSubmixLevel(SoundManager.silentWorldVolumeLevel);
	}
}

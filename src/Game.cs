 /*
  * Holds a run's state in static fields and keeps lifetime totals in PlayerPrefs. Init must run
  * first: it reads every stats key into Game.stats, loads credits through playerAssets and reads
  * the selected plane ID. InitNewGameValues or InitGameContinueValues then reset the per-run
  * counters. The increment methods bump a run counter and its matching stat together, writing the
  * stat back on each change so totals survive a restart. Gameplay time is measured between a start
  * and an end call and added in whole seconds.
  */
 using System;
 using UnityEngine;



public class Game : MonoBehaviour
{

	// ============
	// GLOBAL VARS
	// ============

	// game status
	public enum LevelPhase
	{
		unset,
		enemyAIFight,
		bossAIFight
	}
	public static LevelPhase levelPhase = LevelPhase.unset;

	// player status
	public static bool playerAlive = false;
	/// <summary>
	/// Per-run counters reset by InitNewGameValues; unlike the matching totals in stats, they are
	/// never written to PlayerPrefs.
	/// </summary>
	public static int  level;
	public static int  lives;
	public static int  kills;
	public static int  killsInLastLevel;
	public static int  continues;
	public static int  parachutes;
	public static int  collectables;
	public static int  collapsedStructures;

	// stats //
	public static Stats stats;
	/// <summary>
	/// Final level number: IncrementKills tracks last-level kills only at this level, and
	/// GetHighestLevelReached never returns more than it.
	/// </summary>
	public const int highestLevelAvailable = 6;

	// player assets
	public static PlayerAssets playerAssets = new PlayerAssets();

	// player prefs
	public static string selectedPlayerPlaneID = null;
	public const string defaultPlaneID = "plane_01_redbull";



	// ===================
	// STATIC MEMBERS VARS
	// ===================

	// stats //
	private static bool  statsGameplayTimeMeasuring = false;
	/// <summary>
	/// Seconds from Time.realtimeSinceStartup, which keeps running when Time.timeScale is zero, so
	/// paused spans between start and end are counted.
	/// </summary>
	private static float statsGameplayTimeMeasuringBeginTimestamp;

	private static int i;



	// ===============
	// STATIC METHODS
	// ===============

	public static void Init()
	{
		// load components
		Game.StatsLoad();
		Game.playerAssets.Load();
		Game.LoadSelectedPlayerPlaneID();
	}

	/// <summary>
	/// Starts a fresh run at level 1 with 3 lives and all run counters at zero; lifetime stats are
	/// left untouched.
	/// </summary>
	public static void InitNewGameValues()
	{
		Game.lives            = 3;
		Game.kills            = 0;
		Game.killsInLastLevel = 0;
		Game.level            = 1;

		Game.continues          = 0;
		Game.parachutes         = 0;
		Game.collectables       = 0;
		Game.collapsedStructures = 0;
	}

	/// <summary>
	/// A continue only resets lives to 1, so level, kills and the other run counters carry over
	/// from the run that ended.
	/// </summary>
	public static void InitGameContinueValues()
	{
		Game.lives  = 1;
	}



	// STATS //

	public static void StatsLoad()
	{
		// Each key falls back to 0 when absent, so a first launch gives all-zero stats; these key
		// strings must match the ones written below.
		Game.stats.games                  = PlayerPrefs.GetInt("stats_games", 0);
		Game.stats.secondLevelReached     = PlayerPrefs.GetInt("stats_secondlevelreached", 0);
		Game.stats.thirdLevelReached      = PlayerPrefs.GetInt("stats_thirdlevelreached", 0);
		Game.stats.fourthLevelReached     = PlayerPrefs.GetInt("stats_fourthlevelreached", 0);
		Game.stats.fifthLevelReached      = PlayerPrefs.GetInt("stats_fifthlevelreached", 0);
		Game.stats.sixthLevelReached      = PlayerPrefs.GetInt("stats_sixthlevelreached", 0);
		Game.stats.hits                   = PlayerPrefs.GetInt("stats_hits", 0);
		Game.stats.kills                  = PlayerPrefs.GetInt("stats_kills", 0);
		Game.stats.maxKillsInLastLevel    = PlayerPrefs.GetInt("stats_maxkillsinlastlevel", 0);
		Game.stats.shotsFired             = PlayerPrefs.GetInt("stats_shotsfired", 0);
		Game.stats.collapsedStructures    = PlayerPrefs.GetInt("stats_collapsedstructures", 0);
		Game.stats.parachutes             = PlayerPrefs.GetInt("stats_parachutes", 0);
		Game.stats.collectables           = PlayerPrefs.GetInt("stats_collectables", 0);
		Game.stats.deathsByCrash          = PlayerPrefs.GetInt("stats_deathsbycrash", 0);
		Game.stats.deathsByShotdown       = PlayerPrefs.GetInt("stats_deathsbyshotdown", 0);
		Game.stats.socialShares           = PlayerPrefs.GetInt("stats_socialshares", 0);
		Game.stats.continues              = PlayerPrefs.GetInt("stats_continues", 0);
		Game.stats.adsWatched             = PlayerPrefs.GetInt("stats_adswatched", 0);
		Game.stats.gameplayTime           = PlayerPrefs.GetInt("stats_gameplaytime", 0);
	}

	/// <summary>
	/// Adds one life, capped at maxValue: with 3 lives and maxValue 3 the count goes to 4 and is
	/// pulled back to 3.
	/// </summary>
	public static void IncrementLives(int maxValue)
	{
		Game.lives++;

		if(Game.lives > maxValue)
			Game.lives = maxValue;
	}

	public static void DecrementLives()
	{
		Game.lives--;

		if(Game.lives < 0)
		{
			Game.lives = 0;
			Debug.LogWarning("lives below zero!");
		}
	}

	/// <summary>
	/// Counts the kill for the run and the lifetime total; only on the final level does it also
	/// raise killsInLastLevel and check the record.
	/// </summary>
	public static void IncrementKills()
	{
		// update global kills
		Game.kills++;
		StatsAddKill();

		// if final level, update kills in last level
		if(Game.level == Game.highestLevelAvailable)
		{
			Game.killsInLastLevel++;
			StatsCheckMaxKillsInLastLevel();
		}

	}

	/// <summary>
	/// Moves to the next level and counts that level as reached; levels past 6 match no case, so no
	/// stat changes for them.
	/// </summary>
	public static void IncrementLevel()
	{
		// update global level
		Game.level++;

		// update level reached stat
		switch(Game.level)
		{
			case 2:
				Game.stats.secondLevelReached++;
				PlayerPrefs.SetInt("stats_secondlevelreached", Game.stats.secondLevelReached);
				break;
			case 3:
				Game.stats.thirdLevelReached++;
				PlayerPrefs.SetInt("stats_thirdlevelreached", Game.stats.thirdLevelReached);
				break;
			case 4:
				Game.stats.fourthLevelReached++;
				PlayerPrefs.SetInt("stats_fourthlevelreached", Game.stats.fourthLevelReached);
				break;
			case 5:
				Game.stats.fifthLevelReached++;
				PlayerPrefs.SetInt("stats_fifthlevelreached", Game.stats.fifthLevelReached);
				break;
			case 6:
				Game.stats.sixthLevelReached++;
				PlayerPrefs.SetInt("stats_sixthlevelreached", Game.stats.sixthLevelReached);
				break;
		}
	}

	/// <summary>
	/// Scans levels 2 to 6 and returns the level before the first one never reached: counts 4, 1, 0
	/// for levels 2 to 4 give 3. The first zero ends the scan even if a later level has a count;
	/// with no zero it returns 6.
	/// </summary>
	public static int GetHighestLevelReached()
	{
		for(i=2; i <= Game.highestLevelAvailable; ++i)
		{
			switch(i)
			{
				case 2: if(Game.stats.secondLevelReached == 0) return 1; break;
				case 3: if(Game.stats.thirdLevelReached == 0)  return 2; break;
				case 4: if(Game.stats.fourthLevelReached == 0) return 3; break;
				case 5: if(Game.stats.fifthLevelReached == 0)  return 4; break;
				case 6: if(Game.stats.sixthLevelReached == 0)  return 5; break;
			}
		}
		return Game.highestLevelAvailable;
	}

	public static void IncrementContinues()
	{
		Game.continues++;
		StatsAddContinue();
	}

	public static void StatsAddGame()
	{
		Game.stats.games++;
		PlayerPrefs.SetInt("stats_games", Game.stats.games);
	}

	public static void StatsAddHit()
	{
		Game.stats.hits++;
		PlayerPrefs.SetInt("stats_hits", Game.stats.hits);
	}

	public static void StatsAddKill()
	{
		Game.stats.kills++;
		PlayerPrefs.SetInt("stats_kills", Game.stats.kills);
	}

	/// <summary>
	/// Writes only when this run beats the stored record: stored 7, current 8 gives 8; a tie
	/// changes nothing.
	/// </summary>
	public static void StatsCheckMaxKillsInLastLevel()
	{
		if(Game.stats.maxKillsInLastLevel < Game.killsInLastLevel)
		{
			Game.stats.maxKillsInLastLevel = Game.killsInLastLevel;
			PlayerPrefs.SetInt("stats_maxkillsinlastlevel", Game.stats.maxKillsInLastLevel);
		}
	}

	public static void StatsAddShotFired()
	{
		Game.stats.shotsFired++;
		PlayerPrefs.SetInt("stats_shotsfired", Game.stats.shotsFired);
	}

	/// <summary>
	/// Bumps the run counter and the lifetime stat together; StatsAddParachute and
	/// StatsAddCollectable follow the same pattern.
	/// </summary>
	public static void StatsAddCollapsedStructures()
	{
		Game.collapsedStructures++;

		Game.stats.collapsedStructures++;
		PlayerPrefs.SetInt("stats_collapsedstructures", Game.stats.collapsedStructures);
	}

	public static void StatsAddParachute()
	{
		Game.parachutes++;

		Game.stats.parachutes++;
		PlayerPrefs.SetInt("stats_parachutes", Game.stats.parachutes);
	}

	public static void StatsAddCollectable()
	{
		Game.collectables++;

		Game.stats.collectables++;
		PlayerPrefs.SetInt("stats_collectables", Game.stats.collectables);
	}

	public static void StatsAddDeathByCrash()
	{
		Game.stats.deathsByCrash++;
		PlayerPrefs.SetInt("stats_deathsbycrash", Game.stats.deathsByCrash);
	}

	public static void StatsAddDeathByShotdown()
	{
		Game.stats.deathsByShotdown++;
		PlayerPrefs.SetInt("stats_deathsbyshotdown", Game.stats.deathsByShotdown);
	}

	public static void StatsAddSocialShare()
	{
		Game.stats.socialShares++;
		PlayerPrefs.SetInt("stats_socialshares", Game.stats.socialShares);
	}

	public static void StatsAddContinue()
	{
		Game.stats.continues++;
		PlayerPrefs.SetInt("stats_continues", Game.stats.continues);
	}

	public static void StatsAddAdWatched()
	{
		Game.stats.adsWatched++;
		PlayerPrefs.SetInt("stats_adswatched", Game.stats.adsWatched);
	}

	private static void StatsAddGameplayTime(int seconds)
	{
		Game.stats.gameplayTime += seconds;
		PlayerPrefs.SetInt("stats_gameplaytime", Game.stats.gameplayTime);
	}

	/// <summary>
	/// Calling this again before ending overwrites the start time, so the earlier interval is never
	/// recorded.
	/// </summary>
	public static void StatsGameplayTimeStartMeasuring()
	{
		Game.statsGameplayTimeMeasuring = true;
		Game.statsGameplayTimeMeasuringBeginTimestamp = Time.realtimeSinceStartup;
	}

	public static void StatsGameplayTimeEndMeasuring()
	{
		if(!Game.statsGameplayTimeMeasuring) return;
		else
		{
			Game.statsGameplayTimeMeasuring = false;
			// Elapsed seconds are rounded by Convert.ToInt32 to the nearest whole number, ties to
			// even: 12.5 s adds 12, 13.5 s adds 14.
			Game.StatsAddGameplayTime(Convert.ToInt32(Time.realtimeSinceStartup-Game.statsGameplayTimeMeasuringBeginTimestamp));
		}
	}



	// PERSISTENT PLAYER PREFERENCES //

	public static void LoadSelectedPlayerPlaneID()
	{
		Game.selectedPlayerPlaneID = PlayerPrefs.GetString("player_selected_plane_id", Game.defaultPlaneID);
	}

	/// <summary>
	/// Reloads from PlayerPrefs when Init has not yet filled the field, so callers get the stored
	/// or default ID.
	/// </summary>
	public static string GetSelectedPlayerPlaneID()
	{
		// for some reason it's required
		if(Game.selectedPlayerPlaneID == null)
			Game.LoadSelectedPlayerPlaneID();

		return Game.selectedPlayerPlaneID;
	}

	/// <summary>
	/// Updates the cached ID and PlayerPrefs together; the ID is not checked against purchased
	/// planes.
	/// </summary>
	public static void SetSelectedPlayerPlaneID(string id)
	{
		Game.selectedPlayerPlaneID = id;
		PlayerPrefs.SetString("player_selected_plane_id", id);
	}



	// OTHER METHODS //

	public static int GetCurrentLevelIndex()
	{
		// Zero-based index for the current level: level 1 gives 0, level 6 gives 5.
		return Game.level-1;
	}
}

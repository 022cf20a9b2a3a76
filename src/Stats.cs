/*
 * Groups integer counters for games, levels reached, combat results, collectables, deaths, shares,
 * continues, ads and gameplay time into one value type.
 */
using UnityEngine;

public struct Stats
{
	/// <summary>
	/// Every counter starts at zero in a default Stats value.
	/// </summary>
	public int games;
	public int secondLevelReached;
	public int thirdLevelReached;
	public int fourthLevelReached;
	public int fifthLevelReached;
	public int sixthLevelReached;
	public int hits;
	public int kills;
	public int maxKillsInLastLevel;
	public int shotsFired;
	public int collapsedStructures;
	public int parachutes;
	public int collectables;
	public int deathsByCrash;
	public int deathsByShotdown;
	public int socialShares;
	public int continues;
	public int adsWatched;
	public int gameplayTime;
}

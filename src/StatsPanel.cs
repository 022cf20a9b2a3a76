using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The text is rebuilt on every enable, so reopening the panel shows current values.
/// </summary>
public class StatsPanel : MonoBehaviour
{
	public Text textContent;

	public Color[] accentColors;
	/// <summary>
	/// Not reset between builds. Each build makes 20 Wrap calls, so with 3 colours the next opening
	/// starts 2 colours further on; with 4 or 5 it starts on the same colour.
	/// </summary>
	private int    colorIndex;



	// ========
	// METHODS
	// ========
	private void Awake()
	{}



	private void OnEnable()
	{
		// compile data
		TimeSpan ts = TimeSpan.FromSeconds(Game.stats.gameplayTime);
		// Shown as the stored record, kept within 0 to 999.
		int kills  = Mathf.Clamp(Game.stats.maxKillsInLastLevel, 0, 999);

		// Days are split off, so hours run 0 to 23: 90061 seconds shows 1d 1h 1m 1s.
		string s = Wrap(Game.stats.games)                                                // games
				+ "  Game(s) Played\n"                                                   // games label
				+ Wrap(Game.stats.hits)                                                    // hits
				+ "  Hits\n"                                                             // hits label
				+ Wrap(Game.stats.kills)                                                   // kills
				+ "  Shot-Down(s)\n"                                                       // kills label
				+ Wrap(Game.playerAssets.PurchasedPlanesCount() - 1)                       // purchased planes, -1 to omit default aircraft
				+ "  Unlocked Aircraft(s)\nHighest Reached Level  "                        // purchased planes label
				+ Wrap(Game.GetHighestLevelReached())                                      // highest reached level
				+ "\n2nd Level Reached  "                                                  // second level reached label
				+ Wrap(Game.stats.secondLevelReached)                                      // second level reached
				+ "  time(s)\n3rd Level Reached  "                                         // second level reached label
				+ Wrap(Game.stats.thirdLevelReached)                                       // third level reached
				+ "  time(s)\n4th Level Reached  "                                         // third level reached label
				+ Wrap(Game.stats.fourthLevelReached)                                      // fourth level reached
				+ "  time(s)\n5th Level Reached  "                                         // fourth level reached label
				+ Wrap(Game.stats.fifthLevelReached)                                       // fifth level reached
				+ "  time(s)\n6th Level Reached  "                                         // fifth level reached label
				+ Wrap(Game.stats.sixthLevelReached)                                       // sixth level reached
				+ "  time(s)\nTop of  "                                                    // sixth level reached label
				+ Wrap(kills)                                                              // max kills in last level
				+ "  Shot-Down(s) in 6th Level\n"                                          // max kills in last level label
				+ Wrap(Game.stats.shotsFired)                                              // shots fired
				+ "  Fired Bullets\nStructures Destroyed  "                                // shots fired label
				+ Wrap(Game.stats.collapsedStructures)                                     // structures destroyed
				+ "\nParachutes Collected  "                                               // structures destroyed label
				+ Wrap(Game.stats.parachutes)                                              // parachutes
				+ "\nGems Collected  "                                                     // parachutes label
				+ Wrap(Game.stats.collectables)                                            // capsules
				+ "\n"                                                                     // capsules label
				+ Wrap(Game.stats.deathsByCrash)                                           // deaths by crash
				+ "  time(s) Crashed\n"                                                    // deaths by crash label
				+ Wrap(Game.stats.deathsByShotdown)                                        // deaths by shotdown
				+ "  time(s) Shot Down By Enemy\nContinued  "                              // deaths by shotdown label
				+ Wrap(Game.stats.continues)                                               // continues
				+ "  times\n"                                                              // continues label
				+ Wrap(Game.stats.adsWatched)                                              // ads watched
				+ "  Ads Watched\n"                                                        // ads watched label
				+ "Total Play Time  "                                                      // playing hours
				+ Wrap(string.Format("{0}d {1}h {2}m {3}s", ts.Days, ts.Hours, ts.Minutes, ts.Seconds));
		this.PopulateGUITextWithContent(s);
	}



	private void PopulateGUITextWithContent(string s)
	{
		// The whole string is uppercased, rich-text tags and hex colours included.
		this.textContent.text = s.ToUpper();
	}



	// rich text colors
	private string Wrap(string s)
	{
		// accentColors needs at least one entry or the index is out of range. The colour goes in
		// as 8 hex digits, for example FF0000FF for opaque red.
		string ret = "<size=36><color=#"+ColorUtility.ToHtmlStringRGBA(this.accentColors[this.colorIndex])+">"+s+"</color></size>";

		// update col index
		this.colorIndex++;
		if(this.colorIndex >= this.accentColors.Length)
			this.colorIndex = 0;

		return ret;
	}

	private string Wrap(int i)
	{
		return Wrap(i.ToString());
	}
}

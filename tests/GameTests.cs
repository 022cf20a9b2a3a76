/*
 * Drives whole runs of the game scene through Play's host commands and checks the resulting state.
 * Most tests start with Game, which stores the tutorial-shown pref, clicks New Game and waits.
 * They then steer with Fly toward a fixed place from At or the nearest AI plane from Nearest,
 * until a condition on the state holds. The checks read the flat state dictionary: its scalar
 * entries, its space-separated prefs line through Pref, and its "text …" and "anim …" entries. The
 * last test builds one component directly, without the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using State = System.Collections.Generic.Dictionary<string, string>;
using static Play;

/// <summary>The game scene, played through the host from the menu's New Game. Places on the birthplace's
/// tile (it keeps its rotation): rock (150, -150), gem (-150, -150), tower (-150, 150); ground gun (500, 100), missile launcher (-500, -100).</summary>
public class GameTests
{
    /// <summary>
    /// Nearest matches a plane's kind as a substring of this string, so one space-separated string
    /// can name several kinds at once.
    /// </summary>
    const string Enemies = "enemyAIPlane bossAIPlane";

    /// <summary>The nearest present AI plane of the kinds, from the `aiplanes` line.</summary>
    static (float, float)? Nearest(State s, string kinds)
    {
        // Player gives x, z and the heading in degrees; only x and z are used here.
        float[] me = Player(s);
        // The aiplanes line holds space-separated "kind@x,z" entries. Entries are kept by kind,
        // their coordinates parsed and ordered by squared distance, since the square root would
        // not change the order. The cast to a nullable tuple makes FirstOrDefault return null when
        // no plane of those kinds is present; without it the result would be (0, 0), and Fly would
        // steer there instead of flying straight on.
        return s["aiplanes"].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(a => a.Split('@'))
            .Where(a => kinds.Contains(a[0])).Select(a => a[1].Split(',').Select(N).ToArray())
            .OrderBy(a => MathF.Pow(a[0] - me[0], 2) + MathF.Pow(a[1] - me[1], 2)).Select(a => ((float, float)?)(a[0], a[1])).FirstOrDefault();
    }

    /// <summary>
    /// Uses a bare Play instead of Game, so no tutorial pref is stored and the first-run tutorial
    /// opens.
    /// </summary>
    [Fact]
    public void AFirstRunSpawnsThePlaneAndOpponentsOpensTheTutorialThenTheHudAndKeys()
    {
        Play p = new Play().Do("wait 1", "click SceneManagerMenu.NewGame", "wait 1.3");
        State s = p.State();
        Assert.Equal("game", s["scene"]);
        Assert.Equal("True", s["alive"]);
        Assert.Equal("1", Pref(s, "stats_games"));
        // At 1.3 s the HUD has no animation entry yet; it only slides in after the tutorial is
        // finished.
        Assert.Null(s.GetValueOrDefault("anim GUI/HUD"));
        // By 2.8 s in, the tutorial is open and time is being slowed, but has not yet stopped.
        p.Do("wait 1.5");
        Assert.Equal("gameWithTutorialOpened", p["gui"]);
        Assert.InRange(N(p["timescale"]), 0.1f, 0.9f); // slowing down to a stop
        Assert.Equal("TutorialPage1", p["anim GUI/Tutorial"]);
        // Two Next clicks go from page 1 to page 3, the last page. There Finish reads "GOT IT" and
        // Next has no label entry.
        p.Do("click TutorialPanel.Next", "click TutorialPanel.Next");
        Assert.Equal("TutorialPage3", p["anim GUI/Tutorial"]);
        Assert.Equal("GOT IT", p["text GUI/Tutorial/Finish/Label"]);
        Assert.Null(p["text GUI/Tutorial/Next/Label"]);
        p.Do("click TutorialPanel.Finish", "wait 2");
        s = p.State();
        Assert.Equal("game", s["gui"]);
        Assert.Equal("1", s["timescale"]); // finished before the stop: the slowdown ends too
        Assert.Equal("1", Pref(s, "pref_tutorialshown"));
        Assert.Null(s.GetValueOrDefault("anim GUI/Tutorial"));
        Assert.Equal("HUDSlideIn", s["anim GUI/HUD"]);
        // The run starts with two enemies and no boss.
        Assert.StartsWith("enemyAIPlane=2 bossAIPlane=0 AIPlane=", s["ai"]);
        // The heading is the third value of the player entry; a held arrow must change it within
        // half a second.
        float heading = Player(s)[2];
        p.Do("hold LeftArrow", "wait 0.5");
        Assert.NotEqual(heading, Player(p.State())[2]);
    }

    [Fact]
    public void TheArrowsTurnBoostOutrunsIdleAndCrossingABorderCyclesTheTiles()
    {
        Play p = Game();
        State s0 = p.State();
        // The tile grid starts centred on the origin.
        Assert.Equal("0 0", s0["world"]);
        float[] a = Player(s0);
        p.Do("hold RightArrow", "wait 0.5", "release RightArrow", "wait 1");
        float[] b = Player(p.State());
        // A press followed at once by a hold counts as a double tap of the arrow.
        p.Do("press LeftArrow", "wait 0.1", "hold LeftArrow", "wait 0.5", "release LeftArrow", "wait 1");
        float[] c = Player(p.State());
        // Both turns are normalised into 0–360 degrees. For example, b = 10 and c = 300 give (10 −
        // 300 + 360) % 360 = 70. The left double-tap turn must exceed the single right turn by at
        // least 10 degrees and stay under 120.
        Assert.InRange((b[2] - c[2] + 360) % 360, (b[2] - a[2] + 360) % 360 + 10, 120); // the double tap turns quicker
        p.Do("wait 2");
        float[] d = Player(p.State());
        p.Do("hold Space", "wait 2", "release Space");
        float[] e = Player(p.State());
        // Straight-line distances covered over the 2 s of idle flight and the 2 s of boost.
        float idle = MathF.Sqrt(MathF.Pow(d[0] - c[0], 2) + MathF.Pow(d[1] - c[1], 2)), boost = MathF.Sqrt(MathF.Pow(e[0] - d[0], 2) + MathF.Pow(e[1] - d[1], 2));
        Assert.InRange(idle, 100, 0.8f * 160); // slower than the plane's 80 a second
        // Boost covers 240–320 in 2 s, that is 120–160 a second.
        Assert.InRange(boost, 1.5f * 160, 320);
        p.Do("wait 3");
        foreach (State st in new[] { s0, p.State() }) // the camera keeps behind the plane, shifted toward where it flies
        {
            float[] me = Player(st), cam = st["camera"].Split(' ').Take(2).Select(N).ToArray();
            // The camera must lie 59–61 from the point 150 behind the plane on z. This holds both
            // at the start and after the flight.
            Assert.InRange(MathF.Sqrt(MathF.Pow(cam[0] - me[0], 2) + MathF.Pow(cam[1] - me[1] + 150, 2)), 59, 61);
        }
        // world is the centre of the tile grid. After the flight the plane must lie within 600 of
        // it on each axis.
        float[] world = p["world"].Split(' ').Select(N).ToArray(), f = Player(p.State());
        Assert.NotEqual(new float[] { 0, 0 }, world); // the plane has flown past a border 600 out: the tiles are around it again
        Assert.True(MathF.Abs(f[0] - world[0]) < 600 && MathF.Abs(f[1] - world[1]) < 600, string.Join(" ", f));
    }

    [Fact]
    public void ShootingDownTheEnemiesBringsTheBossInDuelColoursAndItsFallRaisesTheLevel()
    {
        Play p = Game();
        Assert.EndsWith("78BEE6FF", p["camera"]); // the first level's sky
        // Targets whichever enemy or boss is nearest, until the first kill is counted.
        State s = Fly(p, st => Nearest(st, Enemies), st => st["kills"] == "1");
        Assert.Equal("1", s["text GUI/HUD/Kills"]);
        Assert.Equal("1", Pref(s, "stats_kills"));
        // At least two hits are needed for the kill, and hits can never exceed the bullets fired.
        Assert.InRange(int.Parse(Pref(s, "stats_hits")), 2, int.Parse(Pref(s, "stats_shotsfired")));
        Assert.Equal("enemyAIFight", s["phase"]);
        // Keeps fighting until the boss appears; by then every regular enemy is gone.
        s = Fly(p, st => Nearest(st, Enemies), st => st["ai"].Contains("bossAIPlane=1"));
        Assert.Equal("bossAIFight", s["phase"]);
        Assert.Equal("enemyAIPlane=0", s["ai"].Split(' ')[0]);
        p.Do("wait 2");
        Assert.EndsWith("8C2832FF", p["camera"]);
        // Targets only the boss, until its fall raises the level to 2.
        s = Fly(p, st => Nearest(st, "bossAIPlane"), st => st["level"] == "2");
        Assert.Equal("enemyAIFight", s["phase"]);
        Assert.Equal("2", s["text GUI/HUD/Level"]);
        Assert.Equal("1", Pref(s, "stats_secondlevelreached"));
        Assert.Contains("parachutes=2", s["pooled"]); // shot down, not crashed: the boss drops its two parachutes
        p.Do("wait 2.5");
        Assert.EndsWith("6EAADCFF", p["camera"]);
        Assert.StartsWith("enemyAIPlane=2 ", p["ai"]);
        // The parachutes are left alone for 18 s; they must neither count as picked up nor stay
        // out of the pool.
        p.Do("wait 18");
        Assert.Equal("0", Pref(p.State(), "stats_parachutes") ?? "0");
        Assert.Contains("parachutes=0", p["pooled"]); // not picked up, they disappear back into the pool
    }

    [Fact]
    public void AGroundGunShootsThePlaneDownThenTheCountdownBringsItBack()
    {
        Play p = Game();
        // Flies at the ground gun on the current grid tile until the plane is down.
        State s = Fly(p, st => At(st, 500, 100), Dead);
        Assert.Equal("waitingForRespawn", s["gui"]);
        Assert.Equal("2", s["lives"]);
        Assert.Equal("1", Pref(s, "stats_deathsbyshotdown"));
        Assert.Null(Pref(s, "stats_deathsbycrash"));
        Assert.Equal("RespawnCountdownShow", s["anim GUI/Respawn Countdown"]);
        // The countdown lasts about 3 s: the plane is still down at 2.9 s and alive again by 3.0
        // s.
        p.Do("wait 2.9");
        Assert.Equal("False", p["alive"]);
        p.Do("wait 0.1");
        s = p.State();
        Assert.Equal("True", s["alive"]);
        Assert.Equal("game", s["gui"]);
        // The sum of the x distance from 400 and the z distance from 0 must be under 10.
        Assert.InRange(MathF.Abs(Player(s)[0] - 400) + MathF.Abs(Player(s)[1]), 0, 10); // over the nearest tile's centre
        Assert.Equal("2", s["lives"]);
        // The game sound source's played list records each clip played, so the number of missile
        // impacts can be counted.
        var sound = UnityEngine.Object.FindObjectOfType<SoundManager>().audioSrcGameSound;
        // Flies at the missile launcher until its missile hits.
        Fly(p, st => At(st, -500, -100), st => sound.played.Contains("missileImpact"));
        p.Do("wait 3.5");
        Assert.Single(sound.played, "missileImpact"); // the launcher's missile that hit is not set off again when its lifetime ends
    }

    [Fact]
    public void CrashingOnTheLastLifeEndsTheRunInGameOver()
    {
        // In the Falcon: on the way to the gem the default plane's autofire downs an enemy, and shot-downs come first.
        Play p = Game("pref_tutorialshown", 1, "player_selected_plane_id", "plane_02_falcon");
        // Collects the gem first, so the game-over ministat shows one gem.
        Fly(p, st => At(st, -150, -150), st => st["credits"] == "1");
        // Each of three crashes into the rock costs a life, leaving 2, 1 and then 0. The 3.1 s
        // wait covers each countdown, and after the last crash it lets the game-over screen
        // appear.
        for (int lives = 2; lives >= 0; lives--)
        {
            Assert.Equal(lives.ToString(), Fly(p, st => At(st, 150, -150), Dead)["lives"]);
            p.Do("wait 3.1");
        }
        State s = p.State();
        Assert.Equal("gameover", s["gui"]);
        Assert.Equal("False", s["alive"]);
        Assert.Equal("3", Pref(s, "stats_deathsbycrash"));
        Assert.Null(Pref(s, "stats_deathsbyshotdown"));
        Assert.Equal("1 GEM(S) COLLECTED", s["text GUI/Game Over Layout/Ministat"]);
    }

    [Fact]
    public void AGemAddsACreditAndTheBossParachuteGivesBackALostLife()
    {
        Play p = Game();
        // Losing a life first gives the parachute a life to give back.
        Fly(p, st => At(st, 150, -150), Dead);
        p.Do("wait 3.1");
        State s = Fly(p, st => At(st, -150, -150), st => st["credits"] == "1");
        Assert.Equal("1", s["text GUI/HUD/Credits"]);
        Assert.Equal("1", Pref(s, "playerassets_credits"));
        Assert.Equal("1", Pref(s, "stats_collectables"));
        (float x, float z) boss = default;
        // While targeting enemies, the lambda records the boss's position each step as a side
        // effect. When the boss falls, boss keeps its last seen place, where the parachutes drop.
        int lives = int.Parse(Fly(p, st => { if (Nearest(st, "bossAIPlane") is (float, float) b) boss = b; return Nearest(st, Enemies); }, st => st["level"] == "2")["lives"]);
        // Enemies may have shot the plane down during the fight, so either one or two lives
        // remain.
        Assert.InRange(lives, 1, 2);
        // Steers at a point 25 east of the boss's last position, until one parachute is counted as
        // collected.
        s = Fly(p, st => (boss.x + 25, boss.z), st => Pref(st, "stats_parachutes") == "1");
        Assert.Equal((lives + 1).ToString(), s["lives"]);
        Assert.Equal("parachute", s["audio"].Split(' ').Last());
    }

    [Fact]
    public void FlyingIntoTheTowerBreaksItAndCountsItCollapsed()
    {
        Play p = Game();
        // The tower sits at (−150, 150) on the birthplace's tile. Breaking it must not kill the
        // plane.
        State s = Fly(p, st => At(st, -150, 150), st => Pref(st, "stats_collapsedstructures") == "1");
        Assert.Equal("True", s["alive"]);
        Assert.Equal("reactiveObjBreak", s["audio"].Split(' ').Last());
        p.Do("wait 1");
        Assert.DoesNotContain("crashParticles=0", p["pooled"]); // its blocks hit the ground
    }

    [Fact]
    public void WhatARunCountsIsStoredAndShowsInTheMenusStats()
    {
        Play p = Game();
        Fly(p, st => Nearest(st, Enemies), st => st["kills"] == "1");
        State s = Fly(p, st => At(st, 150, -150), Dead);
        // After the crash countdown, the run leaves through pause, Main Menu and Yes, then waits
        // for the menu to load.
        p.Do("wait 3.1", "click SceneManagerGame.PauseGame", "click SceneManagerGame.MainMenu", "click SceneManagerGame.Yes", "wait 1.5");
        Assert.Equal("menu", p["scene"]);
        string text = p.Do("click SceneManagerMenu.Stats")["text Canvas/Stats/Content"];
        // Each expected stat is built from the prefs the run stored. The leading ">" makes the
        // count follow the closing tag of the colour and size markup.
        foreach (string stat in new[] { "1</COLOR></SIZE>  GAME(S) PLAYED", Pref(s, "stats_hits") + "</COLOR></SIZE>  HITS", Pref(s, "stats_kills") + "</COLOR></SIZE>  SHOT-DOWN(S)",
            Pref(s, "stats_shotsfired") + "</COLOR></SIZE>  FIRED BULLETS", "1</COLOR></SIZE>  TIME(S) CRASHED" })
            Assert.Contains(">" + stat, text);
        // The play time shows no days, hours or minutes, and between 1 and 99 seconds.
        Assert.Matches(">0D 0H 0M [1-9][0-9]?S<", text);
    }

    [Fact]
    public void TheSixthLevelHasNoBossItsEnemiesRespawnForEver()
    {
        Play p = Game();
        State s;
        // Fights for up to 200 s at a time, until level 6 or game over. On game over, Continue
        // gives an extra life, because Play sets the ad result to finished.
        while ((s = Fly(p, st => Nearest(st, Enemies), st => st["level"] == "6" || st["gui"] == "gameover", 200))["level"] != "6")
            p.Do("click SceneManagerGame.ContinueGame"); // an ad's extra life, to get there
        int kills = int.Parse(s["kills"]);
        // Four kills past the count on reaching level 6 are more than the level's three enemies.
        s = Fly(p, st => Nearest(st, "enemyAIPlane"), st => int.Parse(st["kills"]) >= kills + 4, 120);
        Assert.Equal("6", s["level"]);
        Assert.Equal("enemyAIFight", s["phase"]); // more planes down than the level's three enemies, and still no boss
        Assert.Contains("bossAIPlane=0", s["ai"]);
        // The stored best for the last level equals the kills made since level 6 began.
        Assert.Equal((int.Parse(s["kills"]) - kills).ToString(), Pref(s, "stats_maxkillsinlastlevel"));
        p.Do("wait 3");
        Assert.NotEqual("enemyAIPlane=0", p["ai"].Split(' ')[0]);
    }

    [Fact]
    public void AnEnableByRollShowsItsObjectOneTimeInProbability()
    {
        // A bare EnableBy component on a new object, tested without the host.
        var roll = new UnityEngine.GameObject("Roll").AddComponent<EnableBy>();
        roll.useProbability = true;
        roll.probability = 1;
        // With probability 1, each of 20 rolls enables; inverted turns every roll into false.
        Assert.All(Enumerable.Range(0, 20), _ => Assert.True(roll.RequestStateByProbability()));
        roll.inverted = true;
        Assert.All(Enumerable.Range(0, 20), _ => Assert.False(roll.RequestStateByProbability()));
    }
}

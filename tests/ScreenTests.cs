/*
 * Checks the in-game screens: pause from four inputs, game over with an ad continue, retry or
 * menu, the screenshot preview and share, which inputs act in which gui state, and the pause
 * layout's sound switches. Tests start from Game or a bare Play and spend lives with Crash. Paused
 * checks the five state entries that tell a paused game from a running one. The ad result is
 * static: it is set by the test where it matters and reset to finished by each new Play.
 */
using System.Collections.Generic;
using Xunit;
using UnityEngine.Advertisements;
using State = System.Collections.Generic.Dictionary<string, string>;
using static Play;

/// <summary>The game's screens (pause, after game over, screenshot preview), played through the host from the menu's New Game.</summary>
public class ScreenTests
{
    /// <summary>Steers into the rock on the birthplace's tile (150, -150; the grid moves it by 2000) until the plane is
    /// down, that many times, waiting out the countdown in between.</summary>
    static Play Crash(Play p, int times = 1)
    {
        // Only the first crash flies at once; every later crash first waits 3.1 s for the respawn
        // countdown. For example, times = 3 runs fly, wait and fly, wait and fly, and ends with
        // the plane down and no wait after it.
        for (int i = 0; i < times; i++) Fly(i > 0 ? p.Do("wait 3.1") : p, st => At(st, 150, -150), Dead);
        return p;
    }

    static void Paused(Play p, bool paused)
    {
        State s = p.State();
        Assert.Equal(paused ? "pause" : "game", s["gui"]);
        Assert.Equal(paused ? "0" : "1", s["timescale"]);
        Assert.Equal(paused ? "HUDSlideOut" : "HUDShowImmediate", s["anim GUI/HUD"]);
        // dim is "0.5" while paused and "-" when there is no dimming.
        Assert.Equal(paused ? "0.5" : "-", s["dim"]);
        Assert.Contains(paused ? " paused " : " playing ", s["audio"]);
    }

    [Fact]
    public void PauseByButtonEscapeReturnOrFocusLossFreezesResumeRestoresAndMenuAsksYesOrNo()
    {
        Play p = Game();
        // Each pair is one way to pause and its matching resume. Losing focus pauses, but only the
        // button resumes.
        foreach (var (pause, resume) in new[] { ("click SceneManagerGame.PauseGame", "click SceneManagerGame.UnpauseGame"),
            ("press Escape", "press Escape"), ("press Return", "press Return"), ("focus off", "click SceneManagerGame.UnpauseGame") })
        {
            p.Do(pause, "wait 0.5", "focus off", "focus on"); // losing focus again while paused doesn't resume
            Paused(p, true);
            // The position must stay the same over half a second of pause and change after
            // resuming.
            string player = p["player"];
            Assert.Equal(player, p.Do("wait 0.5")["player"]);
            p.Do(resume, "wait 0.1");
            Paused(p, false);
            Assert.NotEqual(player, p["player"]);
        }
        // Escape pauses, and Main Menu then asks for confirmation instead of leaving at once.
        p.Do("press Escape", "click SceneManagerGame.MainMenu");
        Assert.Equal("dialogGotoMenu", p["gui"]);
        Assert.Equal("LEAVE THE GAME?", p["text GUI/Go To Menu Dialog/Question"]);
        Assert.Equal("PAUSED", p.Do("click SceneManagerGame.No")["text GUI/Pause Layout/Title"]);
        Assert.Equal("pause", p["gui"]);
        // After Yes, the game scene is still shown at 0.3 s with the pause layout gone; by 0.6 s
        // the menu has loaded with time running at normal speed.
        p.Do("click SceneManagerGame.MainMenu", "click SceneManagerGame.Yes", "wait 0.3");
        Assert.Equal("game", p["scene"]);
        Assert.Null(p["text GUI/Pause Layout/Title"]);
        Assert.Equal("menu", p.Do("wait 0.3")["scene"]);
        Assert.Equal("1", p["timescale"]);
    }

    [Fact]
    public void GameOverContinuesAfterAFinishedAdOnlyThenRetriesOrGoesToTheMenu()
    {
        Play p = Crash(Game(), 3);
        Assert.Equal("gameover", p["gui"]);
        // Skipped and failed ads both leave the game-over screen up and count no ad as watched.
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.result = result;
            Assert.Equal("GAME OVER", p.Do("click SceneManagerGame.ContinueGame")["text GUI/Game Over Layout/Title"]);
            Assert.Equal("gameover", p["gui"]);
            Assert.Null(Pref(p.State(), "stats_adswatched"));
        }
        Advertisement.result = ShowResult.Finished;
        p.Do("click SceneManagerGame.ContinueGame");
        State s = p.State();
        Assert.Equal("waitingForRespawn", s["gui"]);
        Assert.Null(s.GetValueOrDefault("text GUI/Game Over Layout/Title"));
        // A finished ad continues the run with one life, and only the pie of the countdown is
        // shown.
        Assert.Equal("1", s["lives"]);
        Assert.Equal("1", Pref(p.State(), "stats_adswatched"));
        Assert.Equal("1", Pref(p.State(), "stats_continues"));
        Assert.Equal("RespawnCountdownShowPieOnly", s["anim GUI/Respawn Countdown"]);
        Assert.Equal("False", p.Do("wait 2.9")["alive"]);
        s = p.Do("wait 0.1").State();
        Assert.Equal("True", s["alive"]);
        Assert.Equal("game", s["gui"]);
        Assert.Equal("1", s["lives"]);
        // Losing that single life ends the run again. Retry reloads the game with three lives and
        // counts a second game.
        Crash(p).Do("click SceneManagerGame.Retry", "wait 1.1");
        s = p.State();
        Assert.Equal("game", s["scene"]);
        Assert.Equal("3", s["lives"]);
        Assert.Equal("True", s["alive"]);
        Assert.Equal("2", Pref(p.State(), "stats_games"));
        // Three more crashes end the retried run, and Main Menu from game over loads the menu.
        Crash(p, 3).Do("click SceneManagerGame.MainMenu", "wait 0.6");
        Assert.Equal("menu", p["scene"]);
    }

    [Fact]
    public void PauseWithScreenshotFillsThePreviewWhichSharesAndGoesBackToPauseOrGameOver()
    {
        // The screenshot pause takes effect one frame later; until then the gui is still the game
        // and there is no preview.
        Play p = Game().Do("click SceneManagerGame.PauseGameWithScreenshot");
        Assert.Equal("game", p["gui"]);
        Assert.Equal("-", p["preview"]);
        p.Do("wait 0.017"); // one frame
        Assert.Equal("pause", p["gui"]);
        Assert.Equal("1920x1080", p["preview"]);
        p.Do("click SceneManagerGame.PreviewScreenshot");
        Assert.Equal("screenshotPreview", p["gui"]);
        Assert.Equal("SHARE", p["text GUI/Screenshot Preview/Share/Label"]);
        // Opening the preview shares nothing; only the Share button prints a share and counts it.
        Assert.DoesNotContain("share", p.Output);
        Assert.Null(Pref(p.State(), "stats_socialshares"));
        p.Do("click ScreenshotPreviewPanel.Share");
        Assert.Contains("share 1920x1080", p.Output);
        Assert.Equal("1", Pref(p.State(), "stats_socialshares"));
        p.Do("click ScreenshotPreviewPanel.Back");
        Assert.Equal("pause", p["gui"]);
        Assert.Equal("0", p["timescale"]);
        // Escape resumes the game and three crashes end the run. The preview opened from game over
        // then returns to game over.
        Crash(p.Do("press Escape"), 3).Do("click SceneManagerGame.PreviewScreenshot", "click ScreenshotPreviewPanel.Back");
        Assert.Equal("gameover", p["gui"]);
        Assert.Equal("GAME OVER", p["text GUI/Game Over Layout/Title"]);
    }

    [Fact]
    public void EscapeReturnAndFocusLossActOnlyInPlayPauseAndGameOverWhereEscapeLeavesAndReturnRetries()
    {
        // At 2.8 s the tutorial is open, and focus loss, Escape and Return all leave it unchanged.
        Play p = new Play().Do("wait 1", "click SceneManagerMenu.NewGame", "wait 2.8", "focus off", "press Escape", "press Return");
        Assert.Equal("gameWithTutorialOpened", p["gui"]);
        Assert.InRange(N(p["timescale"]), 0.1f, 0.9f);
        // While the plane waits to respawn, focus loss, Escape and Return are ignored and time
        // keeps running.
        Crash(p.Do("click TutorialPanel.Finish", "wait 2")).Do("focus off", "press Escape", "press Return");
        Assert.Equal("waitingForRespawn", p["gui"]);
        Assert.Equal("1", p["timescale"]);
        // Losing the last two lives reaches game over, where focus loss does not change the
        // screen.
        Crash(p.Do("wait 3.1"), 2).Do("focus off");
        Assert.Equal("gameover", p["gui"]);
        // Return on game over retries with three lives; Escape after the next game over goes to
        // the menu.
        p.Do("press Return", "wait 1.1");
        Assert.Equal("game", p["scene"]);
        Assert.Equal("3", p["lives"]);
        Crash(p, 3).Do("press Escape", "wait 0.6");
        Assert.Equal("menu", p["scene"]);
    }

    [Fact]
    public void SoundSwitchesInThePauseLayoutAreStoredAndApplied()
    {
        // Starts with ambience stored as off, so the game track shows as paused while sound is on.
        Play p = Game("pref_tutorialshown", 1, "pref_ambience", 0).Do("press Escape");
        Assert.Equal("SOUND OFF", p["text GUI/Pause Layout/Sound Off/Label"]);
        Assert.StartsWith("1 game paused", p["audio"]);
        p.Do("click SceneManagerGame.DisableSound");
        Assert.Contains("vibrate", p.Output);
        Assert.Equal("0", Pref(p.State(), "pref_sound"));
        Assert.Equal("SOUND ON", p["text GUI/Pause Layout/Sound On/Label"]);
        Assert.Null(p["text GUI/Pause Layout/Sound Off/Label"]);
        p.Do("press Escape");
        Assert.Equal("game", p["gui"]);
        // After resuming with sound off, the flag reads 0 and the track stays paused.
        Assert.StartsWith("0 game paused", p["audio"]);
        p.Do("press Escape", "click SceneManagerGame.EnableSound");
        // Enabling sound in the pause layout turns both sound and ambience back on.
        Assert.Equal("1 1", Pref(p.State(), "pref_sound") + " " + Pref(p.State(), "pref_ambience"));
        Assert.StartsWith("1 game playing", p["audio"]);
        Assert.Equal("MUSIC OFF", p["text GUI/Pause Layout/Music Off/Label"]);
        p.Do("click SceneManagerGame.DisableMusic");
        Assert.Equal("1 0", Pref(p.State(), "pref_sound") + " " + Pref(p.State(), "pref_ambience"));
        Assert.Equal("SOUND OFF", p["text GUI/Pause Layout/Sound Off/Label"]);
    }
}

/*
 * Checks the menu scene, started from a fresh profile or given prefs: the plane carousel, the
 * level indicator, drag snapping, buying a plane, the settings and sound switches, the stats, the
 * dialogs, and what Return and Escape do. Each "model …(Clone)" entry reads as a status, a place
 * ("Center" or "Cell (n)"), then further values. Tests match those prefixes and compare the stored
 * prefs line. Every test builds its own Play, so none shares state with another.
 */
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// State keys of the carousel's plane models.
    /// </summary>
    const string Falcon = "model plane_02_falcon(Clone)", Hornet = "model plane_03_hornet(Clone)", Thunder = "model plane_04_thunder(Clone)";

    /// <summary>
    /// One second is waited so the menu has finished starting before anything is read.
    /// </summary>
    static Play Menu(params object[] prefs) => new Play(prefs).Do("wait 1");

    /// <summary>
    /// Takes the third space-separated token of the model entry. For a centred model ("status
    /// Center h …") that token is h. For a "Cell (n)" entry it is "(n)", which N cannot parse, so
    /// use this on centred models only.
    /// </summary>
    static float Height(Play p, string model) => N(p[model].Split(' ')[2]);

    [Fact]
    public void StartShowsThePublicPlanesTheReachedLevelAndTheMenuAmbience()
    {
        Play p = Menu();
        Assert.Equal("main", p["gui"]);
        Assert.StartsWith("default Center ", p["model plane_01_redbull(Clone)"]);
        // With a clean profile, the Falcon is available to buy while the Hornet and Thunder stay
        // locked.
        Assert.Equal("unpurchased Cell (1) 0", p[Falcon]);
        Assert.Equal("locked Cell (2) 0", p[Hornet]);
        Assert.Equal("locked Cell (3) 0", p[Thunder]);
        // Enemy models are not part of the carousel.
        Assert.Null(p["model enemy_01_bandit(Clone)"]);
        Assert.Equal("1", p["text Canvas/Main/Select Plane/Level Indicator"]);
        Assert.Equal("GUIMenuLevelIndicatorShow", p["anim Canvas/Main/Select Plane/Level Indicator"]);
        // The audio entry holds the sound flag, the track and its status, followed by the last
        // sound played, which is empty here.
        Assert.Equal("1 menu playing ", p["audio"]);
    }

    [Fact]
    public void APlaneUnlocksAtItsLevelButStaysUnpurchased()
    {
        // The second-level stat lifts the indicator to 2 and unlocks the Hornet, but buying it is
        // still required.
        Play p = Menu("stats_secondlevelreached", 1);
        Assert.Equal("2", p["text Canvas/Main/Select Plane/Level Indicator"]);
        Assert.StartsWith("unpurchased ", p[Hornet]);
        Assert.StartsWith("locked ", p[Thunder]);
    }

    [Fact]
    public void DraggingCentresThePlaneMakesItActiveAndStoresIt()
    {
        // A drag of −600 moves the carousel one plane on, and the choice is stored at once.
        Play p = Menu().Do("drag -600");
        Assert.Equal("plane_02_falcon", p["plane"]);
        Assert.Contains("player_selected_plane_id=plane_02_falcon", p["prefs"]);
        Assert.EndsWith(" planeSelect", p["audio"]);
        Assert.StartsWith("unpurchased Center ", p[Falcon]);
        Assert.Equal("default Cell (0) 0", p["model plane_01_redbull(Clone)"]);
    }

    /// <summary>
    /// −5000 runs past the fourth plane and snaps back to it; −250 is too short to leave the first
    /// plane.
    /// </summary>
    [Theory]
    [InlineData("drag -5000", "plane_04_thunder", Thunder)]   // past the last plane: snaps back to the last
    [InlineData("drag -250", "plane_01_redbull", "model plane_01_redbull(Clone)")] // under half a cell: stays
    public void ADragSnapsToTheNearestPlane(string drag, string plane, string model)
    {
        // The extra second lets the snap finish before the centred plane is read.
        Play p = Menu().Do(drag, "wait 1");
        Assert.Equal(plane, p["plane"]);
        Assert.Contains(" Center ", p[model]);
    }

    [Fact]
    public void TheStoredPlaneIsCentredAtStartWithoutTheSelectSound()
    {
        // The stored Hornet is centred at start even though it is locked, and no select sound
        // plays for it.
        Play p = Menu("player_selected_plane_id", "plane_03_hornet");
        Assert.Equal("plane_03_hornet", p["plane"]);
        Assert.StartsWith("locked Center ", p[Hornet]);
        Assert.DoesNotContain("planeSelect", p["audio"]);
    }

    [Fact]
    public void ConfirmedPurchaseTakesThePriceOffTheCreditsAndStoresThePlane()
    {
        // Starts with 12 credits, drags to the Falcon and opens the confirmation dialog.
        Play p = Menu("playerassets_credits", 12).Do("drag -600", "click SelectPlanePanel.PurchasePlane");
        Assert.Equal("FALCON?", p["text Canvas/Purchase Confirmation/Name"]);
        Assert.Equal("GUIMenuPurchaseConfirmationShow", p["anim Canvas/Purchase Confirmation"]);
        p.Do("click PurchaseConfirmationPanel.PurchaseConfirmed");
        // The credits fall from 12 to 7, so the Falcon costs 5.
        Assert.Equal("7", p["credits"]);
        Assert.Contains("playerassets_credits=7 playerassets_purchasedplanes=plane_01_redbull,plane_02_falcon", p["prefs"]);
        Assert.StartsWith("default Center ", p[Falcon]);
        // The fader must be fully white after the purchase.
        Assert.Equal("FFFFFFFF", p["fader"]);
        Assert.Equal("GUIMenuPurchaseConfirmationHideInstant", p["anim Canvas/Purchase Confirmation"]);
    }

    [Fact]
    public void CancelledPurchaseClosesTheDialogAndKeepsTheCredits()
    {
        // Cancelling plays the animated hide, unlike the instant hide after a confirmed purchase.
        Play p = Menu("playerassets_credits", 12).Do("drag -600", "click SelectPlanePanel.PurchasePlane", "click PurchaseConfirmationPanel.PurchaseCancelled");
        Assert.Equal("GUIMenuPurchaseConfirmationHide", p["anim Canvas/Purchase Confirmation"]);
        Assert.Equal("12", p["credits"]);
        Assert.DoesNotContain("purchasedplanes", p["prefs"]);
        Assert.StartsWith("unpurchased ", p[Falcon]);
    }

    [Fact]
    public void StatsListTheStoredStatsAndEscapeLandsThePlaneOnTheMainPanel()
    {
        // The stored 90061 seconds are 86400 + 3600 + 60 + 1, which shows as 1D 1H 1M 1S.
        Play p = Menu("stats_games", 3, "stats_gameplaytime", 90061, "stats_maxkillsinlastlevel", 5).Do("click SceneManagerMenu.Stats");
        Assert.Equal("stats", p["gui"]);
        string text = p["text Canvas/Stats/Content"];
        Assert.Contains(">3</COLOR></SIZE>  GAME(S) PLAYED", text);
        Assert.Contains(">5</COLOR></SIZE>  SHOT-DOWN(S) IN 6TH LEVEL", text);
        Assert.Contains(">1D 1H 1M 1S</COLOR>", text);
        // Escape in the stats goes back to the main panel instead of sending the app to the
        // background.
        p.Do("press Escape", "wait 0.1");
        Assert.Equal("main", p["gui"]);
        Assert.DoesNotContain("moveTaskToBack", p.Output);
        // The centred plane starts above height 100 and must be below 0 within 1.5 s.
        Assert.True(Height(p, "model plane_01_redbull(Clone)") > 100);
        p.Do("wait 1.5");
        Assert.True(Height(p, "model plane_01_redbull(Clone)") < 0);
    }

    [Fact]
    public void SettingsSwitchesChangeTheirLabelsAndStoredChoiceAndLinksOpenUrls()
    {
        Play p = Menu().Do("click SceneManagerMenu.Settings");
        Assert.Equal("TUTORIAL: ON", p["text Canvas/Settings/Tutorial/Label"]);
        Assert.Equal("EFFECTS: ON", p["text Canvas/Settings/Quality/Label"]);
        // The tutorial and effects switches are flipped once each. Appstore and Website each print
        // an opened URL to Output.
        p.Do("click SettingsPanel.RevokeTutorial", "click SettingsPanel.QualityLevelSwitch", "click SettingsPanel.Appstore", "click SettingsPanel.Website");
        Assert.Equal("TUTORIAL: OFF", p["text Canvas/Settings/Tutorial/Label"]);
        Assert.Equal("EFFECTS: OFF", p["text Canvas/Settings/Quality/Label"]);
        // Turning the tutorial off stores it as already shown (1); turning effects off stores
        // post-processing as 0.
        Assert.Contains("pref_postprocessing=0 pref_sound=1 pref_tutorialshown=1", p["prefs"]);
        Assert.Contains("url market://details?id=", p.Output);
        Assert.Contains("url https://", p.Output);
    }

    [Fact]
    public void SettingsStartFromTheStoredChoiceAndSwitchBackOn()
    {
        // Both switches start from the stored choice, and a click turns each of them back on.
        Play p = Menu("pref_tutorialshown", 1, "pref_postprocessing", 0).Do("click SceneManagerMenu.Settings");
        Assert.Equal("TUTORIAL: OFF", p["text Canvas/Settings/Tutorial/Label"]);
        Assert.Equal("EFFECTS: OFF", p["text Canvas/Settings/Quality/Label"]);
        p.Do("click SettingsPanel.RevokeTutorial", "click SettingsPanel.QualityLevelSwitch");
        Assert.Equal("TUTORIAL: ON", p["text Canvas/Settings/Tutorial/Label"]);
        Assert.Contains("pref_postprocessing=1 pref_sound=1 pref_tutorialshown=0", p["prefs"]);
    }

    [Fact]
    public void SoundSwitchesCycleMusicOffSoundOffAndBothOn()
    {
        // Music is re-enabled 0.2 s after it was disabled, before the fade ends, so the track
        // never pauses.
        Play p = Menu().Do("click SceneManagerMenu.DisableMusic", "wait 0.2", "click SceneManagerMenu.EnableSound", "wait 4");
        Assert.StartsWith("1 menu playing", p["audio"]); // on again before the fade's end: it plays on
        // Left disabled for 4 s, the music fades to a pause, and the sound switch offers sound
        // only.
        p.Do("click SceneManagerMenu.DisableMusic", "wait 4");
        Assert.StartsWith("1 menu paused", p["audio"]);
        Assert.Equal("SOUND ONLY", p["text Canvas/Side Menu/Disable Sound/Label"]);
        // Turning sound off vibrates, clears the sound flag and stores both sound and ambience as
        // 0.
        p.Do("click SceneManagerMenu.DisableSound");
        Assert.Contains("vibrate", p.Output);
        Assert.StartsWith("0 ", p["audio"]);
        Assert.Equal("MUTED", p["text Canvas/Side Menu/Enable Sound/Label"]);
        Assert.Contains("pref_ambience=0 pref_sound=0", p["prefs"]);
        p.Do("click SceneManagerMenu.EnableSound");
        Assert.StartsWith("1 menu playing", p["audio"]);
        Assert.Contains("pref_ambience=1 pref_sound=1", p["prefs"]);
        // With both on again, the enable-sound label has no entry.
        Assert.Null(p["text Canvas/Side Menu/Enable Sound/Label"]);
    }

    [Fact]
    public void AStoredMutedProfileStartsSilent()
    {
        // A stored muted profile starts with the flag at 0 and the menu track paused.
        Play p = Menu("pref_sound", 0, "pref_ambience", 0);
        Assert.Equal("0 menu paused ", p["audio"]);
        Assert.Equal("MUTED", p["text Canvas/Side Menu/Enable Sound/Label"]);
    }

    [Fact]
    public void CreditsDialogShowsAndCloses()
    {
        Play p = Menu().Do("click SceneManagerMenu.CreditManagement");
        Assert.Equal("GUIMenuCreditDialogShow", p["anim Canvas/Credit Dialog"]);
        Assert.NotNull(p["text Canvas/Credit Dialog/Text"]);
        p.Do("click CreditDialogPanel.DialogConfirmed");
        Assert.Equal("GUIMenuCreditDialogHide", p["anim Canvas/Credit Dialog"]);
    }

    [Fact]
    public void SideMenuSlidesInAndAnyStateChangeSlidesItOut()
    {
        // Opening the side menu also shifts the main panel aside; any panel change slides the side
        // menu out again.
        Play p = Menu().Do("click SceneManagerMenu.SideMenuTrigger");
        Assert.Equal("GUIMenuSideMenuShow", p["anim Canvas/Side Menu"]);
        Assert.Equal("GUIMenuPlaceForSideMenuShow", p["anim Canvas/Main"]);
        p.Do("click SceneManagerMenu.Settings");
        Assert.Equal("GUIMenuSideMenuHide", p["anim Canvas/Side Menu"]);
    }

    [Fact]
    public void ReturnFadesOutThenLoadsTheGame()
    {
        // Return on the main panel clears the gui and fades the screen out while the music pauses.
        // The game scene has loaded by 1.2 s.
        Play p = Menu().Do("press Return", "wait 0.5");
        Assert.Equal("empty", p["gui"]);
        Assert.StartsWith("03A9F4", p["fader"]);
        Assert.StartsWith("1 menu paused", p["audio"]);
        p.Do("wait 0.7");
        Assert.Equal("game", p["scene"]);
    }

    [Fact]
    public void ReturnOutsideTheMainPanelDoesNotStartAGame()
    {
        // Return only starts a game from the main panel; from the stats, the scene and panel stay
        // unchanged.
        Play p = Menu().Do("click SceneManagerMenu.Stats", "press Return", "wait 1.2");
        Assert.Equal("menu", p["scene"]);
        Assert.Equal("stats", p["gui"]);
    }

    [Fact]
    public void EscapeOnTheMainPanelSendsTheAppToTheBackground()
    {
        // Escape on the main panel prints a move to the background and leaves the scene and panel
        // unchanged.
        Play p = Menu().Do("press Escape");
        Assert.Contains("moveTaskToBack", p.Output);
        Assert.Equal("menu", p["scene"]);
        Assert.Equal("main", p["gui"]);
    }
}

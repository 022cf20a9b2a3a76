// The game scene's screens: the HUD, GUIGame's layouts (game, pause, go-to-menu dialog, game over, screenshot
// preview, respawn countdown), the tutorial panel and the two faders. The host's `click` stands for the buttons.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class GameScreens
{
    internal static void Build(SceneManagerGame scene, GameManager gm)
    {
        // The root of every screen, 1920 by 1080 with no parent; every panel below hangs from it.
        Transform gui = Ui("GUI", null, 1920, 1080).transform;

        GameObject hudGo = Ui("HUD", gui);
        // The HUD's Animator is added to the HUD object inside its own callback.
        HUD hud = gm.hud = hudGo.Add<HUD>(h => h.animator = hudGo.Add<Animator>());
        GameObject lives = Ui("Lives", hudGo.transform, 300, 100);
        // Three life images and three ghosts, kept as parallel arrays of the same length.
        var items = new Image[3];
        var ghosts = new LifeIndicatorGhost[3];
        for (int i = 0; i < 3; i++) items[i] = Img("Life " + (i + 1), lives.transform);
        items[2].color = new Color(1, 1, 1, 0.3f); // the empty look is read from the last item
        // Ghosts are separate images after the items, each with a white overlay colour.
        for (int i = 0; i < 3; i++) ghosts[i] = Img("Ghost " + (i + 1), lives.transform).gameObject.Add<LifeIndicatorGhost>(g => g.transparentOverlayColor = Color.white);
        hud.lifeIndicator = lives.Add<LifeIndicator>(l => { l.lifeIndicatorItem = items; l.lifeIndicatorGhost = ghosts; });
        hud.kills = Label("Kills", hudGo.transform, "0");
        hud.level = Label("Level", hudGo.transform, "1");
        hud.credits = Label("Credits", hudGo.transform, "0");
        hud.levelProgressIndicator = Img("Level Progress", hudGo.transform).gameObject.Add<LevelProgressIndicator>();

        // GUIGame sits on the root, and its layouts are direct children of it.
        GUIGame guiGame = scene.guiGame = gui.gameObject.Add<GUIGame>();
        guiGame.gameLayout = Ui("Game Layout", gui);
        // Buttons whose return value is dropped are reachable only by name under their layout.
        Button("Pause", guiGame.gameLayout.transform, "II");
        guiGame.pauseLayout = Ui("Pause Layout", gui);
        Transform pause = guiGame.pauseLayout.transform;
        Label("Title", pause, "PAUSED");
        Button("Resume", pause, "RESUME");
        Button("Screenshot", pause, "PHOTO");
        Button("Menu", pause, "MENU");
        // Only these three sound buttons are stored on GUIGame.
        guiGame.enableSoundButton = Button("Sound On", pause, "SOUND ON");
        guiGame.disableSoundButton = Button("Sound Off", pause, "SOUND OFF");
        guiGame.disableMusicButton = Button("Music Off", pause, "MUSIC OFF");
        guiGame.dialogGotoMenuLayout = Ui("Go To Menu Dialog", gui);
        Label("Question", guiGame.dialogGotoMenuLayout.transform, "LEAVE THE GAME?");
        Button("Yes", guiGame.dialogGotoMenuLayout.transform, "YES");
        Button("No", guiGame.dialogGotoMenuLayout.transform, "NO");
        guiGame.gameOverLayout = Ui("Game Over Layout", gui);
        Transform over = guiGame.gameOverLayout.transform;
        Label("Title", over, "GAME OVER");
        // The ministat label starts with empty text.
        guiGame.ministatText = Label("Ministat", over);
        Button("Retry", over, "RETRY");
        Button("Continue", over, "CONTINUE");
        Button("Menu", over, "MENU");
        Button("Screenshot", over, "PHOTO");

        GameObject preview = Ui("Screenshot Preview", gui);
        guiGame.screenshotPreviewPanel = preview.Add<ScreenshotPreviewPanel>(p =>
        {
            p.sceneManagerGame = scene;
            p.buttons = new ScreenshotPreviewPanelButtonReferences { share = Button("Share", preview.transform, "SHARE"), back = Button("Back", preview.transform, "BACK") };
        });
        // A half-size 960 by 540 RawImage under the preview panel, handed to the screenshot
        // manager, which itself sits outside the GUI root.
        RawImage shot = Ui("Preview", preview.transform, 960, 540).Add<RawImage>();
        scene.screenshotManager = Go("Screenshot Manager").Add<ScreenshotManager>(m => { m.sceneManagerGame = scene; m.screenshotPreview = shot; });

        GameObject countdown = Ui("Respawn Countdown", gui);
        countdown.Add<Animator>();
        guiGame.respawnCountdown = countdown.Add<RespawnCountdown>();

        GameObject tutorial = Ui("Tutorial", gui);
        tutorial.Add<TutorialPanel>(t =>
        {
            t.sceneManagerGame = scene;
            t.animator = tutorial.Add<Animator>();
            // Select's index names the pages Page 1 to Page 3; each label's object goes into the
            // array in order.
            t.pages = new[] { "HOLD LEFT OR RIGHT TO TURN", "TAP TWICE FOR A QUICK TURN, BOTH FOR BOOST", "YOUR GUN FIRES BY ITSELF" }
                .Select((text, i) => Label("Page " + (i + 1), tutorial.transform, text).gameObject).ToArray();
            t.buttons = new TutorialPanelButtonReferences { next = Button("Next", tutorial.transform, "NEXT"), finish = Button("Finish", tutorial.transform, "GOT IT") };
        });
        // Deactivated only after all its components and children are set up.
        tutorial.SetActive(false);
        // tutorialManager was created in GameScene.Build, which therefore must run before this
        // method.
        scene.tutorialManager.tutorialGUIPanel = tutorial;

        // The faders are the last children of the root; Fader has already added the Image that
        // GetComponent finds.
        scene.gameFader = Fader("Game Fader", gui).Add<GameFader>(f => f.image = f.GetComponent<Image>());
        scene.screenFader = Fader("Screen Fader", gui).Add<ScreenFader>(f => f.image = f.GetComponent<Image>());
    }

    static GameObject Fader(string name, Transform gui)
    {
        GameObject g = Ui(name, gui, 1920, 1080);
        // Transparent black and disabled at start.
        g.Add<Image>(i => { i.color = new Color(0, 0, 0, 0); i.enabled = false; });
        return g;
    }
}

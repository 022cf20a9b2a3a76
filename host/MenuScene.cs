// The "menu" scene: camera, scene manager, sounds and the menu canvas with its panels, wired as the scene file has them.
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds the menu scene's objects in one pass: camera, sound manager with ambience, and scene
/// manager, then a canvas holding the main panel, stats, settings, side menu, two dialogs and a
/// screen fader, and last the GUIMenu that ties the panels together. The order matters because the
/// init lambdas read objects made earlier: the scene manager exists before the panels that
/// reference it, and GUIMenu comes last because it needs every panel. Stats, settings and both
/// dialogs are deactivated after their components are set, so the scene opens on the main panel.
/// </summary>
static class MenuScene
{
    /// <summary>
    /// Created once by the static initializer and shared by every build of this scene; Default
    /// comes from Build.
    /// </summary>
    static readonly Material Unpurchased = new Material("unpurchased"), Locked = new Material("locked");

    internal static void Build()
    {
        GameObject camera = Go("Main Camera", null, 0, 0, -1000);
        camera.tag = "MainCamera";
        camera.Add<Camera>();
        // Kept so the scene manager can be handed the camera's post-process.
        var imgFx = camera.Add<ImgFxPostprocess>();

        GameObject sound = Go("Sound Manager");
        Audio(sound);
        GameObject ambienceObject = Go("Sound Ambience", sound.transform);
        // Only the ambience source loops; the manager's own source does not.
        Audio(ambienceObject, loop: true);
        var ambience = ambienceObject.Add<SoundAmbience>(a => { a.soundTrack = Clips(new ambienceTrack()); a.fadeOutTimeScaleMultiplier = 2; });
        // SoundManager is given the ambience component made just above, so the ambience must be
        // built first.
        var soundManager = sound.Add<SoundManager>(m =>
        {
            m.soundAmbience = ambience;
            m.playerSounds = Clips(new soundGroupPlayer());
            m.gameSounds = Clips(new soundGroupGame());
            m.systemSounds = Clips(new soundGroupSystem());
        });
        // The scene manager receives its sound manager and post-process now; its screenFader and
        // guiMenu are assigned further down, once those objects exist.
        var sceneManager = Go("Scene Manager").Add<SceneManagerMenu>(s => { s.soundManager = soundManager; s.imgFxPostprocess = imgFx; });

        Transform canvas = Ui("Canvas", null, 1920, 1080).transform;

        // Main panel: the plane carousel, its level indicator, play, side menu and credits buttons.
        GameObject main = Ui("Main", canvas, 1920, 1080);
        // This Animator on the main panel is the one GUIMenu plays its place-for-side-menu show
        // and hide clips on.
        var placeForSideMenu = main.Add<Animator>();
        GameObject select = Ui("Select Plane", main.transform, 1920, 600);
        Transform viewport = Ui("Viewport", select.transform, 1920, 600).transform;
        GameObject content = Ui("Content", viewport, 600, 600);
        // The layout group lines the cells up in a row. The content, every cell and the Center
        // mark are all 600x600, so one cell fits the center exactly.
        content.Add<HorizontalLayoutGroup>();
        GameObject firstCell = Ui("Cell", content.transform, 600, 600);
        GameObject center = Ui("Center", viewport, 600, 600);
        GameObject levelObject = Ui("Level Indicator", select.transform, 200, 100);
        Text levelText = levelObject.Add<Text>();
        levelObject.Add<Animator>();
        var levelIndicator = levelObject.Add<LevelIndicator>(l => l.levelText = levelText);
        // Gives the carousel a material for each of default, unpurchased and locked planes, plus
        // separate scales and positions for idle models (6, z -100) and the active model (10, y
        // -40, z -200).
        select.Add<SelectPlanePanel>(p =>
        {
            p.sceneManagerMenu = sceneManager;
            p.defaultMaterial = Default;
            p.unpurchasedMaterial = Unpurchased;
            p.lockedMaterial = Locked;
            p.levelIndicator = levelIndicator;
            p.title = Label("Title", select.transform);
            p.price = Label("Price", select.transform);
            p.overtext = Label("Overtext", select.transform);
            p.content = (RectTransform)content.transform;
            p.firstCell = firstCell;
            p.center = (RectTransform)center.transform;
            // Of the panel's buttons, only purchase is given a reference here.
            p.buttons = new SelectPlanePanelButtonReferences { purchase = Button("Purchase", select.transform, "BUY") };
            p.snapLerpSpeed = 10;
            p.defaultModelScale = Vector3.one * 6;
            p.defaultModelPosition = new Vector3(0, 0, -100);
            p.activeModelScale = Vector3.one * 10;
            p.activeModelPosition = new Vector3(0, -40, -200);
            p.landingFromUpDistance = 400;
            p.landingspeed = 1.5f;
        });
        GameObject play = Button("Play", main.transform, "PLAY");
        Button("Side Menu Button", main.transform, "MENU");
        Button("Credits", main.transform, "CREDITS");

        GameObject stats = Ui("Stats", canvas, 1920, 1080);
        stats.Add<StatsPanel>(s =>
        {
            s.textContent = Label("Content", stats.transform);
            s.accentColors = new[] { new Color(1, 0.76f, 0.03f, 1), new Color(0.01f, 0.66f, 0.96f, 1) };
        });
        Button("Back", stats.transform, "BACK");
        // Deactivated only after its component is configured, so the panel starts hidden until
        // GUIMenu shows it.
        stats.SetActive(false);

        GameObject settings = Ui("Settings", canvas, 1920, 1080);
        settings.Add<SettingsPanel>(s =>
        {
            s.sceneManagerMenu = sceneManager;
            s.tutorialButton = Button("Tutorial", settings.transform, "TUTORIAL: ");
            s.qualityLevelButton = Button("Quality", settings.transform, "EFFECTS: ");
            s.statusOn = "ON";
            s.statusOff = "OFF";
        });
        Button("App Store", settings.transform, "RATE");
        Button("Website", settings.transform, "WEBSITE");
        Button("Back", settings.transform, "BACK");
        settings.SetActive(false);

        // The side menu slides in over the main panel; the sound button shown is the current setting.
        GameObject side = Ui("Side Menu", canvas, 400, 1080);
        // The Animator is created inside the lambda and stored on the panel it belongs to.
        var sideMenu = side.Add<SideMenuPanel>(s => s.animator = side.Add<Animator>());
        Button("Stats", side.transform, "STATS");
        Button("Settings", side.transform, "SETTINGS");
        // Three sound buttons exist, and GUIMenu.SetSoundButtonsState keeps exactly one of them
        // active at a time.
        GameObject disableMusic = Button("Disable Music", side.transform, "SOUND AND MUSIC");
        GameObject disableSound = Button("Disable Sound", side.transform, "SOUND ONLY");
        GameObject enableSound = Button("Enable Sound", side.transform, "MUTED");

        GameObject credit = Ui("Credit Dialog", canvas, 800, 400);
        var creditDialog = credit.Add<CreditDialogPanel>(c =>
        {
            c.sceneManagerMenu = sceneManager;
            c.animator = credit.Add<Animator>();
            c.dialogText = Label("Text", credit.transform, "EARN CREDITS IN BATTLE AND SPEND THEM ON NEW PLANES");
        });
        Button("OK", credit.transform, "OK");
        // Both dialogs start inactive, like stats and settings.
        credit.SetActive(false);

        GameObject purchase = Ui("Purchase Confirmation", canvas, 800, 400);
        var confirmation = purchase.Add<PurchaseConfirmationPanel>(c =>
        {
            c.sceneManagerMenu = sceneManager;
            c.animator = purchase.Add<Animator>();
            c.purchaseName = Label("Name", purchase.transform);
        });
        Button("Yes", purchase.transform, "BUY");
        Button("No", purchase.transform, "CANCEL");
        purchase.SetActive(false);

        // The fader is made after every other canvas child. In Unity UI, later siblings draw over
        // earlier ones, so its black image can cover all the panels.
        GameObject fade = Ui("Screen Fader", canvas, 1920, 1080);
        Image fadeImage = fade.Add<Image>(i => { i.sprite = Blank; i.color = Color.black; });
        // Assigned here because the fader did not yet exist when the scene manager was created.
        sceneManager.screenFader = fade.Add<ScreenFader>(f => f.image = fadeImage);

        // GUIMenu sits on the canvas itself and is added last, because its references need every
        // panel and button made above.
        sceneManager.guiMenu = canvas.gameObject.Add<GUIMenu>(g =>
        {
            g.panels = new GUIMenuPanelReferences
            {
                main = main, stats = stats, settings = settings, sideMenu = sideMenu,
                creditDialog = creditDialog, selectPlane = select, purchaseConfirmation = confirmation
            };
            g.playButton = play;
            g.placeForSideMenuAnimator = placeForSideMenu;
            g.enableSoundButton = enableSound;
            g.disableSoundButton = disableSound;
            g.disableMusicButton = disableMusic;
        });
    }
}

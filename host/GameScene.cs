// The "game" scene: what its scene file holds (managers, player, camera rig, AI plane slots, the pool and its
// prefabs, the world of tiles), wired as the scripts' public fields say. Placeholder art; tuning chosen so the
// game plays: everything flies at the birthplace height (Flight), ground guns and launchers aim from it,
// pickups float at it. The GUI is in GameScreens.cs.
using System.Collections.Generic;
using UnityEngine;
using static Build;
using Cruise = AIPlaneCruise.state;
using Kind = AIPlane.AIPlaneInstance;

static class GameScene
{
    /// <summary>
    /// Flight is the shared height for planes, pickups, guns and borders; 5 by 5 tiles of 400 span
    /// 2000 units centred on the origin, with centres from -800 to 800 on each axis; LocatorHeight
    /// puts locator triggers at 300, above rocks (160) and the tower (69).
    /// </summary>
    const float Flight = 40, TileSize = 400, LocatorHeight = 300;
    const int Columns = 5, Rows = 5;
    /// <summary>
    /// Reused for the camera background, the fog colour and the first atmosphere entry, so level
    /// one starts with sky and fog matching.
    /// </summary>
    static readonly Color32 Sky = new Color32(120, 190, 230, 255); // the first level's atmosphere
    // Tile kinds by row (south to north) and column (west to east): L land, R land with a rock, S sea,
    // C centre (birthplace), E ground gun, W ground missile launcher. C, E and W keep their rotation.
    static readonly string[] Map = { "LSRLL", "LLLSR", "SWCEL", "RLSLL", "LSLRS" };

    /// <summary>
    /// Collider, mover, mesh and trail all start disabled, so copies parked in the pool sit inert;
    /// the player default speed is 450, the AI one 260.
    /// </summary>
    static readonly GameObject BulletPrefab = Engine.Prefab("Bullet", g =>
    {
        g.tag = "Bullet - unset";
        Sphere(g, 2).enabled = false;
        g.Add<MoveForward>().enabled = false;
        Mesh(Go("Mesh", g.transform)).enabled = false;
        Go("Trail", g.transform).Add<TrailRenderer>(t => { t.time = 0.1f; t.enabled = false; });
        g.Add<Bullet>(b => { b.defaultSpeedPlayer = 450; b.defaultSpeedAI = 260; b.trailTimeImpactMultiplier = 0.3f; });
    });
    /// <summary>
    /// Same pattern as the bullet; the exhaust child, 3 units out on local z, carries both the
    /// trail and a particle system that does not play on awake.
    /// </summary>
    static readonly GameObject MissilePrefab = Engine.Prefab("Missile", g =>
    {
        g.tag = "Missile";
        Sphere(g, 3).enabled = false;
        g.Add<IgnoreCollision>();
        g.Add<MoveForward>(m => m.speed = 120).enabled = false;
        Mesh(Go("Mesh", g.transform)).enabled = false;
        GameObject exhaust = Go("Exhaust", g.transform, 0, 0, 3);
        exhaust.Add<TrailRenderer>(t => { t.time = 0.5f; t.enabled = false; });
        Particles(exhaust);
        g.Add<Missile>(m =>
        {
            m.fuelLifetime = 4; m.safeDestroyLifetime = 6; m.trailTimeImpactMultiplier = 0.3f;
            m.homingRatio = 3; m.delayBeforeHoming = 0.3f; m.closeToTargetDistance = 100; m.visualDistance = 400;
        });
    });
    /// <summary>
    /// The trigger radius of 15 is the pickup reach; the gem's spin and bob start disabled like the
    /// collider.
    /// </summary>
    static readonly GameObject CollectablePrefab = Engine.Prefab("Collectable", g =>
    {
        g.tag = "Item";
        Sphere(g, 15).enabled = false;
        g.Add<ItemPickupEffect>();
        GameObject gem = Go("Gem", g.transform);
        Mesh(gem);
        gem.Add<Rotate>(r => r.speedY = 90).enabled = false;
        gem.Add<Levitate>(l => { l.speed = 3; l.amplitude = 2; }).enabled = false;
        Particles(Go("Sparkle", g.transform));
        g.Add<Collectable>(c => c.pickupFxColor = new Color(0.3f, 0.8f, 1, 0.6f));
    });
    /// <summary>
    /// A wider pickup sphere (18) than the gem's; the canopy gets a half-second model transform and
    /// a disabled spin about z.
    /// </summary>
    static readonly GameObject ParachutePrefab = Engine.Prefab("Parachute", g =>
    {
        g.tag = "Item";
        Sphere(g, 18).enabled = false;
        g.Add<ItemPickupEffect>();
        GameObject canopy = Go("Canopy", g.transform);
        Mesh(canopy);
        canopy.Add<ParachuteModelTransform>(p => p.duration = 0.5f);
        canopy.Add<Rotate>(r => r.speedZ = 30).enabled = false;
        g.Add<Parachute>(p => p.lifetime = 20);
    });
    /// <summary>
    /// Three particle-only prefabs built through Effect, each adding its own script after the
    /// ParticleSystem exists.
    /// </summary>
    static readonly GameObject CrashPrefab = Effect("Crash Particle", g => g.Add<CrashParticle>());
    static readonly GameObject ExplosionPrefab = Effect("Explosion Particle", g => g.Add<ExplosionParticle>());
    static readonly GameObject SmokePrefab = Effect("Smoke", g => g.Add<PlaneSmokeSource>());
    /// <summary>
    /// Debris starts kinematic with drag 0.5 and a disabled trail; spreadForce 40 is handed to its
    /// script.
    /// </summary>
    static readonly GameObject DebrisPrefab = Engine.Prefab("Debris", g =>
    {
        Mesh(g);
        g.Add<Rigidbody>(r => { r.isKinematic = true; r.drag = 0.5f; });
        g.Add<TrailRenderer>(t => { t.time = 0.3f; t.enabled = false; });
        g.Add<Debris>(d => d.spreadForce = 40);
    });
    /// <summary>
    /// Both the fade and the scale have playOnAwake off, so neither starts by itself.
    /// </summary>
    static readonly GameObject RipplePrefab = Engine.Prefab("Water Ripple", g =>
    {
        SpriteR(g);
        g.Add<SpriteTransparency>(s => { s.playOnAwake = false; s.initialAlpha = 1; s.speed = 2; });
        g.Add<Scale>(s => { s.playOnAwake = false; s.speed = 10; s.release = 4; });
        g.Add<WaterRipple>();
    });

    /// <summary>
    /// Particles runs before the callback, so the script the callback adds finds a ParticleSystem
    /// already on the object.
    /// </summary>
    static GameObject Effect(string name, System.Action<GameObject> add) => Engine.Prefab(name, g => { Particles(g); add(g); });
    /// <summary>
    /// main returns a module struct that writes through to its system, so setting playOnAwake on
    /// the local copy changes the particle system itself.
    /// </summary>
    static void Particles(GameObject g) => g.Add<ParticleSystem>(p => { ParticleSystem.MainModule m = p.main; m.playOnAwake = false; });
    /// <summary>
    /// Every follower tracks by transform with ignoreAxisY set; in this file they are created at
    /// heights 40, 200, 290, 300 and -15.
    /// </summary>
    static FollowPlayer FollowsPlayer(GameObject g) =>
        g.Add<FollowPlayer>(f => { f.followMovement = DataTypes.FollowMovement.Transform; f.ignoreAxisY = true; });

    internal static void Build()
    {
        // The game manager comes first because nearly every later callback takes it; references
        // that need both ends are set afterwards, as on the next lines.
        GameManager gm = Go("Game Manager").Add<GameManager>(g => { g.respawnDelay = 3; g.creditsPerCollectable = 1; });
        SceneManagerGame scene = Go("Scene Manager").Add<SceneManagerGame>(s => s.gameManager = gm);
        // Set after the fact: the scene manager did not exist yet when the game manager's callback
        // ran.
        gm.sceneManagerGame = scene;
        scene.tutorialManager = Go("Tutorial Manager").Add<TutorialManager>(t => t.sceneManagerGame = scene);

        GameObject sound = Go("Sound Manager");
        // The manager object gets its own AudioSource with no clip and no loop.
        Audio(sound);
        // The chained assignment stores one SoundManager in the game manager, the scene manager
        // and sm alike.
        SoundManager sm = gm.soundManager = scene.soundManager = sound.Add<SoundManager>(s =>
        {
            s.gameManager = gm;
            s.audioMixer = new UnityEngine.Audio.AudioMixer("Mixer");
            s.worldSubmixExposedName = "worldVolume";
            // Each sound group's empty AudioClip fields are filled with blank clips named after
            // those fields.
            s.playerSounds = Clips(new soundGroupPlayer());
            s.gameSounds = Clips(new soundGroupGame());
            s.systemSounds = Clips(new soundGroupSystem());
        });
        GameObject alert = Go("Alert", sound.transform);
        // A one-shot 0.18-second clip on its own child AudioSource.
        Audio(alert, "indicatorAlert", false, 0.18f);
        sm.soundAlert = alert.Add<SoundAlert>();
        GameObject ambience = Go("Ambience", sound.transform);
        // Looping but with no clip at start; the tracks sit in the ambienceTrack holder's fields.
        Audio(ambience, null, true).volume = 0.8f;
        sm.soundAmbience = ambience.Add<SoundAmbience>(a => { a.fadeOutTimeScaleMultiplier = 1; a.soundTrack = Clips(new ambienceTrack()); });

        // The player: the model is instantiated under this object at the birthplace.
        GameObject playerGo = Go("Player");
        // Player, PlayerPlane, PlayerInput and both cannon components share this one object, each
        // given the game manager in its callback.
        Player player = gm.player = playerGo.Add<Player>(p => p.gameManager = gm);
        PlayerPlane plane = gm.playerPlane = playerGo.Add<PlayerPlane>(p =>
        {
            p.gameManager = gm; p.descentElevation = 60; p.descentSpeed = 1.5f;
            p.aiPlaneCloseMaxDistance = 200; p.aiPlaneDistantMinDistance = 650;
        });
        gm.playerInput = playerGo.Add<PlayerInput>(i => { i.gameManager = gm; i.boostZoomMultiplier = 8; i.slowdownZoomMultiplier = 8; i.inputEnableDelay = 2; });
        // This Cannon belongs to the player alone and is handed to PlayerCannon; the shared
        // gm.cannon is a separate component further down.
        Cannon playerGun = playerGo.Add<Cannon>(c => c.gameManager = gm);
        player.playerCannon = playerGo.Add<PlayerCannon>(c =>
        {
            // Player autofire uses angle 20 and distance 300, wider and longer than the AI planes'
            // 12 and 250.
            c.gameManager = gm; c.cannon = playerGun; c.autoFireMaxAngle = 20; c.autoFireMaxDistance = 300; c.autoFireCannonSpread = 2;
        });
        sm.playerPlaneEngineSound = EngineSound(playerGo);
        // The birthplace sits at the origin at flight height, with the player object given as the
        // transform to reparent into.
        GameObject birthplace = Go("Birthplace", null, 0, Flight, 0);
        birthplace.Add<Birthplace>(b => b.reparentInto = playerGo.transform);
        plane.modelBirthplace = birthplace.transform;

        // Locators follow the plane at flight level: the player's triggers the world borders, the camera's
        // (high above everything else) the tiles' locators.
        player.playerLocator = Locator("Player Locator", "PlayerLocator", Flight).Add<PlayerLocator>();
        // A radius-1 trigger; Locator already added a kinematic rigidbody, which Unity needs on
        // one side for trigger events with the border boxes, which have none.
        Sphere(player.playerLocator.gameObject, 1);
        // A 900 by 900 trigger at height 300, where the tiles' 400 by 400 locators sit; boxes
        // overlap while centres are under 650 apart on both x and z, so a player at the origin
        // reaches the nine tiles centred at 0 and ±400 but not those at ±800.
        Box(Locator("Camera Locator", "CameraLocator", LocatorHeight), new Vector3(900, 20, 900), true);

        // The rig sits 290 up and 150 back, pitched 60 degrees down: the view drops 250 to flight
        // level over 250 / tan 60 ≈ 144 forward, so it centres about 6 units short of the
        // birthplace.
        GameObject rig = Go("Camera Rig", null, 0, Flight + 250, -150);
        rig.transform.rotation = Quaternion.Euler(60, 0, 0);
        FollowsPlayer(rig);
        gm.cameraEffector = rig.Add<CameraEffector>(e =>
        {
            e.shakeEnabled = true; e.shakeIntensity = 1; e.shakeFrequency = 0.05f; e.shakeDecay = 0.1f; e.shakeRotationMultiplier = 0.02f;
        });
        GameObject cameraGo = Go("Main Camera", rig.transform);
        cameraGo.tag = "MainCamera";
        // The background uses Sky, the same colour as the fog set further down.
        Camera camera = scene.mainCamera = cameraGo.Add<Camera>(c => { c.fieldOfView = 55; c.farClipPlane = 1200; c.backgroundColor = Sky; });
        cameraGo.Add<CameraBaseFOV>(c => c.cam = camera);
        cameraGo.Add<CameraFrustum>(c => { c.gameManager = gm; c.FOVAdjustSmoothingSpeed = 5; });

        // The indicator system sits at flight height and follows the player.
        GameObject indicators = Go("Direction Indicators", null, 0, Flight, 0);
        FollowsPlayer(indicators);
        DirectionIndicatorSystem dis = gm.dirIndicatorSys = indicators.Add<DirectionIndicatorSystem>(d =>
        {
            d.sceneManagerGame = scene; d.playerLocator = player.playerLocator; d.hideIfOpponentCloserThan = 250; d.maxRangeFinderScale = 5;
        });
        // Four arrows; each gets an Animator on its own object and a rangefinder sprite child at
        // local z -30.
        dis.dirIndicator = new DirectionIndicator[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject arrow = Go("Indicator " + (i + 1), indicators.transform);
            // The callback adds the Animator to the same arrow object while the DirectionIndicator
            // is being set up.
            dis.dirIndicator[i] = arrow.Add<DirectionIndicator>(d => { d.arrowAnimator = arrow.Add<Animator>(); d.rangefinderRenderer = SpriteR(Go("Rangefinder", arrow.transform, 0, 0, -30)); });
        }
        // rotationProgress gets an empty curve with no keys.
        dis.directionAlert = Go("Direction Alert", indicators.transform).Add<DirectionAlert>(a => a.rotationProgress = new AnimationCurve());

        // The pool is parked 1000 below the origin, far from the flight band; counts per prefab
        // run from 4 explosions and parachutes to 60 bullets.
        gm.gameObjectPool = Go("Object Pool", null, 0, -1000, 0).Add<GameObjectPool>(p =>
        {
            p.gameManager = gm;
            p.bulletPrefab = BulletPrefab; p.bulletCount = 60;
            p.collectablePrefab = CollectablePrefab; p.collectableCount = 24;
            p.crashParticlePrefab = CrashPrefab; p.crashParticleCount = 20;
            p.debrisPrefab = DebrisPrefab; p.debrisCount = 30;
            p.explosionParticlePrefab = ExplosionPrefab; p.explosionParticleCount = 4;
            p.missilePrefab = MissilePrefab; p.missileCount = 8;
            p.parachutePrefab = ParachutePrefab; p.parachuteCount = 4;
            p.planeSmokeSourcePrefab = SmokePrefab; p.planeSmokeSourceCount = 40;
            p.waterRipplePrefab = RipplePrefab; p.waterRippleCount = 6;
        });
        // One shared Cannon and MissileLauncher; this must come before the AI slots, since each
        // slot's launcher callback reads gm.missileLauncher as soon as it runs.
        GameObject weapons = Go("Shared Weapons");
        gm.cannon = weapons.Add<Cannon>(c => c.gameManager = gm);
        gm.missileLauncher = weapons.Add<MissileLauncher>(m => m.gameManager = gm);
        gm.gameIndependents = Go("Game Independents").Add<GameIndependents>(g => g.gameManager = gm);

        // Levels 1-5 end with their boss; the sixth has none, so its enemies respawn for ever.
        gm.levelDefinitions = Go("Level Definitions").Add<LevelDefinitions>(l => l.levels = new[]
        {
            Level(Planes.Baron, 2, Planes.Bandit), Level(Planes.Baron, 2, Planes.Bandit, Planes.Raider),
            Level(Planes.Baron, 2, Planes.Raider), Level(Planes.Baron, 2, Planes.Bandit, Planes.Raider),
            Level(Planes.Baron, 2, Planes.Bandit, Planes.Raider), Level(null, 3, Planes.Bandit, Planes.Raider),
        });
        // AI planes are parked 2000 below the origin; the manager gets the level definitions
        // created just above.
        GameObject aiGo = Go("AI Planes", null, 0, -2000, 0);
        AIPlaneManager aim = gm.aiPlaneManager = aiGo.Add<AIPlaneManager>(a => { a.gameManager = gm; a.levelDefinitions = gm.levelDefinitions; a.spawnAheadCameraAngle = 75; });
        // Six slots: three enemies at speed 0.9 with shifts 0, 0.5 and 1, a boss at 0.85, and two
        // roamers at 0.8 with shifts 1 and 3.
        aim.aiPlanes = new List<AIPlane>
        {
            Slot(aiGo, "Enemy 1", Kind.enemyAIPlane, gm, 0.9f, 0), Slot(aiGo, "Enemy 2", Kind.enemyAIPlane, gm, 0.9f, 0.5f),
            Slot(aiGo, "Enemy 3", Kind.enemyAIPlane, gm, 0.9f, 1), Slot(aiGo, "Boss", Kind.bossAIPlane, gm, 0.85f, 0),
            Slot(aiGo, "Roamer 1", Kind.AIPlane, gm, 0.8f, 1), Slot(aiGo, "Roamer 2", Kind.AIPlane, gm, 0.8f, 3),
        };

        GameObject sun = Go("Directional Light");
        sun.transform.rotation = Quaternion.Euler(50, -30, 0);
        gm.lightManager = sun.Add<LightManager>();
        // The rain emitter sits 200 up, follows the player and starts inactive; AtmoChange
        // receives it as its rain system.
        GameObject rain = Go("Rain", null, 0, 200, 0);
        Particles(rain);
        FollowsPlayer(rain);
        rain.SetActive(false);
        gm.atmoChange = Go("Atmosphere").Add<AtmoChange>(a =>
        {
            a.gameManager = gm; a.transitionSpeed = 0.5f; a.duelColor = new Color32(140, 40, 50, 255); a.rainSystem = rain;
            // One atmosphere per level, matching the six level definitions; rain is on for the
            // third and the fifth.
            a.levelAtmo = new[] { Atmo(Sky, false), Atmo(110, 170, 220, false), Atmo(90, 130, 170, true),
                Atmo(230, 170, 110, false), Atmo(70, 90, 120, true), Atmo(40, 40, 70, false) };
        });

        RenderSettings.fogColor = Sky;
        // The sea is one 4000-unit trigger tagged Water that follows the player; its top is at
        // -10, under the ground boxes' top at 0, where boat and buoy sit.
        GameObject water = Go("Water", null, 0, -15, 0);
        water.tag = "Water";
        Box(water, new Vector3(4000, 10, 4000), true);
        FollowsPlayer(water);
        // World first, then the GUI; GameScreens reads scene.tutorialManager, which was set near
        // the top of this method.
        World(gm);
        GameScreens.Build(scene, gm);
    }

    /// <summary>
    /// Shared by both locators: tagged, following the player at the given height, with a kinematic
    /// rigidbody.
    /// </summary>
    static GameObject Locator(string name, string tag, float y)
    {
        GameObject g = Go(name, null, 0, y, 0);
        g.tag = tag;
        FollowsPlayer(g);
        Kinematic(g);
        return g;
    }

    /// <summary>
    /// A child with a looping, clipless AudioSource and a PlaneEngineSound whose clip fields are
    /// filled with named blanks.
    /// </summary>
    static PlaneEngineSound EngineSound(GameObject parent)
    {
        GameObject g = Go("Engine Sound", parent.transform);
        Audio(g, null, true);
        return g.Add<PlaneEngineSound>(e => e.engineSound = Clips(new PlaneEngineSoundClip()));
    }

    /// <summary>
    /// Every level's ordinary planes come from Planes.Drifter; two enemies fly at once in levels
    /// one to five, three in the sixth.
    /// </summary>
    static LevelDefinition Level(GameObject boss, int enemies, params GameObject[] enemyPrefabs) => new LevelDefinition
    {
        bossAIPlanePrefab = boss, enemyAIPlanePrefabs = enemyPrefabs, aiPlanePrefabs = new[] { Planes.Drifter }, enemiesSimultaneously = enemies,
    };

    /// <summary>
    /// Byte channels become an opaque colour.
    /// </summary>
    static LevelAtmo Atmo(byte r, byte g, byte b, bool rain) => Atmo(new Color32(r, g, b, 255), rain);
    static LevelAtmo Atmo(Color32 color, bool rain) => new LevelAtmo { levelAtmoColor = color, rain = rain };

    /// <summary>An AI plane slot: the label first, then the children that follow its model, and its weapons.</summary>
    static AIPlane Slot(GameObject manager, string name, Kind kind, GameManager gm, float speed, float shift)
    {
        // Label, Locator, Status, Cycle Sensor and Collision Prediction each carry a Follow with
        // no settings.
        GameObject g = Go(name, manager.transform);
        GameObject label = Go("Label", g.transform);
        label.Add<Follow>();
        SpriteR(Go("Sprite", label.transform, 0, 25, 0));
        GameObject locator = Go("Locator", g.transform);
        locator.Add<Follow>();
        GameObject status = Go("Status", g.transform);
        status.Add<Follow>();
        GameObject indicator = Go("Indicator", status.transform, 0, 20, 0);
        GameObject bar = Go("Hitpoint Bar", indicator.transform);
        SpriteR(bar);
        // The bar is stretched to 20 by 2 and sits 20 above the status object.
        bar.transform.localScale = new Vector3(20, 2, 1);
        indicator.Add<AIPlaneStatusIndicator>(s => s.hitpointBar = bar.transform);
        // A kinematic radius-2 trigger tagged CollisionPredict.
        GameObject cycle = Go("Cycle Sensor", g.transform);
        cycle.tag = "CollisionPredict";
        cycle.Add<Follow>();
        Kinematic(cycle);
        Sphere(cycle, 2);
        cycle.Add<AIPlaneCycle>();
        // The plane flies along its -z: an obstacle ahead on its +x side turns it right, on its -x side left.
        GameObject predict = Go("Collision Prediction", g.transform);
        predict.Add<Follow>();
        predict.Add<AIPredictCollision>();
        foreach ((float x, Cruise turn) in new[] { (30f, Cruise.TurningRight), (-30f, Cruise.TurningLeft) })
        {
            // Sections sit 70 out and 30 to each side with radius 25, so their centres are 60
            // apart and a 10-unit gap runs between them on the centre line; they are named after
            // the enum value, such as Section TurningRight.
            GameObject section = Go("Section " + turn, predict.transform, x, 0, -70);
            section.tag = "CollisionPredict";
            Sphere(section, 25);
            section.Add<AIPredictCollisionSection>(s => s.makeTurn = turn);
        }
        // The engine sound and cannon are made first so the AIPlane callback can hand them on.
        PlaneEngineSound engine = EngineSound(g);
        Cannon cannon = g.Add<Cannon>(c => c.gameManager = gm);
        // AIPlane comes last; its callback adds cruise, cannon and launcher components to the same
        // object and reads gm.soundManager and gm.missileLauncher, both already set in Build.
        return g.Add<AIPlane>(a =>
        {
            a.aiPlaneInstance = kind; a.gameManager = gm; a.soundManager = gm.soundManager; a.aiPlaneEngineSound = engine; a.locator = locator.transform;
            a.aiPlaneSpeedMultiplier = speed; a.recreateTimeout = 2; a.recreateTimeoutInstanceShift = shift;
            a.aiPlaneCruise = g.Add<AIPlaneCruise>(c =>
            {
                c.gameManager = gm; c.cruiseTurnDuration = 1.5f; c.cruiseForwardDuration = 2; c.cruiseBoostDuration = 1; c.cruiseStateDurationVariability = 0.5f;
                c.seekTurnDuration = 0.5f; c.seekForwardDuration = 1; c.seekMinDistance = 150;
            });
            a.aiPlaneCannon = g.Add<AIPlaneCannon>(c =>
            {
                // AI autofire needs angle 12, distance 20 to 250 and an initial delay of 2.
                c.gameManager = gm; c.cannon = cannon; c.autoFireMaxAngle = 12; c.autoFireMinDistance = 20; c.autoFireMaxDistance = 250; c.autoFireInitialDelay = 2;
            });
            // Every AI launcher refers to the one shared MissileLauncher.
            a.aiPlaneMissileLauncher = g.Add<AIPlaneMissileLauncher>(m => { m.missileLauncher = gm.missileLauncher; m.autoFireMaxAngle = 45; m.autoFireMaxDistance = 400; });
        });
    }

    /// <summary>Columns x rows tiles exactly on the grid around the birthplace, and the four borders 1.5 tiles out.</summary>
    static void World(GameManager gm)
    {
        GameObject world = Go("World");
        WorldTileManager wtm = gm.worldTileManager = world.Add<WorldTileManager>(w =>
        {
            w.gameManager = gm; w.tileSize = TileSize; w.columns = Columns; w.rows = Rows;
        });
        // Columns / 2 is integer 2, so indices map to -2 to 2 tiles, -800 to 800; Map[r] is row r
        // from the south, e.g. Map[2][2] is 'C' at x 0, z 0, under the birthplace.
        for (int r = 0; r < Rows; r++)
            for (int c = 0; c < Columns; c++)
                Tile(world.transform, gm, Map[r][c], (c - Columns / 2) * TileSize, (r - Rows / 2) * TileSize);
        // edge 600 is the outer side of the 3 by 3 block around the origin (centres ±400,
        // half-width 200); the borders are 200 tall, 10 thin and 20000 long.
        const float edge = 1.5f * TileSize, thin = 10, across = 20000;
        wtm.borders = new[]
        {
            Border(wtm, DataTypes.Direction.Top, 0, edge, new Vector3(across, 200, thin)),
            Border(wtm, DataTypes.Direction.Bottom, 0, -edge, new Vector3(across, 200, thin)),
            Border(wtm, DataTypes.Direction.Left, -edge, 0, new Vector3(thin, 200, across)),
            Border(wtm, DataTypes.Direction.Right, edge, 0, new Vector3(thin, 200, across)),
        };
    }

    /// <summary>
    /// Each border is a child of the World object at flight level, a trigger tagged WorldBorder,
    /// and its WorldCycle is told its side.
    /// </summary>
    static GameObject Border(WorldTileManager wtm, DataTypes.Direction side, float x, float z, Vector3 size)
    {
        GameObject g = Go("Border " + side, wtm.transform, x, Flight, z);
        g.tag = "WorldBorder";
        Box(g, size, true);
        g.Add<WorldCycle>(w => { w.worldTileManager = wtm; w.thisBorderPosition = side; });
        return g;
    }

    static void Tile(Transform world, GameManager gm, char kind, float x, float z)
    {
        GameObject tile = Go("Tile " + x + " " + z, world, x, 0, z);
        // C, E and W tiles keep a fixed rotation; every tile gets an empty array of allowed
        // angles.
        tile.Add<WorldTile>(w => { w.fixedRotation = kind is 'C' or 'E' or 'W'; w.specifiedRotationAngles = new float[0]; });
        Transform model = Go("Model", tile.transform).transform;
        Mesh(model.gameObject);
        // The tile locator sits at 300 so it meets the camera locator.
        GameObject locator = Go("Locator", tile.transform, 0, LocatorHeight, 0);
        Box(locator, new Vector3(TileSize, 20, TileSize), true);
        locator.Add<WorldTileLocator>();
        // Sea tiles get no ground box; land's box spans -10 to 0.
        if (kind != 'S')
        {
            GameObject ground = Go("Ground", tile.transform, 0, -5, 0);
            ground.tag = "Ground";
            Box(ground, new Vector3(TileSize, 10, TileSize));
        }
        Transform t = tile.transform;
        switch (kind)
        {
            case 'C':
                // The centre tile fills all four quadrants: gem placeholder, tower, rock, and the
                // beacon row at (150, 150).
                Placeholder(t, gm, -150, -150);
                Structure(t, gm, -150, 150);
                Rock(t, 150, -150);
                var beacons = new LightBeacon[3];
                for (int i = 0; i < 3; i++)
                {
                    GameObject light = Go("Beacon " + (i + 1), model, 150 + 20 * i, 2, 150);
                    SpriteR(light);
                    // Add runs the callback at once, so each beacon reads the current i; only the
                    // first is primary.
                    beacons[i] = light.Add<LightBeacon>(b => { b.frequency = 0.4f; b.sequence = new LightBeaconSequence { primary = i == 0, delayedTurnOn = 0.1f }; });
                }
                // Links the beacons in a ring: (2 + 1) % 3 sends the third back to the first.
                for (int i = 0; i < 3; i++) beacons[i].sequence.nextInSequence = beacons[(i + 1) % 3];
                break;
            case 'E':
                Gun(t, gm, 100, 100, false);
                break;
            case 'W':
                // Tower on the ground and launcher at flight level, both at (-100, -100).
                Mesh(Go("Launcher Tower", t, -100, 0, -100));
                Mesh(Go("Missile Launcher", t, -100, Flight, -100)).gameObject.Add<AIMissileLauncherOperator>(m =>
                {
                    m.gameManager = gm; m.playSound = true; m.autoFireFrequency = 6; m.autoFireMinDistance = 300; m.autoFireDelayed = 0.1f;
                });
                break;
            case 'R':
                // R is L plus a rock in the one quadrant L leaves empty.
                Rock(t, 120, 120);
                goto case 'L';
            case 'L':
                // L: placeholder at (-120, -120), windmill at (-120, 120), lifted gun at (120,
                // -120).
                Placeholder(t, gm, -120, -120);
                GameObject mill = Go("Windmill", model, -120, 0, 120);
                Mesh(mill);
                mill.Add<WorldFixedObject>();
                Mesh(Go("Blades", mill.transform, 0, 30, -3)).gameObject.Add<Rotate>(r => r.speedZ = 45);
                // EnableBy goes on the gun's mount, set for levels 2 to 6 with probability 2.
                Gun(t, gm, 120, -120, true).Add<EnableBy>(e =>
                {
                    e.condition = DataTypes.EnableByCondition.Level; e.minValue = 2; e.maxValue = 6; e.useProbability = true; e.probability = 2;
                });
                break;
            case 'S':
                // The boat sits at water level inside the model; the buoy below is parented to the
                // tile itself.
                GameObject boat = Go("Boat", model, 80, -10, 80);
                Mesh(boat);
                boat.Add<MoveAndMoveBack>(m => { m.speed = new Vector3(0, 0, -15); m.movingTime = 8; m.waitBeforeTurn = 2; m.localPosition = true; });
                GameObject buoy = Go("Buoy", t, -80, -10, -80);
                Mesh(buoy);
                buoy.Add<Levitate>(l => { l.speed = 2; l.amplitude = 1; });
                // The buoy's EnableBy is inverted, with probability 2.
                buoy.Add<EnableBy>(e => { e.condition = DataTypes.EnableByCondition.AlwaysEnable; e.useProbability = true; e.probability = 2; e.inverted = true; });
                GameObject lamp = Go("Lamp", buoy.transform, 0, 6, 0);
                SpriteR(lamp);
                lamp.Add<Billboard>();
                // The lamp's sequence is fresh, with no next beacon.
                lamp.Add<LightBeacon>(b => { b.frequency = 0.7f; b.sequence = new LightBeaconSequence(); });
                GameObject sign = Go("Sign", model, 0, 5, -100);
                Mesh(sign);
                sign.Add<Flip>(f => { f.axis = DataTypes.Axis.Y; f.frequency = 2; });
                GameObject cloud = Go("Cloud", model, 0, 150, 0);
                SpriteR(cloud);
                cloud.Add<Move>(m => m.speed = new Vector3(-4, 0, 0));
                break;
        }
    }

    static void Placeholder(Transform tile, GameManager gm, float x, float z) =>
        Go("Gem Placeholder", tile, x, Flight, z).Add<CollectablePlaceholder>(p => p.gameManager = gm);

    static void Rock(Transform tile, float x, float z)
    {
        GameObject rock = Go("Rock", tile, x, 0, z);
        rock.tag = "CollisionObject";
        Mesh(rock);
        // The 160-tall box is centred at 80, so it rests on the ground and reaches well above
        // flight level; it is solid, not a trigger.
        Box(rock, new Vector3(30, 160, 30)).center = new Vector3(0, 80, 0);
    }

    /// <summary>A tower of three blocks up to above flight level; its trigger stays clear of the ground.</summary>
    static void Structure(Transform tile, GameManager gm, float x, float z)
    {
        GameObject tower = Go("Tower", tile, x, 0, z);
        Kinematic(tower);
        // The trigger spans 1 to 69: just above the ground's top at 0 and past flight level.
        Box(tower, new Vector3(16, 68, 16), true).center = new Vector3(0, 35, 0);
        var parts = new ReactiveWorldObjPart[3];
        for (int i = 0; i < 3; i++)
        {
            // Blocks centred at 12, 35 and 58, each 21 tall: 1.5 to 22.5, 24.5 to 45.5 and 47.5 to
            // 68.5, all inside the trigger.
            GameObject block = Go("Block " + (i + 1), tower.transform, 0, 12 + 23 * i, 0);
            Mesh(block);
            // Block colliders start disabled; each block is kinematic with drag 0.5.
            Box(block, new Vector3(16, 21, 16)).enabled = false;
            Kinematic(block).drag = 0.5f;
            parts[i] = block.Add<ReactiveWorldObjPart>(p => { p.gameManager = gm; p.deactivateCollider = true; p.onlyIfTouchedGround = true; });
        }
        // The wrapper gets the three parts collected above.
        tower.Add<ReactiveWorldObjWrapper>(w => { w.gameManager = gm; w.reactiveWorldObjParts = parts; w.deactivateCollider = true; });
    }

    /// <summary>A ground gun whose barrel turns to the player at flight level. A lifted one starts below ground
    /// in its underground zone (where it may not fire), rises, waits and sinks again.</summary>
    static GameObject Gun(Transform tile, GameManager gm, float x, float z, bool lifted)
    {
        // An unlifted mount at 1 puts the turret at 1 + 39 = 40, flight level; a lifted one at -59
        // puts it at -20. The 60 between the two mount heights equals speed 40 times movingTime
        // 1.5.
        GameObject mount = Go("Ground Gun", tile, x, lifted ? -59 : 1, z);
        Kinematic(mount);
        Sphere(mount, 3);
        GameObject turret = Go("Turret", mount.transform, 0, Flight - 1, 0);
        Mesh(turret);
        turret.Add<TurnToPlayer>(t => { t.gameManager = gm; t.turnSpeed = 8; });
        GameObject barrel = Go("Barrel", turret.transform);
        // Turned 180 degrees about y, so the barrel faces the turret's local -z.
        barrel.transform.localRotation = Quaternion.Euler(0, 180, 0);
        AICannonOperator gun = barrel.Add<AICannonOperator>(o =>
        {
            o.gameManager = gm; o.playSound = true; o.autofireMode = DataTypes.AICannonAutofireMode.PlayerDistanceAndAngle;
            o.autoFireFrequency = 0.4f; o.autoFireMinDistance = 220; o.autoFireDelayed = 0.05f;
        });
        // The no-fire switch on the mount gets the barrel's operator.
        mount.Add<AICannonNoFireZoneSwitch>(s => s.aiCannonOperator = gun);
        if (lifted)
        {
            mount.Add<MoveAndMoveBack>(m => { m.speed = new Vector3(0, -40, 0); m.movingTime = 1.5f; m.waitBeforeTurn = 5; m.localPosition = true; });
            // The zone is a child of the tile, not the mount, so it stays at -59 (spanning -69 to
            // -49) while the mount moves; the mount's sphere starts inside it.
            GameObject zone = Go("Underground Zone", tile, x, -59, z);
            zone.tag = "UndergroundZone";
            Box(zone, new Vector3(20, 20, 20), true);
        }
        return mount;
    }
}

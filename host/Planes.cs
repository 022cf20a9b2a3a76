// The plane models (prefabs, assets that outlive scenes) and their definitions: blank placeholder art,
// tuning chosen so that the game plays.
using UnityEngine;
using Attack = PlaneSpecifics.OpponentAttackMode;

/// <summary>
/// Builds each plane prefab once, as a static field, and lists them in Definitions, which the init
/// scene hands to PlaneDefinitions. Every prefab comes from Model, which adds flight, combat and
/// behaviour components, a trigger collider, three parts, a rotor and two wing-tip trails. The
/// planes differ only in the values passed to Model.
/// </summary>
static class Planes
{
    // AI planes turn slower than the player's, so the player can get behind them.
    internal static readonly GameObject Redwing = Model("plane_01_redbull", 80, 2, 5, Attack.none);
    internal static readonly GameObject Falcon = Model("plane_02_falcon", 90, 2.1f, 5, Attack.none);
    internal static readonly GameObject Hornet = Model("plane_03_hornet", 95, 2.2f, 6, Attack.none, doubleCannon: true);
    internal static readonly GameObject Thunder = Model("plane_04_thunder", 110, 2.3f, 7, Attack.none, doubleCannon: true);
    internal static readonly GameObject Bandit = Model("enemy_01_bandit", 70, 1.2f, 2, Attack.cannon);
    internal static readonly GameObject Raider = Model("enemy_02_raider", 70, 1.2f, 2, Attack.missile);
    internal static readonly GameObject Baron = Model("boss_01_baron", 75, 1, 4, Attack.cannon, parachutes: 2);
    internal static readonly GameObject Drifter = Model("roamer_01_drifter", 60, 1, 1, Attack.none);

    /// <summary>
    /// Static initializers run in textual order, so the models above exist before this array reads
    /// them; placing it above them would store null models. The first four are player planes with
    /// rising price and unlock level (Thunder costs 50 and unlocks at level 4); the AI planes are
    /// kept out of the select panel.
    /// </summary>
    internal static readonly PlaneDefinition[] Definitions =
    {
        Definition(Redwing, "Redwing", 0, 1),
        Definition(Falcon, "Falcon", 5, 1),
        Definition(Hornet, "Hornet", 20, 2),
        Definition(Thunder, "Thunder", 50, 4),
        Definition(Bandit, "Bandit", 0, 1, false),
        Definition(Raider, "Raider", 0, 1, false),
        Definition(Baron, "Baron", 0, 1, false),
        Definition(Drifter, "Drifter", 0, 1, false),
    };

    static PlaneDefinition Definition(GameObject model, string name, int price, int unlockOnLevel, bool inPanel = true) => new PlaneDefinition
    {
        model = model, readableName = name, purchasePrice = price, unlockPurchaseOnLevel = unlockOnLevel, publicInPlaneSelectPanel = inPanel
    };

    /// <summary>The model flies along its -z: the rotor sits at the front, the trails at the wing tips.</summary>
    static GameObject Model(string id, float speed, float turn, int hitpoints, Attack attack, int parachutes = 0, bool doubleCannon = false) => Engine.Prefab(id, root =>
    {
        // The tilt values are the same for every plane; only forward speed and turn speed vary.
        root.Add<FlightModel>(f => { f.forwardSpeed = speed; f.turnSpeed = turn; f.tiltSpeed = 150; f.tiltReturnSpeed = 100; f.tiltMax = 40; });
        root.Add<PlaneSpecifics>(s =>
        {
            // Planes with Attack.none get the propeller sound and do not seek the player; all
            // others get the jet sound and cruise toward the player. Every player plane is
            // Attack.none, and so is Drifter.
            s.engineSound = attack == Attack.none ? PlaneEngineSound.planeEngineSoundId.propeller : PlaneEngineSound.planeEngineSoundId.jet;
            s.cannonForwardPlacement = 20; // bullets start clear of the plane's own collider
            s.cruiseSeekingPlayerPlane = attack != Attack.none;
            s.opponentAttackMode = attack;
            s.opponentBulletFrequency = 0.5f;
            s.opponentMissileFrequency = 5;
            s.hitpoints = hitpoints;
            s.parachuteDrop = parachutes;
            s.directionViewportShiftRatio = 60;
            s.playerBulletFrequency = 0.15f;
            s.doubleCannon = doubleCannon;
            s.doubleCannonSpacing = 6;
        });
        root.Add<PlaneBehavioralModel>();
        root.Add<ResetTrail>();
        // The trigger capsule (radius 12, height 24) is the plane's own collider.
        root.Add<CapsuleCollider>(c => { c.isTrigger = true; c.radius = 12; c.height = 24; });
        Build.Kinematic(root);
        // Each part gets its own detachWhenPlaneLostHitpoints value: body 0, left wing 4, right
        // wing 7; only the body is a smoke source.
        Part("Body", root, 0, 0, true);
        Part("Wing Left", root, -10, 4, false);
        Part("Wing Right", root, 10, 7, false);
        // The rotor sits at z -12, which is the front, because the model flies along -z.
        GameObject rotor = Build.Go("Rotor", root.transform, 0, 0, -12);
        Build.Mesh(rotor);
        rotor.Add<Rotate>(r => { r.speedZ = 900; r.rotoFake = Build.SpriteR(Build.Go("Roto Fake", rotor.transform)); });
        // The trails at x ±12 sit just outside the wings at ±10.
        Build.Go("Trail Left", root.transform, -12).Add<TrailRenderer>(t => t.time = 0.5f);
        Build.Go("Trail Right", root.transform, 12).Add<TrailRenderer>(t => t.time = 0.5f);
    });

    static void Part(string name, GameObject root, float x, int detachWhenPlaneLostHitpoints, bool sourceOfSmoke)
    {
        GameObject part = Build.Go(name, root.transform, x);
        Build.Mesh(part);
        // The part's box collider starts disabled, and the body returned by Kinematic gets drag
        // 0.5.
        Build.Box(part, new Vector3(8, 4, 8)).enabled = false;
        Build.Kinematic(part).drag = 0.5f;
        part.Add<PlanePartBehavioralModel>(p => { p.detachWhenPlaneLostHitpoints = detachWhenPlaneLostHitpoints; p.sourceOfSmoke = sourceOfSmoke; });
    }
}

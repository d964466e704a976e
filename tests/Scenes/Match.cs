/*
 * Builds the battlefield half of the Game scene in code and returns a MatchScene with every object
 * that tests drive or read. Build resets two game statics, then passes a single callback to
 * EngineHost.Build. That callback registers the effect, label and weapon prefabs under their
 * Resources paths, makes the three ship prefabs, and lays out the cameras, grids, bases, flags,
 * spawn points, HUD, tactics screen and result screen. Small helpers create each object: Go for a
 * positioned, tagged and optionally inactive GameObject, Font for a label with its mesh filter,
 * Trigger for a sized trigger collider, and Shot for the shell-like prefabs, which share an effect
 * table built first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What Match.Build made: the Game scene's battlefield, for tests to drive and look at.
/// </summary>
public class MatchScene
{
    /// <summary>
    /// The callback passed to EngineHost.Build in Match.Build sets all of these fields.
    /// </summary>
    public GameController Controller;
    public Spawner Spawner;
    public Camera Camera;
    public CameraFollowsShip CameraFollows;
    /// <summary>
    /// These are empty transforms at fixed heights that CameraFollowsShip is given for the
    /// prestart, game and result views.
    /// </summary>
    public Transform CameraPrestart, CameraGame, CameraResult;
    public GameObject GameView;
    public Grid ShipsGrid, LinkorGrid;
    public GameObject BlueBase, RedBase;
    public FlagBase BlueFlagBase, RedFlagBase;
    public FlagParent BlueFlag, RedFlag;
    /// <summary>
    /// Four per team, one per slot, each placed at a corner 4 units from its base.
    /// </summary>
    public Transform[] BlueSpawnPoints, RedSpawnPoints;
    public Path[] BluePaths, RedPaths;
    public GameObject SmallShip, MiddleShip, BigShip;
    public GameObject PrestartUI, GameUI, PauseScreen, Water, Rain, Level;
    public GameObject Hud;
    public HUDBombs Bombs;
    public HUDRockets Weapons;
    public HUDFlags Flags;
    public exSpriteFont BombsText, WeaponsText, FlagsText;
    public Joystick Joystick;
    public Transform TracePlace, TimerTracePlace;
    public StartGameTimer StartTimer;
    public UITacticsScreen Tactics;
    public UIMask BlackScreen;
    public EditablePath[] EditablePaths;
    public UIResultScr Result;
    public GameObject ResultVisual, AwardPanel, DeathmatchScore;
    public exSpriteFont Caption, ModeCaption, LeftScore, RightScore, AwardText;
    public PoolManager Pool;
    public MusicScript Music;
    public UIControllerScript UIController;
    public MoneyScript Money;
}

/// <summary>
/// Builds what the Game scene holds for a match: the GameController with its Spawner and the ship
/// prefabs, the camera, the grids, the bases and flags, the HUD (inactive until the start), the start
/// timer, the tactics screen with its drawable paths, the result screen, the effect pool and what the
/// ships load from Resources. Build the settings first, in the same build; the team slots come from
/// the hangar (set UITacticsScreen's "shipsContainers"). A 40 x 40 field of 4-unit cells (8 for the
/// big ships), Blue's base at (4, 0, 4), Red's at (36, 0, 36), a spawn point per slot around each.
/// </summary>
public static class Match
{
    /// <summary>
    /// Bases sit 4 units in from opposite corners of the 0 to 40 field.
    /// </summary>
    public static readonly Vector3 BlueBasePosition = new Vector3(4, 0, 4);
    public static readonly Vector3 RedBasePosition = new Vector3(36, 0, 36);

    /// <summary>
    /// The MatchScene returned here is filled by the callback handed to EngineHost.Build, not by
    /// this method's own statements.
    /// </summary>
    public static MatchScene Build()
    {
        // The game's statics outlive the engine's reset.
        FlagParent._cd = 0f;
        // The flag cooldown and the start flag are set back before the callback runs, so a match
        // never inherits them from an earlier build.
        Game.IsStartGame = false;
        var m = new MatchScene();
        EngineHost.Build(() =>
        {
            // The effect table has to exist before Shot and the missile prefabs look up entries in
            // it, and RegisterResources builds it first.
            RegisterResources();
            m.SmallShip = Ship(ShipType.Small);
            m.MiddleShip = Ship(ShipType.Middle);
            m.BigShip = Ship(ShipType.Big);
            Go("DT").AddComponent<DT>();
            m.UIController = Go("UIController").AddComponent<UIControllerScript>();
            GameObject music = Go("Music");
            music.AddComponent<AudioSource>();
            m.Music = music.AddComponent<MusicScript>();
            m.Money = Go("Money").AddComponent<MoneyScript>();
            m.Pool = Go("PoolManager").AddComponent<PoolManager>();

            // The "MainCamera" tag is what Unity's Camera.main searches for.
            GameObject cam = Go("Main Camera", null, new Vector3(20, 40, -10), "MainCamera");
            m.Camera = cam.AddComponent<Camera>();
            m.CameraPrestart = Go("CameraPrestart", null, new Vector3(20, 60, -20)).transform;
            m.CameraGame = Go("CameraGame", null, new Vector3(20, 30, -15)).transform;
            m.CameraResult = Go("CameraResult", null, new Vector3(20, 80, 20)).transform;
            m.CameraFollows = cam.AddComponent<CameraFollowsShip>().SetField("prestart", m.CameraPrestart)
                .SetField("game", m.CameraGame).SetField("resultScrPiv", m.CameraResult);
            m.GameView = Go("gameView", null, Vector3.zero, "gameView");
            // With 4-unit cells, x and z each run 0, 4, ..., 40, which is 11 values and so 121
            // points. With 8-unit cells they run 0, 8, ..., 40, which is 6 values and so 36
            // points.
            m.ShipsGrid = GridOf("ShipsGrid", 4);
            m.LinkorGrid = GridOf("LinkorGrid", 8);

            // Water, rain, the game UI and the pause screen start inactive. The level and the
            // prestart UI start active.
            m.Water = Go("Water", null, Vector3.zero, null, false);
            m.Rain = Go("Rain", null, Vector3.zero, null, false);
            m.Level = Go("Level");
            m.PrestartUI = Go("PrestartUI");
            m.GameUI = Go("GameUI", null, Vector3.zero, null, false);
            m.PauseScreen = Go("PauseScreen", null, Vector3.zero, null, false);

            // The UI camera holds the trace places, the HUD and the result screen.
            GameObject ui = Go("UICamera", null, new Vector3(0, 500, 0));
            ui.AddComponent<Camera>();
            m.TracePlace = Go("TracePlace", ui, new Vector3(0, 520, 0), "UITracePlace").transform;
            m.TimerTracePlace = Go("TimerTracePlace", ui, new Vector3(0, 500, 0), "UITimerTracePlace").transform;
            m.Hud = Go("HUD", ui, Vector3.zero);
            // Each HUD counter shares its object with its label, and the label is placed at the
            // HUD's position.
            m.Bombs = (m.BombsText = Font("Bombs", m.Hud)).gameObject.AddComponent<HUDBombs>();
            m.Weapons = (m.WeaponsText = Font("Weapons", m.Hud)).gameObject.AddComponent<HUDRockets>();
            m.Flags = (m.FlagsText = Font("Flags", m.Hud)).gameObject.AddComponent<HUDFlags>();
            // The HUD is turned off only after its components have been added. Unity runs Awake
            // for a component added to an active object, so the counters are awake but hidden
            // until the start.
            m.Hud.SetActive(false);
            m.Joystick = Go("Joystick").AddComponent<Joystick>();

            m.BlueBase = Base("BlueBase", TeamType.Blue, BlueBasePosition, out m.BlueFlagBase);
            m.RedBase = Base("RedBase", TeamType.Red, RedBasePosition, out m.RedFlagBase);
            // Each flag starts at its own base's position and finds that base's "Pedestal" child.
            m.BlueFlag = Flag("BlueFlag", TeamType.Blue, m.BlueBase, m.Flags);
            m.RedFlag = Flag("RedFlag", TeamType.Red, m.RedBase, m.Flags);
            m.BlueSpawnPoints = new Transform[4];
            m.RedSpawnPoints = new Transform[4];
            m.BluePaths = new Path[4];
            m.RedPaths = new Path[4];
            for (int i = 0; i < 4; i++)
            {
                // This gives i = 0 at (-4, 0, -4), i = 1 at (4, 0, -4), i = 2 at (-4, 0, 4) and i
                // = 3 at (4, 0, 4). Blue's spawn 0 therefore lands at (0, 0, 0) and Red's spawn 3
                // at (40, 0, 40).
                var corner = new Vector3(i % 2 == 0 ? -4 : 4, 0, i < 2 ? -4 : 4);
                m.BlueSpawnPoints[i] = Go("BlueSpawn" + i, null, BlueBasePosition + corner).transform;
                m.RedSpawnPoints[i] = Go("RedSpawn" + i, null, RedBasePosition + corner).transform;
                // All four paths of a team share the same two points. Blue's run from (4, 0, 20)
                // to (20, 0, 4), and Red's mirror them near (36, 36).
                m.BluePaths[i] = PathOf("BluePath" + i, new Vector3(4, 0, 20), new Vector3(20, 0, 4));
                m.RedPaths[i] = PathOf("RedPath" + i, new Vector3(36, 0, 20), new Vector3(20, 0, 36));
            }

            GameObject gc = Go("GameController", null, Vector3.zero, "GameController");
            // The prestart and game UIs are handed over as one-element arrays, and the Water
            // component is added to the inactive Water object.
            m.Controller = gc.AddComponent<GameController>().SetField("UIprestart", new[] { m.PrestartUI })
                .SetField("UIgame", new[] { m.GameUI }).SetField("pauseScr", m.PauseScreen).SetField("hudScr", m.Hud)
                .SetField("_water", m.Water.AddComponent<Water>()).SetField("Level", m.Level);
            m.Controller.UIBombs = m.Bombs;
            m.Controller.UIWeapons = m.Weapons;
            // The Spawner shares the GameController's object and gets the three ship prefabs, the
            // four spawn points per team and the four paths per team.
            m.Spawner = gc.AddComponent<Spawner>().SetField("SmallShip", m.SmallShip).SetField("MiddleShip", m.MiddleShip)
                .SetField("BigShip", m.BigShip).SetField("BlueSpawnPoints", m.BlueSpawnPoints).SetField("RedSpawnPoints", m.RedSpawnPoints)
                .SetField("BluePaths", m.BluePaths).SetField("RedPaths", m.RedPaths);
            m.StartTimer = Go("StartGameTimer").AddComponent<StartGameTimer>();

            // The black screen is parented to the main camera but placed at world origin, because
            // Go sets the world position after parenting.
            GameObject black = Go("BlackScreen", cam, Vector3.zero);
            black.AddComponent<exSprite>();
            m.BlackScreen = black.AddComponent<UIMask>().SetField("Fade", true).SetField("Max", 1f);
            m.EditablePaths = new EditablePath[4];
            // There is one drawable path per team slot, and all four are passed to the tactics
            // screen as slots_Path.
            for (int i = 0; i < 4; i++) m.EditablePaths[i] = Go("EditablePath" + i).AddComponent<EditablePath>();
            m.Tactics = Go("UITacticsScreen").AddComponent<UITacticsScreen>().SetField("HUD", m.Hud)
                .SetField("blackScr", m.BlackScreen).SetField("slots_Path", m.EditablePaths).SetField("Water", m.Water)
                .SetField("_rainEffect", m.Rain).SetField("ShipsGrid", m.ShipsGrid).SetField("LinkorGrid", m.LinkorGrid)
                .SetField("spawnerShip", m.Spawner);

            GameObject result = Go("ResultScreen", ui, Vector3.zero);
            m.ResultVisual = Go("visual", result, Vector3.zero);
            m.Caption = Font("Caption", m.ResultVisual);
            m.ModeCaption = Font("GameMode", m.ResultVisual);
            m.LeftScore = Font("LeftScore", m.ResultVisual);
            m.RightScore = Font("RightScore", m.ResultVisual);
            m.DeathmatchScore = Go("DeathMatch", m.ResultVisual, Vector3.zero);
            m.AwardPanel = Go("AwardPanel", m.ResultVisual, Vector3.zero);
            m.AwardText = Font("SpriteFontObject", m.AwardPanel);
            // The result visuals are hidden only after every label has been made under them.
            m.ResultVisual.SetActive(false);
            m.Result = result.AddComponent<UIResultScr>().SetField("PanelWithAward", m.AwardPanel)
                .SetField("_caption", m.Caption).SetField("_gameMode", m.ModeCaption).SetField("_leftScore", m.LeftScore)
                .SetField("_rightScore", m.RightScore).SetField("_hud", m.Hud).SetField("_dm", m.DeathmatchScore).SetField("Level", m.Level);
        });
        return m;
    }

    /// <summary>
    /// The position is world space, set after parenting. Deactivation comes last, so components
    /// added later to an inactive object wait for it to be turned on.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, Vector3 position = default(Vector3), string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.position = position;
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    static exSpriteFont Font(string name, GameObject parent)
    {
        // The label is placed at the parent's world position, and its mesh filter is assigned
        // directly to the font component.
        GameObject go = Go(name, parent, parent.transform.position);
        exSpriteFont font = go.AddComponent<exSpriteFont>();
        font.meshFilter = go.AddComponent<MeshFilter>();
        return font;
    }

    static T Trigger<T>(GameObject go, float size) where T : Collider
    {
        // For a box, the size is the length of each side. For a sphere, the size is the radius.
        // Callers here pass only BoxCollider or SphereCollider.
        T c = go.AddComponent<T>();
        c.isTrigger = true;
        var box = c as BoxCollider;
        if (box != null) box.size = Vector3.one * size;
        else (c as SphereCollider).radius = size;
        return c;
    }

    /// The grid's points are its children, row by row; its corners are the first and the last.
    static Grid GridOf(string name, int cell)
    {
        // Each grid is tagged with its own name.
        GameObject go = Go(name, null, Vector3.zero, name);
        for (int z = 0; z <= 40; z += cell)
            for (int x = 0; x <= 40; x += cell) Go(x + "_" + z, go, new Vector3(x, 0, z));
        // Children are made with z in the outer loop and x in the inner loop, so child 0 is at (0,
        // 0, 0) and the last child is at (40, 0, 40).
        return go.AddComponent<Grid>().SetField("LeftTopCorner", go.transform.GetChild(0))
            .SetField("RightDownCorner", go.transform.GetChild(go.transform.childCount - 1));
    }

    /// A base: the "RespawnPoints" trigger where mines reload, the flag's pedestal and the
    /// "BaseCollider" where a flag is stolen or delivered.
    static GameObject Base(string name, TeamType team, Vector3 position, out FlagBase flagBase)
    {
        GameObject b = Go(name, null, position, "RespawnPoints");
        // The 12-unit box reaches 6 units each way from the base. Blue's spans 2 below to 10 above
        // its centre's x and z, so every spawn corner at ±4 falls inside it.
        Trigger<BoxCollider>(b, 12);
        // Flag finds this child by its name "Pedestal", so the name has to stay as it is.
        Go("Pedestal", b, position);
        GameObject c = Go("BaseCollider", b, position, "FlagBase");
        // The flag's pedestal trigger is a sphere of radius 1.5 at the base's centre, tagged
        // "FlagBase".
        Trigger<SphereCollider>(c, 1.5f);
        flagBase = c.AddComponent<FlagBase>();
        flagBase.team = team;
        return b;
    }

    static FlagParent Flag(string name, TeamType team, GameObject teamBase, HUDFlags hud)
    {
        // The flag is tagged with its own name and carries a trigger of radius 1.
        GameObject f = Go(name, null, teamBase.transform.position, name);
        f.AddComponent<MeshRenderer>();
        Trigger<SphereCollider>(f, 1);
        GameObject cloth = Go("Flag", f, f.transform.position);
        cloth.AddComponent<MeshRenderer>();
        Go("FlagEffect", cloth, f.transform.position);
        // FindChild searches only the base's direct children, which is where Base puts the
        // pedestal.
        FlagParent flag = f.AddComponent<FlagParent>().SetField("pedestal", teamBase.transform.FindChild("Pedestal")).SetField("hudFlags", hud);
        flag.team = team;
        return flag;
    }

    static Path PathOf(string name, Vector3 from, Vector3 to)
    {
        // The path's root and its child "0" both sit at the start point, and child "1" sits at the
        // end point.
        GameObject p = Go(name, null, from);
        Go("0", p, from);
        Go("1", p, to);
        return p.AddComponent<Path>();
    }

    /// A ship prefab with the children ShipBehaviour.Start and Initialize look for.
    static GameObject Ship(ShipType type)
    {
        // The prefab is named after the type plus "Ship", for example "SmallShip".
        return EngineHost.Prefab(type + "Ship", go =>
        {
            go.tag = "Ship";
            go.layer = 11;
            // The hull reaches above the water line, where mines float and a surfaced submarine's
            // torpedoes run.
            go.AddComponent<BoxCollider>().size = new Vector3(2, 3, 2);
            go.AddComponent<ShipBehaviour>();
            Go("Mesh", go).AddComponent<MeshRenderer>();
            // These three children start inactive.
            Go("mneploho", go, Vector3.zero, null, false);
            Go("Large_4", go, Vector3.zero, null, false);
            Go("SpeedAura", go, Vector3.zero, null, false);
            GameObject upgrades = Go("Upgrades", go);
            var marks = new GameObject[8];
            for (int i = 0; i < marks.Length; i++)
            {
                // The eight markers are named after UpgradeTypeEnum values 0 to 7 and start
                // inactive, in the same order as the array handed to UpgradeActivator.
                marks[i] = Go(((UpgradeTypeEnum)i).ToString(), upgrades, Vector3.zero, null, false);
                marks[i].AddComponent<MeshRenderer>();
            }
            upgrades.AddComponent<UpgradeActivator>().SetField("Upgrades", marks);
            // The gun and rocket points sit 1.5 units ahead of the hull centre, and the bomb point
            // sits 1.5 behind it.
            Go("FireHelper", go, new Vector3(0, 0, 1.5f));
            // The big ship's second gun, far enough from the first that their shells do not meet.
            if (type == ShipType.Big) Go("FireHelper2", go, new Vector3(1f, 0, 1.5f));
            Go("BombHelper", go, new Vector3(0, 0, -1.5f));
            Go("RocketHelper", go, new Vector3(0, 0, 1.5f));
            // Only the Middle ship gets the inactive shell detector, a trigger of radius 4.
            if (type != ShipType.Middle) return;
            GameObject detect = Go("detectShellCollider", go);
            Trigger<SphereCollider>(detect, 4);
            detect.AddComponent<DetectShellCollider>();
            detect.SetActive(false);
        });
    }

    /// The effect prefabs the pool loads, the trace labels, and the shells, mines and weapons the
    /// ships fire, at the paths the game loads them from.
    static void RegisterResources()
    {
        // Maps each effect name to its prefab's transform. Shot and the missile prefabs read their
        // effects from this table.
        var fx = new Dictionary<string, Transform>();
        foreach (string name in new[] { "CFXM_Splash", "CFXM_Explosion", "CFXM_Explosion_Torpedo", "CFXM_Hit",
            "CFXM2_GroundRockHit", "CFXM_Splash for Bomb", "CFXM_SmokeExplosion", "CFXM2_GroundWoodHit",
            "CFXM_SmokeExplosionAlt", "CFXM2_iceHit", "CFXM2_Missile", "CFXM2_IceBall" })
        {
            GameObject effect = EngineHost.Prefab(name, go =>
            {
                go.AddComponent<ParticleSystem>();
                go.AddComponent<CFX_AutoDestructShuriken>();
            });
            // Every effect is registered under "Prefabs/ExplosionsGen/" followed by its name.
            EngineHost.RegisterResource("Prefabs/ExplosionsGen/" + name, effect);
            fx[name] = effect.transform;
        }
        foreach (string label in new[] { "Label", "TimerLabel" })
            EngineHost.RegisterResource("Prefabs/" + label, EngineHost.Prefab(label, go =>
            {
                // Only "Label" carries the "UITrace" tag. "TimerLabel" is left untagged.
                go.tag = label == "Label" ? "UITrace" : "Untagged";
                go.AddComponent<exSpriteFont>().meshFilter = go.AddComponent<MeshFilter>();
                go.AddComponent<UITrace>();
            }));
        foreach (string team in new[] { "Red", "Blue" })
        {
            // Each team gets its own projectile and its own missile prefab, with the team name in
            // both the prefab name and the path.
            EngineHost.RegisterResource("Prefabs/Projectile_" + team, Shot<Projectile>("Projectile_" + team, "Shell", fx, "CFXM_Explosion"));
            EngineHost.RegisterResource("Weapons/Missile/Prefabs/" + team + "MissilePrefab", EngineHost.Prefab(team + "MissilePrefab", go =>
            {
                // The body hits through a small trigger; a wide one locks on.
                MissileLogic missile = go.AddComponent<MissileLogic>().SetField("Explosion", fx["CFXM2_Missile"])
                    .SetField("Splash", fx["CFXM_Splash"]).SetField("Fire", fx["CFXM_Hit"]).SetField("Stones", fx["CFXM2_GroundRockHit"]);
                GameObject body = Go("Stuck", go);
                // A trigger of radius 0.3 is the body's hit zone, and a radius of 10 is the
                // sensor's lock-on range.
                Trigger<SphereCollider>(body, 0.3f);
                body.AddComponent<StuckTriggerSctipt>().SetField("missileLogic", missile);
                GameObject sensor = Go("Sensor", go);
                Trigger<SphereCollider>(sensor, 10);
                missile.SetField("weaponTriggerDetected", sensor.AddComponent<MissileTriggerDetected>());
            }));
        }
        EngineHost.RegisterResource("Prefabs/Torpedo", Shot<Projectile>("Torpedo", "Shell", fx, "CFXM_Explosion_Torpedo"));
        // Bombs are tagged "Mine", while every other shot here is tagged "Shell".
        EngineHost.RegisterResource("Prefabs/Bomb", Shot<Bomb>("Bomb", "Mine", fx, "CFXM_Explosion"));
        EngineHost.RegisterResource("Weapons/SuperTorpedo/Prefabs/SuperTorpedo", Shot<SuperTorpedo>("SuperTorpedo", "Shell", fx, "CFXM_Explosion_Torpedo"));
        EngineHost.RegisterResource("Weapons/IceBall/Prefabs/IceBall", Shot<IceBallScript>("IceBall", "Shell", fx, "CFXM2_IceBall"));
    }

    /// A shell-like prefab (projectile, mine, torpedo, ice ball) with its effects.
    static GameObject Shot<T>(string name, string tag, Dictionary<string, Transform> fx, string explosion) where T : Shell
    {
        return EngineHost.Prefab(name, go =>
        {
            go.tag = tag;
            go.AddComponent<MeshRenderer>();
            // Every shot is given the same 0.3-radius trigger.
            Trigger<SphereCollider>(go, 0.3f);
            T shell = go.AddComponent<T>().SetField("Explosion", fx[explosion]);
            // A Bomb gets only the bomb splash. Other shells get the plain splash, the hit and the
            // rock-hit effects.
            if (shell is Bomb) shell.SetField("Splash", fx["CFXM_Splash for Bomb"]);
            else shell.SetField("Splash", fx["CFXM_Splash"]).SetField("Fire", fx["CFXM_Hit"]).SetField("Stones", fx["CFXM2_GroundRockHit"]);
        });
    }
}

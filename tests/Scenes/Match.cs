using UnityEngine;

/// <summary>
/// What Match.Build made: the Game scene's battlefield, for tests to drive and look at.
/// </summary>
public class MatchScene
{
    public GameController Controller;
    public Spawner Spawner;
    public Camera Camera;
    public CameraFollowsShip CameraFollows;
    public Transform CameraPrestart, CameraGame, CameraResult;
    public GameObject GameView;
    public Grid ShipsGrid, LinkorGrid;
    public GameObject BlueBase, RedBase;
    public FlagBase BlueFlagBase, RedFlagBase;
    public FlagParent BlueFlag, RedFlag;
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
/// prefabs, the camera, the two grids, the bases and flags, the HUD, the start timer, the tactics
/// screen with its drawable paths, the result screen, the effect pool, and the prefabs the ships
/// load from Resources. The settings (GameTest.AddSettings) must be built first, in the same build;
/// the team slots come from the hangar (set UITacticsScreen's "shipsContainers").
/// Blue's base is at (4, 0, 4), Red's at (36, 0, 36), on a 40 x 40 field of 4-unit cells.
/// </summary>
public static class Match
{
    public static readonly Vector3 BlueBasePosition = new Vector3(4, 0, 4);
    public static readonly Vector3 RedBasePosition = new Vector3(36, 0, 36);

    public static MatchScene Build()
    {
        // The game's statics outlive the engine's reset: a scene load starts with no flag cooldown
        // and the ships waiting for the start timer.
        FlagParent._cd = 0f;
        Game.IsStartGame = false;

        var m = new MatchScene();
        EngineHost.Build(() =>
        {
            RegisterResources();
            m.SmallShip = Ship(ShipType.Small);
            m.MiddleShip = Ship(ShipType.Middle);
            m.BigShip = Ship(ShipType.Big);

            new GameObject("DT").AddComponent<DT>();
            m.UIController = new GameObject("UIController").AddComponent<UIControllerScript>();
            GameObject music = new GameObject("Music");
            music.AddComponent<AudioSource>();
            m.Music = music.AddComponent<MusicScript>();
            m.Money = new GameObject("Money").AddComponent<MoneyScript>();
            m.Pool = new GameObject("PoolManager").AddComponent<PoolManager>();

            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(20, 40, -10);
            m.Camera = cam.AddComponent<Camera>();
            m.CameraPrestart = Child(null, "CameraPrestart", new Vector3(20, 60, -20)).transform;
            m.CameraGame = Child(null, "CameraGame", new Vector3(20, 30, -15)).transform;
            m.CameraResult = Child(null, "CameraResult", new Vector3(20, 80, 20)).transform;
            m.CameraFollows = cam.AddComponent<CameraFollowsShip>()
                .SetField("prestart", m.CameraPrestart).SetField("game", m.CameraGame).SetField("resultScrPiv", m.CameraResult);
            m.GameView = Child(null, "gameView", Vector3.zero);
            m.GameView.tag = "gameView";

            m.ShipsGrid = GridOf("ShipsGrid", 4);
            m.LinkorGrid = GridOf("LinkorGrid", 8);

            m.Water = Child(null, "Water", Vector3.zero);
            Water water = m.Water.AddComponent<Water>();
            m.Water.SetActive(false);
            m.Rain = Child(null, "Rain", Vector3.zero);
            m.Rain.SetActive(false);
            m.Level = Child(null, "Level", Vector3.zero);
            m.PrestartUI = Child(null, "PrestartUI", Vector3.zero);
            m.GameUI = Child(null, "GameUI", Vector3.zero);
            m.GameUI.SetActive(false);
            m.PauseScreen = Child(null, "PauseScreen", Vector3.zero);
            m.PauseScreen.SetActive(false);

            // The UI camera: the trace places, the HUD and the result screen sit under it.
            GameObject ui = Child(null, "UICamera", new Vector3(0, 500, 0));
            ui.AddComponent<Camera>();
            m.TracePlace = Child(ui, "TracePlace", new Vector3(0, 520, 0)).transform;
            m.TracePlace.tag = "UITracePlace";
            m.TimerTracePlace = Child(ui, "TimerTracePlace", new Vector3(0, 500, 0)).transform;
            m.TimerTracePlace.tag = "UITimerTracePlace";

            m.Hud = Child(ui, "HUD", Vector3.zero);
            m.Bombs = Font(m.Hud, "Bombs", out m.BombsText).AddComponent<HUDBombs>();
            m.Weapons = Font(m.Hud, "Weapons", out m.WeaponsText).AddComponent<HUDRockets>();
            m.Flags = Font(m.Hud, "Flags", out m.FlagsText).AddComponent<HUDFlags>();
            m.Hud.SetActive(false);
            m.Joystick = new GameObject("Joystick").AddComponent<Joystick>();

            m.BlueBase = Base("BlueBase", TeamType.Blue, BlueBasePosition, out m.BlueFlagBase);
            m.RedBase = Base("RedBase", TeamType.Red, RedBasePosition, out m.RedFlagBase);
            m.BlueFlag = Flag("BlueFlag", TeamType.Blue, m.BlueBase, m.Flags);
            m.RedFlag = Flag("RedFlag", TeamType.Red, m.RedBase, m.Flags);

            m.BlueSpawnPoints = Points("BlueSpawn", BlueBasePosition);
            m.RedSpawnPoints = Points("RedSpawn", RedBasePosition);
            m.BluePaths = Paths("BluePath", new Vector3(4, 0, 20), new Vector3(20, 0, 4));
            m.RedPaths = Paths("RedPath", new Vector3(36, 0, 20), new Vector3(20, 0, 36));

            GameObject gc = new GameObject("GameController");
            gc.tag = "GameController";
            m.Controller = gc.AddComponent<GameController>()
                .SetField("UIprestart", new[] { m.PrestartUI }).SetField("UIgame", new[] { m.GameUI })
                .SetField("pauseScr", m.PauseScreen).SetField("hudScr", m.Hud)
                .SetField("_water", water).SetField("Level", m.Level);
            m.Controller.UIBombs = m.Bombs;
            m.Controller.UIWeapons = m.Weapons;
            m.Spawner = gc.AddComponent<Spawner>()
                .SetField("SmallShip", m.SmallShip).SetField("MiddleShip", m.MiddleShip).SetField("BigShip", m.BigShip)
                .SetField("BlueSpawnPoints", m.BlueSpawnPoints).SetField("RedSpawnPoints", m.RedSpawnPoints)
                .SetField("BluePaths", m.BluePaths).SetField("RedPaths", m.RedPaths);

            m.StartTimer = new GameObject("StartGameTimer").AddComponent<StartGameTimer>();

            GameObject black = Child(cam, "BlackScreen", Vector3.zero);
            black.AddComponent<exSprite>();
            m.BlackScreen = black.AddComponent<UIMask>().SetField("Fade", true).SetField("Max", 1f);
            m.EditablePaths = new EditablePath[4];
            for (int i = 0; i < 4; i++)
            {
                m.EditablePaths[i] = new GameObject("EditablePath" + i).AddComponent<EditablePath>();
            }
            m.Tactics = new GameObject("UITacticsScreen").AddComponent<UITacticsScreen>()
                .SetField("HUD", m.Hud).SetField("blackScr", m.BlackScreen).SetField("slots_Path", m.EditablePaths)
                .SetField("Water", m.Water).SetField("_rainEffect", m.Rain)
                .SetField("ShipsGrid", m.ShipsGrid).SetField("LinkorGrid", m.LinkorGrid).SetField("spawnerShip", m.Spawner);

            GameObject result = Child(ui, "ResultScreen", Vector3.zero);
            m.ResultVisual = Child(result, "visual", Vector3.zero);
            m.Caption = Font(m.ResultVisual, "Caption").GetComponent<exSpriteFont>();
            m.ModeCaption = Font(m.ResultVisual, "GameMode").GetComponent<exSpriteFont>();
            m.LeftScore = Font(m.ResultVisual, "LeftScore").GetComponent<exSpriteFont>();
            m.RightScore = Font(m.ResultVisual, "RightScore").GetComponent<exSpriteFont>();
            m.DeathmatchScore = Child(m.ResultVisual, "DeathMatch", Vector3.zero);
            m.AwardPanel = Child(m.ResultVisual, "AwardPanel", Vector3.zero);
            m.AwardText = Font(m.AwardPanel, "SpriteFontObject").GetComponent<exSpriteFont>();
            m.ResultVisual.SetActive(false);
            m.Result = result.AddComponent<UIResultScr>()
                .SetField("PanelWithAward", m.AwardPanel).SetField("_caption", m.Caption).SetField("_gameMode", m.ModeCaption)
                .SetField("_leftScore", m.LeftScore).SetField("_rightScore", m.RightScore)
                .SetField("_hud", m.Hud).SetField("_dm", m.DeathmatchScore).SetField("Level", m.Level);
        });
        return m;
    }

    static GameObject Child(GameObject parent, string name, Vector3 position)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.position = position;
        return go;
    }

    static GameObject Font(GameObject parent, string name)
    {
        exSpriteFont font;
        return Font(parent, name, out font);
    }

    static GameObject Font(GameObject parent, string name, out exSpriteFont font)
    {
        GameObject go = Child(parent, name, parent.transform.position);
        font = go.AddComponent<exSpriteFont>();
        font.meshFilter = go.AddComponent<MeshFilter>();
        return go;
    }

    /// The grid's points are its children, row by row; its corners are the first and the last.
    static Grid GridOf(string name, int cell)
    {
        var go = new GameObject(name);
        go.tag = name;
        for (int z = 0; z <= 40; z += cell)
            for (int x = 0; x <= 40; x += cell)
                Child(go, x + "_" + z, new Vector3(x, 0, z));
        return go.AddComponent<Grid>()
            .SetField("LeftTopCorner", go.transform.GetChild(0))
            .SetField("RightDownCorner", go.transform.GetChild(go.transform.childCount - 1));
    }

    /// A team base: the "RespawnPoints" trigger where mines reload, the flag's pedestal and the
    /// "BaseCollider" trigger where a flag is stolen or delivered.
    static GameObject Base(string name, TeamType team, Vector3 position, out FlagBase flagBase)
    {
        GameObject b = Child(null, name, position);
        b.tag = "RespawnPoints";
        BoxCollider area = b.AddComponent<BoxCollider>();
        area.size = new Vector3(12, 4, 12);
        area.isTrigger = true;
        Child(b, "Pedestal", position);
        GameObject c = Child(b, "BaseCollider", position);
        c.tag = "FlagBase";
        SphereCollider sphere = c.AddComponent<SphereCollider>();
        sphere.radius = 1.5f;
        sphere.isTrigger = true;
        flagBase = c.AddComponent<FlagBase>();
        flagBase.team = team;
        return b;
    }

    static FlagParent Flag(string name, TeamType team, GameObject teamBase, HUDFlags hud)
    {
        GameObject f = Child(null, name, teamBase.transform.position);
        f.tag = name;
        f.AddComponent<MeshRenderer>();
        SphereCollider sphere = f.AddComponent<SphereCollider>();
        sphere.radius = 1f;
        sphere.isTrigger = true;
        GameObject cloth = Child(f, "Flag", f.transform.position);
        cloth.AddComponent<MeshRenderer>();
        Child(cloth, "FlagEffect", f.transform.position);
        FlagParent flag = f.AddComponent<FlagParent>()
            .SetField("pedestal", teamBase.transform.FindChild("Pedestal")).SetField("hudFlags", hud);
        flag.team = team;
        return flag;
    }

    /// Four spawn points, one per slot, on grid nodes at the corners of the base.
    static Transform[] Points(string name, Vector3 centre)
    {
        var points = new Transform[4];
        for (int i = 0; i < 4; i++)
            points[i] = Child(null, name + i, centre + new Vector3(i % 2 == 0 ? -4 : 4, 0, i < 2 ? -4 : 4)).transform;
        return points;
    }

    /// A patrol route per slot, from one waypoint to the other.
    static Path[] Paths(string name, Vector3 from, Vector3 to)
    {
        var paths = new Path[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject p = Child(null, name + i, from);
            Child(p, "0", from);
            Child(p, "1", to);
            paths[i] = p.AddComponent<Path>();
        }
        return paths;
    }

    /// A ship prefab: the children ShipBehaviour.Start and Initialize look for.
    static GameObject Ship(ShipType type)
    {
        return EngineHost.Prefab(type + "Ship", go =>
        {
            go.tag = "Ship";
            go.layer = 11;
            // The hull reaches above the water line, where mines float and a surfaced submarine's
            // torpedoes run.
            go.AddComponent<BoxCollider>().size = new Vector3(2, 3, 2);
            go.AddComponent<ShipBehaviour>();
            Child(go, "Mesh", Vector3.zero).AddComponent<MeshRenderer>();
            Child(go, "mneploho", Vector3.zero).SetActive(false);
            Child(go, "Large_4", Vector3.zero).SetActive(false);
            Child(go, "SpeedAura", Vector3.zero).SetActive(false);
            GameObject upgrades = Child(go, "Upgrades", Vector3.zero);
            var marks = new GameObject[8];
            for (int i = 0; i < marks.Length; i++)
            {
                marks[i] = Child(upgrades, ((UpgradeTypeEnum)i).ToString(), Vector3.zero);
                marks[i].AddComponent<MeshRenderer>();
                marks[i].SetActive(false);
            }
            upgrades.AddComponent<UpgradeActivator>().SetField("Upgrades", marks);
            Child(go, "FireHelper", new Vector3(0, 0, 1.5f));
            // The big ship's second gun, far enough from the first that their shells do not meet.
            if (type == ShipType.Big) Child(go, "FireHelper2", new Vector3(1f, 0, 1.5f));
            Child(go, "BombHelper", new Vector3(0, 0, -1.5f));
            Child(go, "RocketHelper", new Vector3(0, 0, 1.5f));
            if (type == ShipType.Middle)
            {
                GameObject detect = Child(go, "detectShellCollider", Vector3.zero);
                SphereCollider sphere = detect.AddComponent<SphereCollider>();
                sphere.radius = 4f;
                sphere.isTrigger = true;
                detect.AddComponent<DetectShellCollider>();
                detect.SetActive(false);
            }
        });
    }

    static readonly string[] Effects =
    {
        "CFXM_Splash", "CFXM_Explosion", "CFXM_Explosion_Torpedo", "CFXM_Hit", "CFXM2_GroundRockHit",
        "CFXM_Splash for Bomb", "CFXM_SmokeExplosion", "CFXM2_GroundWoodHit", "CFXM_SmokeExplosionAlt",
        "CFXM2_iceHit", "CFXM2_Missile", "CFXM2_IceBall"
    };

    /// The effect prefabs the pool loads, the trace labels, and the shells, mines and weapons the
    /// ships fire, at the paths the game loads them from.
    static void RegisterResources()
    {
        var fx = new System.Collections.Generic.Dictionary<string, Transform>();
        foreach (string name in Effects)
        {
            GameObject effect = EngineHost.Prefab(name, go =>
            {
                go.AddComponent<ParticleSystem>();
                go.AddComponent<CFX_AutoDestructShuriken>();
            });
            EngineHost.RegisterResource("Prefabs/ExplosionsGen/" + name, effect);
            fx[name] = effect.transform;
        }
        EngineHost.RegisterResource("Prefabs/Label", Label("Label", "UITrace"));
        EngineHost.RegisterResource("Prefabs/TimerLabel", Label("TimerLabel", "Untagged"));

        foreach (string team in new[] { "Red", "Blue" })
        {
            EngineHost.RegisterResource("Prefabs/Projectile_" + team, Shot<Projectile>("Projectile_" + team, "Shell", fx, fx["CFXM_Explosion"]));
            EngineHost.RegisterResource("Weapons/Missile/Prefabs/" + team + "MissilePrefab", Missile(team + "MissilePrefab", fx));
        }
        EngineHost.RegisterResource("Prefabs/Torpedo", Shot<Projectile>("Torpedo", "Shell", fx, fx["CFXM_Explosion_Torpedo"]));
        EngineHost.RegisterResource("Prefabs/Bomb", Shot<Bomb>("Bomb", "Mine", fx, fx["CFXM_Explosion"]));
        EngineHost.RegisterResource("Weapons/SuperTorpedo/Prefabs/SuperTorpedo", Shot<SuperTorpedo>("SuperTorpedo", "Shell", fx, fx["CFXM_Explosion_Torpedo"]));
        EngineHost.RegisterResource("Weapons/IceBall/Prefabs/IceBall", Shot<IceBallScript>("IceBall", "Shell", fx, fx["CFXM2_IceBall"]));
    }

    static GameObject Label(string name, string tag)
    {
        return EngineHost.Prefab(name, go =>
        {
            go.tag = tag;
            go.AddComponent<exSpriteFont>().meshFilter = go.AddComponent<MeshFilter>();
            go.AddComponent<UITrace>();
        });
    }

    /// A shell-like prefab (projectile, mine, torpedo, ice ball) with its effects.
    static GameObject Shot<T>(string name, string tag, System.Collections.Generic.Dictionary<string, Transform> fx, Transform explosion) where T : Shell
    {
        return EngineHost.Prefab(name, go =>
        {
            go.tag = tag;
            go.AddComponent<MeshRenderer>();
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.radius = 0.3f;
            sphere.isTrigger = true;
            T shell = go.AddComponent<T>();
            shell.SetField("Explosion", explosion);
            if (!(shell is Bomb)) shell.SetField("Fire", fx["CFXM_Hit"]).SetField("Stones", fx["CFXM2_GroundRockHit"]);
            shell.SetField("Splash", fx[shell is Bomb ? "CFXM_Splash for Bomb" : "CFXM_Splash"]);
        });
    }

    /// A homing missile: its body hits through a "Stuck" trigger and locks on through a wider one.
    static GameObject Missile(string name, System.Collections.Generic.Dictionary<string, Transform> fx)
    {
        return EngineHost.Prefab(name, go =>
        {
            MissileLogic missile = go.AddComponent<MissileLogic>()
                .SetField("Explosion", fx["CFXM2_Missile"]).SetField("Splash", fx["CFXM_Splash"])
                .SetField("Fire", fx["CFXM_Hit"]).SetField("Stones", fx["CFXM2_GroundRockHit"]);
            GameObject stuck = Child(go, "Stuck", Vector3.zero);
            SphereCollider body = stuck.AddComponent<SphereCollider>();
            body.radius = 0.3f;
            body.isTrigger = true;
            stuck.AddComponent<StuckTriggerSctipt>().SetField("missileLogic", missile);
            GameObject sensor = Child(go, "Sensor", Vector3.zero);
            SphereCollider wide = sensor.AddComponent<SphereCollider>();
            wide.radius = 10f;
            wide.isTrigger = true;
            missile.SetField("weaponTriggerDetected", sensor.AddComponent<MissileTriggerDetected>());
        });
    }
}

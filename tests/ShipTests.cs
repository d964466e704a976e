/*
 * Drives the player's ship in a built Game scene through simulated touches and checks what its
 * movement, gun, mines and special weapons do to the world. BuildMatch assembles the match plus a
 * set of touch controls seen by their own camera. Player spawns slot 0 and lets 1.1 s pass; Enemy
 * spawns a red ship and moves it to a chosen point. Touch replaces the whole set of held fingers,
 * and Press adds one button for a single step and then puts the held fingers back. Speed, Count
 * and Hurt read results back from positions, clone names and a child's active flag.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's ship in the Game scene: driving with the stick, the gun, mines, the special
/// weapons, and what they hit.
/// </summary>
public class ShipTests : GameTest
{
    /// <summary>
    /// The match built by BuildMatch; Player, Enemy and the assertions all reach its spawner,
    /// camera and HUD through it.
    /// </summary>
    MatchScene m;
    /// <summary>
    /// Turns the controls' world positions into the screen points that the simulated touches carry.
    /// </summary>
    Camera ui;
    /// <summary>
    /// Their transform positions are what Touch and Press aim at.
    /// </summary>
    GameObject stick, fire, mine, bonus;

    /// The battlefield and the player's controls: the stick and the fire, mine and bonus buttons,
    /// seen by a UI camera whose UIManager hands them the touches. Ships are not protected at
    /// their spawn and AI ships drop no mines. No ship moves until a test sets Game.IsStartGame,
    /// as the start timer would; guns fire before it.
    void BuildMatch()
    {
        // Game's statics outlive a test, so the mode is reset before the match is built.
        Game.gameMode = 0;
        EngineHost.Build(() =>
        {
            AddSettings();
            m = Match.Build();
            GameObject cam = new GameObject("ControlsCamera");
            // The camera sits far below the battlefield, and its default +z view takes in the
            // controls placed 10 units ahead of it at y from -101 to -103.
            cam.transform.position = new Vector3(0, -100, 0);
            ui = cam.AddComponent<Camera>();
            ui.orthographic = true;
            // Only objects tagged "Joystick" get touches from the UIManager, and Control gives
            // each button that tag.
            cam.AddComponent<UIManager>().SetField("UItags", new[] { "Joystick" });

            // The stick has no message receiver of its own; its JoystickMain passes its input to
            // m.Joystick instead.
            stick = Control<JoystickMainButton>("Stick", new Vector3(-5, -102, 10), null, "Touching");
            GameObject knob = new GameObject("Knob");
            knob.transform.parent = stick.transform;
            knob.transform.localPosition = Vector3.zero;
            GameObject back = new GameObject("Background");
            back.transform.parent = stick.transform;
            back.AddComponent<exSprite>();
            // The tests push the stick by 0.5, which is inside this radius of 1.
            stick.AddComponent<JoystickMain>().SetField("Receiver", m.Joystick).SetField("Joystick", knob.transform)
                .SetField("Background", back.AddComponent<MyRenderer>()).SetField("ActualRadius", 1f);
            // The three buttons are at least 2 units apart, so their 1×1 colliders never overlap
            // and a touch hits only one of them.
            fire = Control<Button>("Fire", new Vector3(5, -103, 10), m.Joystick.gameObject, "OnFireButton");
            mine = Control<Button>("Mine", new Vector3(3, -103, 10), m.Joystick.gameObject, "OnBombButton");
            bonus = Control<Button>("Bonus", new Vector3(5, -101, 10), m.Joystick.gameObject, "OnBonusButton");
        });
        m.Hud.SetActive(true);
        EngineHost.Step();
        // The controller is sent OnStart directly once the scene has run a step.
        m.Controller.gameObject.SendMessage("OnStart");
        // These are set after the build. With no spawn protection, hits land at once, and with no
        // AI mines, Count("Bomb") counts only the player's.
        Config.InvulnerabilityTime = 0;
        Config.AIBombProbability = 0;
    }

    /// <summary>
    /// Builds a touchable 1×1 button that sends `function` to `receiver`; it is flat in depth so it
    /// stays in the controls' plane.
    /// </summary>
    static GameObject Control<T>(string name, Vector3 at, GameObject receiver, string function) where T : Button
    {
        var go = new GameObject(name);
        go.tag = "Joystick";
        go.transform.position = at;
        go.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.1f);
        go.AddComponent<exSprite>();
        go.AddComponent<T>().SetField("MessageReceiver", receiver).SetField("FunctionName", function);
        return go;
    }

    /// Fingers on these points of the controls' plane, from the next frame on; none lifts them.
    void Touch(params Vector3[] points)
    {
        // Every finger starts in the Began phase. Calling this with no points clears all fingers,
        // which is how the tests release the stick.
        EngineHost.SetTouches(points.Select(p => EngineHost.Touch(ui.WorldToScreenPoint(p), TouchPhase.Began)).ToArray());
    }

    /// The player's ship in slot 0, on Blue's base at (0, 0, 0) facing +z, once the camera has
    /// reached the game view.
    ShipBehaviour Player(ShipType type, WeaponTypeEnum weapon = WeaponTypeEnum.Empty, int count = 0)
    {
        // The slot's settings are given the same weapon as the spawned ship, so tests can watch
        // Config[0] drop as shots are used.
        Config[0].weaponType = weapon;
        Config[0].weaponCount = count;
        m.Spawner.Spawn(0, TeamType.Blue, type, AIType.HumanControls, null, new UpgradeTypeEnum[0], weapon, count, 0, "EditablePath0");
        // The spawn appends the ship, so it is the last one in the list.
        ShipBehaviour ship = Game.ShipsList.Last();
        EngineHost.Run(1.1f);
        return ship;
    }

    /// An enemy ship put at a cell of the small ships' grid, facing +z (its own shots go away from
    /// the player); once the match has started its AI drives it only after its route is set, 1.1 s on.
    ShipBehaviour Enemy(Vector3 at)
    {
        // The ship is moved after it spawns, so its path only sets where the AI heads once it
        // starts driving.
        m.Spawner.Spawn(0, TeamType.Red, ShipType.Small, AIType.BaseDefense, null, new UpgradeTypeEnum[0], WeaponTypeEnum.Empty, 0, 0, "RedPath0");
        ShipBehaviour enemy = Game.ShipsList.Last();
        enemy.transform.position = at;
        return enemy;
    }

    /// Presses a button for one frame, the stick held as it was.
    void Press(GameObject button, params Vector3[] held)
    {
        // The button is held for exactly one step. Fingers not passed in `held` are lifted, so
        // pressing with no `held` also lets go of the stick.
        Touch(held.Concat(new[] { button.transform.position }).ToArray());
        EngineHost.Step();
        Touch(held);
    }

    /// <summary>
    /// Reads speed from a single step, taking one step as 0.02 s as the divisor does. For example,
    /// 0.24 units moved in one step gives 12.
    /// </summary>
    static float Speed(ShipBehaviour ship)
    {
        Vector3 from = ship.transform.position;
        EngineHost.Step();
        return (ship.transform.position - from).magnitude / 0.02f;
    }

    /// <summary>
    /// Only instantiated copies are counted, through Unity's "(Clone)" suffix, so a scene object
    /// named exactly `name` is left out.
    /// </summary>
    static int Count(string name)
    {
        return Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name == name + "(Clone)");
    }

    /// <summary>
    /// A ship counts as hurt when its child "mneploho" is active; the missile test uses this as the
    /// sign of a hit.
    /// </summary>
    static bool Hurt(ShipBehaviour ship)
    {
        return ship.transform.FindChild("mneploho").gameObject.activeSelf;
    }

    [Fact]
    public void TheStickTurnsAndDrivesTheShipUntilReleasedAndTheCameraFollows()
    {
        BuildMatch();
        Game.IsStartGame = true;
        ShipBehaviour ship = Player(ShipType.Small);
        Vector3 offset = m.Camera.transform.position - ship.transform.position;

        // Pushes the stick 0.5 to the right of its centre.
        Vector3 right = stick.transform.position + new Vector3(0.5f, 0, 0);
        Touch(right);
        EngineHost.Run(0.6f);
        // After 0.6 s the ship has turned to face +x and reached 12 units per second.
        Assert.True(ship.transform.forward.x > 0.99f);
        Assert.Equal(12f, Speed(ship), 1);
        // The camera keeps the offset it had at spawn, to within 0.01.
        Assert.True((m.Camera.transform.position - ship.transform.position - offset).magnitude < 0.01f);

        Touch();
        // Once the stick is released the ship keeps full speed for about 0.08 s, is partly slowed
        // by about 0.3 s, and stands still by about 0.8 s.
        EngineHost.Run(0.08f);
        Assert.Equal(12f, Speed(ship), 1);
        EngineHost.Run(0.2f);
        Assert.InRange(Speed(ship), 1f, 11f);
        EngineHost.Run(0.5f);
        Assert.Equal(0f, Speed(ship));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheSubmarineSurfacesToFireItsTorpedoesAndItsSuperTorpedoRunsThroughShips()
    {
        BuildMatch();
        Game.IsStartGame = true;
        ShipBehaviour sub = Player(ShipType.Middle, WeaponTypeEnum.SuperTorpedo, 2);
        // The submarine starts below y -2. While it is down there, the fire and bonus presses
        // launch nothing and use no torpedo.
        Assert.True(sub.transform.position.y < -2);
        Press(fire);
        Press(bonus);
        EngineHost.Run(0.1f);
        Assert.Equal(0, Count("Torpedo") + Count("SuperTorpedo"));
        Assert.Equal(2, sub.weaponCount);

        Vector3 ahead = stick.transform.position + new Vector3(0, 0.5f, 0);
        Touch(ahead);
        EngineHost.Run(1.1f);
        // After 1.1 s of driving ahead it has come up to this height, where its torpedoes can
        // leave.
        Assert.Equal(0.7447718f, sub.transform.position.y, 3);
        // Both enemies sit in the line ahead at z 20 and 28.
        ShipBehaviour[] enemies = { Enemy(new Vector3(0, 0, 20)), Enemy(new Vector3(0, 0, 28)) };
        Press(fire, ahead);
        Assert.Equal(1, Count("Torpedo"));
        EngineHost.Run(0.1f);
        Press(bonus);
        EngineHost.Run(1f);
        // The torpedo stopped at the first ship; the super torpedo hit both and runs on.
        Assert.Equal(new[] { 1, 2 }, enemies.Select(e => e.GetField<int>("HitPoints")));
        Assert.Equal(1, Count("SuperTorpedo"));
        Assert.Equal(1, Config[0].weaponCount);

        // The bonus press above let go of the stick. With no input for a second, the submarine
        // goes down again and its gun is refused.
        EngineHost.Run(1f);
        Assert.True(sub.transform.position.y < -2);
        Press(fire);
        Assert.Equal(0, Count("Torpedo"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheFireButtonShootsFromEachGunAndTheMineButtonLaysMinesThatReloadOnTheBase()
    {
        BuildMatch();
        ShipBehaviour ship = Player(ShipType.Big);
        // The big ship starts with 3 mines.
        Assert.Equal("3", m.BombsText.text);
        Press(fire);
        Transform[] shells = Object.FindObjectsOfType(typeof(Projectile)).Select(p => ((Projectile)p).transform).OrderBy(t => t.position.x).ToArray();
        // Sorted by x, the two shells leave from x 0 and x 1, 1.5 ahead of the bow.
        Assert.Equal(new[] { new Vector3(0, -0.7447718f, 1.5f), new Vector3(1, -0.7447718f, 1.5f) }, shells.Select(t => t.position));
        EngineHost.Step();
        // Shells move at 30 units per second: one 0.02 s step takes z from 1.5 to 2.1.
        Assert.Equal(1.5f + 30 * 0.02f, shells[0].position.z, 3);

        Press(mine);
        Bomb laid = (Bomb)Object.FindObjectOfType(typeof(Bomb));
        // The mine drops 1.5 behind the ship.
        Assert.Equal(new Vector3(0, 0.7447718f, -1.5f), laid.transform.position);
        Assert.Equal("2", m.BombsText.text);
        // While the ship is on its base, a used mine comes back after BombReloadDelay.
        EngineHost.Run(Config.BombReloadDelay + 0.1f);
        Assert.Equal("3", m.BombsText.text);

        // Off the base no mine comes back: three are laid, the fourth press is refused.
        ship.transform.position = new Vector3(20, -0.7447718f, 20);
        // Each press waits 1.1 s, longer than the mine cooldown, so all three are laid.
        for (int i = 0; i < 3; i++)
        {
            EngineHost.Run(1.1f);
            Press(mine);
        }
        // This press comes right after the third, so the cooldown refuses it. The one after the
        // wait is refused because none are left; 4 mines exist, 1 from the base plus 3.
        Press(mine);
        EngineHost.Run(1.1f);
        Press(mine);
        Assert.Equal(4, Object.FindObjectsOfType(typeof(Bomb)).Length);
        Assert.Equal("0", m.BombsText.text);
        // Back on the base, the count returns to 3 within a single reload delay.
        ship.transform.position = Vector3.zero;
        EngineHost.Run(Config.BombReloadDelay + 0.1f);
        Assert.Equal("3", m.BombsText.text);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AMissileHomesOnAnEnemyAndTheShotIsTakenFromTheSlotAndItsSettings()
    {
        BuildMatch();
        Player(ShipType.Small, WeaponTypeEnum.Missile, 2);
        Assert.Equal("2", m.WeaponsText.text);
        // Off the line the missile leaves on (x = 0).
        ShipBehaviour enemy = Enemy(new Vector3(4, 0, 12));
        // One step lets the enemy register before the missile is fired.
        EngineHost.Step();
        Press(bonus);
        Assert.Equal(1, Count("BlueMissilePrefab"));
        // Within 0.8 s the missile has reached the enemy off its line and is gone, and the HUD
        // count drops from 2 to 1.
        EngineHost.Run(0.8f);
        Assert.True(Hurt(enemy));
        Assert.Equal(0, Count("BlueMissilePrefab"));
        Assert.Equal("1", m.WeaponsText.text);

        EngineHost.Run(0.5f);
        Press(bonus);
        // The second shot empties the slot, so its weapon type falls back to Empty.
        Assert.Equal(new object[] { 0, WeaponTypeEnum.Empty }, new object[] { Config[0].weaponCount, Config[0].weaponType });
        // ContinueClicked on the result screen writes the settings file; reading it back shows the
        // emptied slot.
        m.Result.gameObject.SendMessage("ContinueClicked");
        ItemsInTheShip saved = GameplaySettings.Load(SettingsFile)[0];
        Assert.Equal(new object[] { 0, WeaponTypeEnum.Empty }, new object[] { saved.weaponCount, saved.weaponType });
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void NitroSpeedsTheShipAndItsShellsForTenSecondsAndASecondOneWaits()
    {
        BuildMatch();
        Game.IsStartGame = true;
        ShipBehaviour ship = Player(ShipType.Small, WeaponTypeEnum.Nitro, 2);
        GameObject aura = ship.transform.FindChild("SpeedAura").gameObject;
        Vector3 right = stick.transform.position + new Vector3(0.5f, 0, 0);
        Touch(right);
        EngineHost.Run(0.6f);

        // The nitro speed of 16 starts under the same 0.7 after-fire factor as a gun shot (16 ×
        // 0.7 = 11.2). Half a second later the ship is at the full 16.
        Press(bonus, right);
        Assert.True(aura.activeSelf);
        Assert.Equal(16 * 0.7f, Speed(ship), 1);
        EngineHost.Run(0.5f);
        Assert.Equal(16f, Speed(ship), 1);
        Press(fire, right);
        Projectile shell = (Projectile)Object.FindObjectOfType(typeof(Projectile));
        Vector3 from = shell.transform.position;
        EngineHost.Step();
        // Under nitro a shell covers 40 × 0.02 = 0.8 per step, against the gun's usual 30.
        Assert.Equal(40 * 0.02f, (shell.transform.position - from).magnitude, 3);

        EngineHost.Run(2f);
        // A second press while the nitro is running is refused, and the count stays at 1.
        Press(bonus, right);
        Assert.Equal(1, ship.weaponCount);
        // About 10.2 s after the first press the aura is off and the speed is back to 12. A press
        // then starts the nitro again and uses the last charge.
        EngineHost.Run(7.6f);
        Assert.False(aura.activeSelf);
        Assert.Equal(12f, Speed(ship), 1);
        Press(bonus, right);
        Assert.True(aura.activeSelf);
        Assert.Equal(0, Config[0].weaponCount);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheShipIsSlowedForTheAfterFireCooldownOnly()
    {
        BuildMatch();
        Game.IsStartGame = true;
        ShipBehaviour ship = Player(ShipType.Small);
        Vector3 right = stick.transform.position + new Vector3(0.5f, 0, 0);
        Touch(right);
        EngineHost.Run(0.6f);
        Press(fire, right);
        // Right after a shot the ship moves at 12 × 0.7 = 8.4. It is still slowed about 0.46 s
        // after the press and back to 12 by about 0.58 s.
        Assert.Equal(12 * 0.7f, Speed(ship), 1);
        EngineHost.Run(0.4f);
        Assert.Equal(12 * 0.7f, Speed(ship), 1);
        EngineHost.Run(0.1f);
        Assert.Equal(12f, Speed(ship), 1);
    }

    [Fact]
    public void ShellsAndMinesTakeAnEnemysHitPointsFromItsBarAndAtZeroItSinks()
    {
        BuildMatch();
        // The health bar feature is switched on, and the HealthSlider resource it loads is built
        // here as a grid of Image cells.
        Config.Health_Bar = true;
        GameObject cell = EngineHost.Prefab("Cell", go => go.AddComponent<UnityEngine.UI.Image>());
        EngineHost.RegisterResource("HealthSlider", EngineHost.Prefab("HealthSlider", go =>
        {
            go.AddComponent<RectTransform>();
            go.AddComponent<UnityEngine.UI.GridLayoutGroup>();
            go.AddComponent<HealthHelperScript>().SetField("prefab", cell);
        }));
        // The bars are found under this canvas by name, so the lookup below searches it.
        GameObject canvas = new GameObject("CanvasForBar");
        ShipBehaviour ship = Player(ShipType.Small);
        // A mine is laid at the start point before the ship moves to x 8, so the enemy can be
        // pushed onto it later.
        Press(mine);
        ship.transform.position = new Vector3(8, -0.7447718f, 0);
        ShipBehaviour enemy = Enemy(new Vector3(8, 0, 12));
        EngineHost.Step();
        // Finds the single bar whose Target is this enemy. Each active cell stands for one hit
        // point, so 3 cells show at the start.
        Transform bar = canvas.transform.GetComponentsInChildren<HealthHelperScript>().Single(h => h.Target == enemy).transform;
        System.Func<int> bars = () => Enumerable.Range(0, bar.childCount).Count(i => bar.GetChild(i).gameObject.activeSelf);
        Assert.Equal(3, bars());

        Press(fire);
        EngineHost.Run(0.5f);
        Assert.Equal(2, bars());
        Assert.Equal(0, Count("Projectile_Blue"));
        // Onto the mine left at the start.
        enemy.transform.position = new Vector3(0, -0.7447718f, -1.5f);
        EngineHost.Step();
        Assert.Equal(1, bars());
        Assert.Equal(0, Count("Bomb"));

        enemy.transform.position = new Vector3(8, -0.7447718f, 12);
        Press(fire);
        EngineHost.Run(0.5f);
        // After the third hit the bar is destroyed, which Unity's null check shows, and the sunk
        // ship leaves ShipsList.
        Assert.True(bar == null);
        Assert.DoesNotContain(enemy, Game.ShipsList);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ShellsBreakDestructablesAndTilesWithTheirEffectsAndMeetEnemyShellsNotFriendlyOnes()
    {
        BuildMatch();
        // The crate at z 8 takes two hits. The tile at z 16 carries an inactive "destroy" child.
        // An enemy shell waits at z 24, and a Blue torpedo at z 3 lies in the gun's path.
        GameObject smoke = (GameObject)Resources.Load("Prefabs/ExplosionsGen/CFXM_SmokeExplosion");
        GameObject crate = Obstacle("Crate", 8);
        crate.AddComponent<Destructable>().SetField("HitPoints", 2).SetField("Explosion", smoke);
        GameObject tile = Obstacle("Tile", 16);
        GameObject fx = new GameObject("destroy");
        fx.transform.parent = tile.transform;
        fx.AddComponent<AudioSource>().enabled = false;
        fx.AddComponent<AutoDestroyByTimer>().enabled = false;
        fx.SetActive(false);
        tile.AddComponent<DestructableTile>();
        GameObject enemyShell = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Projectile_Red"), new Vector3(0, -0.7447718f, 24), Quaternion.identity);
        GameObject friendlyShell = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Torpedo"), new Vector3(0, -0.7447718f, 3), Quaternion.identity);
        friendlyShell.GetComponent<Projectile>().SetField("team", TeamType.Blue);
        Player(ShipType.Small);

        Press(fire);
        EngineHost.Run(0.6f);
        // The first shot leaves the crate at one hit point, and it passes the friendly torpedo
        // without destroying it.
        Assert.True(crate != null && friendlyShell != null);
        Press(fire);
        EngineHost.Run(0.6f);
        Assert.True(crate == null);
        // The crate's smoke effect is taken from the match's pool and is active at this point.
        Assert.Contains(m.Pool.transform.GetComponentsInChildren<Transform>(), t => t.name == "CFXM_SmokeExplosion(Clone)"
            && t.gameObject.activeSelf && t.position == new Vector3(0, -0.7447718f, 5));
        Press(fire);
        EngineHost.Run(0.6f);
        Assert.True(tile == null);
        // Breaking the tile detaches its "destroy" child and switches it on, so it outlives the
        // tile until it is gone 3 s later.
        Assert.True(fx != null && fx.activeSelf && fx.transform.parent == null);
        Press(fire);
        EngineHost.Run(0.8f);
        // The fourth shell meets the enemy shell, and both are destroyed.
        Assert.True(enemyShell == null);
        Assert.Equal(0, Count("Projectile_Blue"));
        EngineHost.Run(3f);
        Assert.True(fx == null);
        Assert.Empty(EngineHost.Errors);
    }

    /// Something in the gun's line (x = 0) that a shell can break.
    static GameObject Obstacle(string name, float z)
    {
        var go = new GameObject(name);
        go.tag = "Destructable";
        go.transform.position = new Vector3(0, -0.7447718f, z);
        go.AddComponent<BoxCollider>();
        return go;
    }

    [Fact]
    public void AnIceHitAtEightSecondsKeepsTheEnemyFrozenToEighteen()
    {
        BuildMatch();
        Player(ShipType.Small, WeaponTypeEnum.IceCube, 2);
        // The enemy's child "Large_4" is active while the enemy is frozen.
        GameObject ice = Enemy(new Vector3(0, 0, 12)).transform.FindChild("Large_4").gameObject;
        EngineHost.Step();
        Press(bonus);
        EngineHost.Run(0.5f);
        Assert.True(ice.activeSelf);
        EngineHost.Run(7.5f);
        // A second hit about 8 s in restarts the 10 s freeze instead of adding to it: the enemy is
        // still frozen just after 18 s and thawed by about 18.7 s.
        Press(bonus);
        EngineHost.Run(10f);
        Assert.True(ice.activeSelf);
        EngineHost.Run(0.6f);
        Assert.False(ice.activeSelf);
    }

    [Fact]
    public void TheGunMinesAndWeaponRefuseShotsBeforeTheirCooldowns()
    {
        BuildMatch();
        ShipBehaviour ship = Player(ShipType.Small, WeaponTypeEnum.IceCube, 3);
        // With fire held, one shell leaves at once and the next between 0.48 and 0.56 s later.
        Touch(fire.transform.position);
        EngineHost.Run(0.48f);
        Assert.Equal(1, Count("Projectile_Blue"));
        EngineHost.Run(0.08f);
        Assert.Equal(2, Count("Projectile_Blue"));
        Touch();

        Press(mine);
        // The mine and weapon cooldowns are bracketed the same way: a press about 0.92 s after the
        // last is refused, and one about 1.14 s after is accepted.
        EngineHost.Run(0.9f);
        Press(mine);
        Assert.Equal(1, Count("Bomb"));
        EngineHost.Run(0.2f);
        Press(mine);
        Assert.Equal(2, Count("Bomb"));

        Press(bonus);
        EngineHost.Run(0.9f);
        Press(bonus);
        Assert.Equal(2, ship.weaponCount);
        EngineHost.Run(0.2f);
        Press(bonus);
        Assert.Equal(1, ship.weaponCount);
    }

    [Fact]
    public void AMineIsRefusedOnACellWhereOneLies()
    {
        BuildMatch();
        ShipBehaviour ship = Player(ShipType.Small);
        // The stern, where mines drop, over the cell (0, 4).
        ship.transform.position = new Vector3(0, -0.7447718f, 5.5f);
        Press(mine);
        Assert.Equal(new Vector3(0, 0.7447718f, 4), ((Bomb)Object.FindObjectOfType(typeof(Bomb))).transform.position);
        EngineHost.Run(1.1f);
        Press(mine);
        Assert.Equal(1, Count("Bomb"));
        // Four units to the side is another cell, so a mine is accepted there.
        ship.transform.position += new Vector3(4, 0, 0);
        Press(mine);
        Assert.Equal(2, Count("Bomb"));
    }

    [Fact]
    public void UpgradeMarksShowAfterThreeSecondsInTheShipsTeamColour()
    {
        BuildMatch();
        var upgrades = new[] { UpgradeTypeEnum.GunPump };
        // One ship per team gets GunPump. Its mark stays hidden at 2.9 s, shows by 3.1 s, and uses
        // its team's material.
        m.Spawner.Spawn(0, TeamType.Blue, ShipType.Small, AIType.BaseDefense, null, upgrades, WeaponTypeEnum.Empty, 0, 1, "BluePath1");
        m.Spawner.Spawn(0, TeamType.Red, ShipType.Small, AIType.BaseDefense, null, upgrades, WeaponTypeEnum.Empty, 0, 1, "RedPath1");
        System.Func<ShipBehaviour, GameObject> mark = s => s.transform.FindChild("Upgrades").FindChild("GunPump").gameObject;
        EngineHost.Run(2.9f);
        Assert.All(Game.ShipsList, s => Assert.False(mark(s).activeSelf));
        EngineHost.Run(0.2f);
        Assert.Equal(new[] { "Up_Materials/M_upgrade_Blue", "Up_Materials/M_upgrade_Red" }, Game.ShipsList.Select(s => mark(s).renderer.material.name));
    }
}

/*
 * Plays matches on a built battlefield and checks the start sequence, spawning, respawn,
 * protection of new ships, flag scoring and the result screen's prizes and saved scores. Load sets
 * the game mode and builds the settings and the match scene. Given fit, it also builds the hangar,
 * lets fit edit Config before the first step, and hands the hangar's team to the tactics; without
 * fit it switches the HUD on instead. Spawn puts one blue ship on the water, and Shoot fires an
 * enemy shell at a ship and reports the hit. Time only moves through EngineHost.Run and Step, so
 * every wait is measured against the match's timers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The match: the start, the two fleets, respawn, scoring by mode and the result screen.
/// </summary>
public class MatchTests : GameTest
{
    MatchScene m;
    /// <summary>
    /// Stays null unless Load is given fit, and Load checks it to choose between the hangar path
    /// and the HUD path.
    /// </summary>
    HangarScene h;

    /// The battlefield with the HUD on, or the whole Game scene before the start with the hangar's
    /// slots, loaded from the settings as fit leaves them.
    void Load(int mode, System.Action<GameplaySettings> fit = null)
    {
        // Game.gameMode is static and is set before the build, so it is already in place when the
        // scene starts.
        Game.gameMode = mode;
        EngineHost.Build(() =>
        {
            AddSettings();
            if (fit != null) h = Hangar.Add();
            m = Match.Build();
        });
        // fit runs after the build but before the step, so the slot edits are in Config when the
        // scene starts.
        if (fit != null) fit(Config);
        // With a hangar, the tactics read its team containers instead of their own.
        if (h != null) m.Tactics.SetField("shipsContainers", h.Team);
        else m.Hud.SetActive(true);
        EngineHost.Step();
    }

    ShipBehaviour Spawn(int slot, string path)
    {
        // Every argument except slot and path is fixed: a blue small ship that captures, with no
        // upgrades and no weapon. The new ship is the last one in ShipsList.
        m.Spawner.Spawn(0, TeamType.Blue, ShipType.Small, AIType.CaptureEnemy, null, new UpgradeTypeEnum[0], WeaponTypeEnum.Empty, 0, slot, path);
        return Game.ShipsList.Last();
    }

    /// An enemy shell put on the ship; true if the ship took the hit.
    bool Shoot(ShipBehaviour ship)
    {
        // The prefab is chosen by the opposite team, so the shell is an enemy one.
        var shell = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Projectile_" + ship.team.ToOpposite()));
        shell.GetComponent<Projectile>().Set(ship.team.ToOpposite(), Vector3.zero, ship.transform);
        // A tenth of a second lets the shell reach the ship.
        EngineHost.Run(0.1f);
        // The test counts the ship as hit when its child named mneploho is active.
        return ship.transform.FindChild("mneploho").gameObject.activeSelf;
    }

    [Fact]
    public void StartingPutsEachAliveSlotAndTheRedTeamOnTheWaterAndTheTimerLetsThemGo()
    {
        Load(0, c =>
        {
            // Slot 1 has no lives left, so it must stay off the water.
            c[1].lifeCount = 0;
            c[2].shipType = ShipType.Big;
            c[2].controller = AIType.BaseDefense;
            c[2].weaponType = WeaponTypeEnum.Missile;
            c[2].weaponCount = 3;
            c[2].upgrades = new[] { UpgradeTypeEnum.LightArmor, UpgradeTypeEnum.StableTurbine, UpgradeTypeEnum.EmptyUpgrade };
        });
        EditablePath drawn = m.EditablePaths[2];
        drawn.point1 = new Vector3(12, 0, 12);
        // Each Setted call fixes one corner of slot 2's drawn route.
        drawn.Setted();
        drawn.point2 = new Vector3(24, 0, 32);
        drawn.Setted();
        // One second in, the match is still in prestart and the camera sits at its prestart mount.
        EngineHost.Run(1f);
        Assert.Equal(GameState.PRESTART, m.Controller.State);
        Assert.True((m.Camera.transform.position - m.CameraPrestart.position).magnitude < 1);

        m.Tactics.gameObject.SendMessage("StartClicked");
        Assert.True(m.Controller.State == GameState.GAME && m.GameUI.activeSelf && !m.PrestartUI.activeSelf);
        EngineHost.Run(0.95f);
        Assert.True((m.Camera.transform.position - m.CameraGame.position).magnitude < 1);
        // At 0.95 s after the click the camera has reached its game mount but no ship exists yet;
        // 0.2 s more spawns them.
        Assert.Empty(Game.ShipsList);
        EngineHost.Run(0.2f);

        ShipBehaviour[] blue = Game.ShipsList.Where(s => s.team == TeamType.Blue).ToArray();
        // Blue indices are 0, 2 and 3, because slot 1 was skipped for its zero lives.
        Assert.Equal(new[] { 0, 2, 3 }, blue.Select(s => s.indexShip));
        Assert.Equal(4, Game.ShipsList.Count(s => s.team == TeamType.Red));
        Assert.NotNull(blue[0].GetComponent<HumanControls>());
        ShipBehaviour big = blue[1];
        Assert.Equal(new object[] { ShipType.Big, WeaponTypeEnum.Missile, 3, 7 }, new object[] { big.type, big.weaponType, big.weaponCount, big.MaxHitPoints });
        Assert.Contains(UpgradeTypeEnum.LightArmor, big.enableUpgrades);
        // The drawn route's two corners, and only they, are the guard's points.
        Vector3[] route = big.GetComponent<AIGuardZone>().path.GetField<Vector3[]>("points");
        Assert.Equal(2, route.Length);
        Assert.Equal(drawn.point2, route[1]);
        Assert.Equal(UpgradeTypeEnum.EmptyUpgrade, h.Slots[2].upgradesInTheShip[0]);
        // Slot 1 stays at 0 lives, and the three spawned slots read 2.
        Assert.Equal(new[] { 2, 0, 2, 2 }, h.Slots.Select(s => s.lifeCount));
        Assert.True(m.Hud.activeSelf && m.Water.activeSelf && !h.Panels.LoadingPanel.activeSelf);

        // After 5.7 s more the countdown is at its last text and the game has not started; 0.2 s
        // later it has.
        EngineHost.Run(5.7f);
        Assert.False(Game.IsStartGame);
        // Subset only requires that the fonts on screen include the countdown's last number and
        // its closing word.
        Assert.Subset(Object.FindObjectsOfType(typeof(exSpriteFont)).Select(t => ((exSpriteFont)t).text).ToHashSet(),
            new[] { "1", "走!" }.ToHashSet());
        EngineHost.Run(0.2f);
        Assert.True(Game.IsStartGame);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ARefusedStartLeavesTheTimerForTheRealOne()
    {
        // Slot 0 has no lives, so this start is refused: after 8 s the state is still prestart and
        // no ship was spawned.
        Load(0, c => c[0].lifeCount = 0);
        m.Tactics.gameObject.SendMessage("StartClicked");
        EngineHost.Run(8f);
        Assert.Equal(GameState.PRESTART, m.Controller.State);
        Assert.Empty(Game.ShipsList);

        // With a life back in slot 0 the second click starts. Its full 7.1 s countdown shows the
        // refused start left no timer running.
        h.Slots[0].ChangeLifeValue(1);
        m.Tactics.gameObject.SendMessage("StartClicked");
        EngineHost.Run(7.1f);
        Assert.True(Game.IsStartGame);
    }

    [Fact]
    public void ASunkShipScoresInDeathmatchComesBackAsItWasAfterTheDelayAndItsWreckSinks()
    {
        Load(1);
        var upgrades = new[] { UpgradeTypeEnum.StableTurbine, UpgradeTypeEnum.EmptyUpgrade };
        m.Spawner.Spawn(0, TeamType.Red, ShipType.Middle, AIType.BaseDefense, null, upgrades, WeaponTypeEnum.IceCube, 2, 1, "RedPath1");
        EngineHost.Run(1f);
        ShipBehaviour ship = Game.ShipsList.Single();
        // Ammo is zeroed before the kill, so the respawned ship's weaponCount of 2 must come from
        // the spawn arguments and not from the sunk ship.
        ship.weaponCount = 0;

        // A hit equal to MaxHitPoints sinks the ship, and the flags text shows 1 on its left.
        ship.Hit(ship.MaxHitPoints);
        GameObject wreck = ship.gameObject;
        Assert.Equal("1  0", m.FlagsText.text);
        // Just before the respawn delay ends the list is empty and the wreck has sunk below y =
        // -3; 0.2 s more passes the delay.
        EngineHost.Run(Config.BeforeRespawnDelay - 0.1f);
        Assert.Empty(Game.ShipsList);
        Assert.True(wreck.transform.position.y < -3);
        EngineHost.Run(0.2f);

        ShipBehaviour back = Game.ShipsList.Single();
        Assert.Equal(new object[] { ShipType.Middle, AIType.BaseDefense, WeaponTypeEnum.IceCube, 2, 1, upgrades, 12f },
            new object[] { back.type, back.tactics, back.weaponType, back.weaponCount, back.indexShip, back.enableUpgrades, back.MaxSpeed });
        // The respawn keeps slot 1 and its route, and RedPaths[1] is the object behind RedPath1.
        Assert.Same(m.RedPaths[1], back.GetComponent<AIGuardZone>().path);
        Assert.Equal(m.RedSpawnPoints[1].position.x, back.transform.position.x);
        // 2.5 s later the wreck is destroyed, and Unity's == null is true for destroyed objects.
        EngineHost.Run(2.5f);
        Assert.True(wreck == null);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ANewShipTakesNoHitsWhileProtected()
    {
        Load(0);
        ShipBehaviour ship = Spawn(2, "EditablePath2");
        // Timing: the first shot lands at InvulnerabilityTime - 0.4 s, counting the 0.1 s that
        // Shoot runs, and misses. The second lands at InvulnerabilityTime + 0.1 s and hits.
        EngineHost.Run(Config.InvulnerabilityTime - 0.5f);
        Assert.False(Shoot(ship));
        EngineHost.Run(0.5f);
        Assert.True(Shoot(ship));
    }

    [Fact]
    public void AFlagCarriedHomeScoresAndTheWinningOneEndsTheMatchWithThePrizeAndTheSpentUpgrades()
    {
        Load(0, c =>
        {
            // One capture wins, and only slot 0 plays, with one life.
            c.CTF_ScoreToWin = 1;
            c[0].lifeCount = 1;
            c[0].upgrades = new[] { UpgradeTypeEnum.LightTurbine, UpgradeTypeEnum.GunPump, UpgradeTypeEnum.EmptyUpgrade };
            for (int i = 1; i < 4; i++) c[i].lifeCount = 0;
        });
        Game.GameDiff = DifficultyType.Easy;
        // The spent counters are reset so the award counts only this match.
        SpentItems.ResetValues();
        m.Tactics.gameObject.SendMessage("StartClicked");
        // 7.2 s covers the countdown after the click.
        EngineHost.Run(7.2f);
        ShipBehaviour ship = Game.ShipsList.Single(s => s.team == TeamType.Blue);

        // Reaching the red base gives the ship the flag, and bringing it to the blue base scores.
        ship.transform.position = Match.RedBasePosition;
        EngineHost.Run(0.1f);
        Assert.Same(ship, Game.BlueFlagCarrier);
        ship.transform.position = Match.BlueBasePosition;
        EngineHost.Run(0.1f);
        Assert.Equal(1, Game.RedFlagsCounter);
        Assert.Equal("0  1", m.FlagsText.text);
        // The flag is back on its pedestal, and the result screen appears only after one more
        // second.
        Assert.True(m.RedFlag.onPedestal && !m.ResultVisual.activeSelf);

        EngineHost.Run(1f);
        Assert.True(m.ResultVisual.activeSelf);
        Assert.Equal(new[] { "蓝方胜利", "1", "0" }, new[] { m.Caption.text, m.LeftScore.text, m.RightScore.text });
        // No weapon was fired: the solatium is the two spent upgrades' 2 * 25.
        Assert.Equal("你获得了 " + Config.easyPrize + "$ 奖励: 50$", m.AwardText.text);
        // Starting from 9999, money grows by the easy prize plus the 50 solatium.
        Assert.Equal(9999 + Config.easyPrize + 50, Config.money);
        Assert.Equal(1, Config[0].lifeCount);
        // The capture-the-flag win stores the winning counter, 1, under SaveScoreCampaign.
        Assert.Equal(1, PlayerPrefs.GetInt("SaveScoreCampaign"));
        m.Result.gameObject.SendMessage("ContinueClicked");
        EngineHost.Run(1.1f);
        Assert.Equal("Game", EngineHost.LoadedLevel);
        // Continue also writes the settings file, so the money is there when the file is read
        // back.
        Assert.Equal(9999 + Config.easyPrize + 50, GameplaySettings.Load(SettingsFile).money);
    }

    [Fact]
    public void SurvivalCountsDownFromOneStartAndTheClockEndsIt()
    {
        Load(2);
        Config.SURV_TimeInSec = 65;
        // OnStart is sent twice, yet the clock counts from one start: 0.6 s after 65 s it reads
        // 1:04.
        m.Controller.gameObject.SendMessage("OnStart");
        m.Controller.gameObject.SendMessage("OnStart");
        EngineHost.Run(0.6f);
        Assert.Equal("1:04", m.FlagsText.text);

        // Another 65 s take the clock to 0:00 and show the result with the survival captions.
        EngineHost.Run(65f, 0.1f);
        Assert.Equal("0:00", m.FlagsText.text);
        Assert.True(m.ResultVisual.activeSelf);
        Assert.Equal(new[] { "蓝方胜利", "生存模式" }, new[] { m.Caption.text, m.ModeCaption.text });
    }

    [Fact]
    public void ThePrizeFollowsTheDifficultyAndOnlyThePlayersWinPays()
    {
        Load(2);
        // The prizes are listed in DifficultyType order and indexed by the cast loop variable.
        var prizes = new[] { Config.easyPrize, Config.normalPrize, Config.hardPrize, Config.insanePrize, Config.fairPrize };
        for (int d = 0; d < prizes.Length; d++)
        {
            Game.GameDiff = (DifficultyType)d;
            // Two spent upgrades and three spent weapons give the 53 bonus: 2 * 25 + 3 * 1.
            SpentItems.team_ups = 2;
            SpentItems.team_weapons = 3;
            int money = Config.money;
            // Each survival win adds the red counter to the saved score: 0 + 1 + 2 + 3 + 4 = 10.
            Game.RedFlagsCounter = d;
            m.Result.Show();
            Assert.Equal(money + prizes[d] + 53, Config.money);
            Assert.Equal("你获得了 " + prizes[d] + "$ 奖励: 53$", m.AwardText.text);
        }
        Assert.Equal(0 + 1 + 2 + 3 + 4, PlayerPrefs.GetInt("SaveScoreSurvival"));
        // The survival wins leave the deathmatch score at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("SaveScoreDeathMath"));

        Game.gameMode = 1;
        // Deathmatch with blue 6 against red 4, left over from the loop's last round: the caption
        // is the same as for the earlier wins, and 6 is stored.
        Game.BlueFlagsCounter = 6;
        m.Result.Show();
        Assert.Equal(new[] { "蓝方胜利", "6", "4" }, new[] { m.Caption.text, m.LeftScore.text, m.RightScore.text });
        Assert.Equal(6, PlayerPrefs.GetInt("SaveScoreDeathMath"));

        Game.gameMode = 0;
        // In capture-the-flag a BlueFlagsCounter of 9 against 4 gives the other caption, and no
        // money is paid.
        Game.BlueFlagsCounter = 9;
        SpentItems.team_ups = 2;
        int before = Config.money;
        m.Result.Show();
        Assert.Equal("红方胜利", m.Caption.text);
        Assert.Equal(before, Config.money);
        // What the lost match spent is not paid with the next win.
        m.Result.gameObject.SendMessage("ContinueClicked");
        Assert.Equal(0, SpentItems.team_ups);
    }

    [Fact]
    public void TheRedTeamTakesItsRolesFromTheTacticAndItsShipsAndArmsFromTheSettings()
    {
        Load(0);
        // The probabilities are all 0 or 100, so the spawn is fixed: attackers are big, guards are
        // middle, and every ship has 3 weapons and 2 upgrades.
        Config.BigShipProbability_Attacker = 100;
        Config.BigShipProbability = 0;
        Config.MiddleShipProbability = 100;
        Game.ProbabilityWeapon = Game.ProbabilityUpdate = 100;
        Game.GameQuantityWeapon = 3;
        Game.GameQuantityUpdate = 2;
        var tactics = new[] { AITactics.D3_A1, AITactics.D2_A2, AITactics.D1_A3 };
        // Expected big attackers per tactic, in the order of tactics.
        var attackers = new[] { 2, 3, 1 };
        for (int t = 0; t < tactics.Length; t++)
        {
            // Old ships are destroyed and the list cleared, so each round counts only its own
            // spawn.
            foreach (ShipBehaviour old in Game.ShipsList) Object.Destroy(old.gameObject);
            Game.ShipsList.Clear();
            m.Spawner.SpawnShips(TeamType.Red, tactics[t]);
            EngineHost.Step();
            Assert.Equal(Config.TeamSize, Game.ShipsList.Count);
            Assert.Equal(attackers[t], Game.ShipsList.Count(s => s.GetComponent<AICaptureEnemy>() && s.type == ShipType.Big));
            // The 4 in 4 - attackers is the team size asserted two lines above.
            Assert.Equal(4 - attackers[t], Game.ShipsList.Count(s => s.GetComponent<AIGuardZone>() && s.type == ShipType.Middle));
            Assert.All(Game.ShipsList, s =>
            {
                Assert.True(s.team == TeamType.Red && s.weaponType != WeaponTypeEnum.Empty && s.weaponCount == 3);
                // Each ship carries two different non-empty upgrades.
                Assert.Equal(2, s.enableUpgrades.Distinct().Count(u => u != UpgradeTypeEnum.EmptyUpgrade));
            });
        }
        Assert.Empty(EngineHost.Errors);
    }
}

using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The match in the Game scene: the start, the two fleets, respawn, scoring by mode and the result.
/// </summary>
public class MatchTests : GameTest
{
    MatchScene m;
    GameplaySettings Config { get { return GameSettingsController.Config; } }

    void BuildMatch(int mode)
    {
        Game.gameMode = mode;
        EngineHost.Build(() =>
        {
            AddSettings();
            m = Match.Build();
        });
        m.Hud.SetActive(true);
        EngineHost.Step();
    }

    ShipBehaviour Spawn(TeamType team, ShipType type, AIType tactics, int slot, string path)
    {
        m.Spawner.Spawn(0, team, type, tactics, null, new UpgradeTypeEnum[0], WeaponTypeEnum.Empty, 0, slot, path);
        return Game.ShipsList.Last();
    }

    /// A shell of the other team put right on the ship; true if the ship took the hit.
    bool Shoot(ShipBehaviour ship)
    {
        var shell = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Projectile_" + ship.team.ToOpposite()));
        shell.GetComponent<Projectile>().Set(ship.team.ToOpposite(), Vector3.zero, ship.transform);
        EngineHost.Run(0.1f);
        return ship.transform.FindChild("mneploho").gameObject.activeSelf;
    }

    [Fact]
    public void ASunkShipComesBackAsItWasAfterTheDelayAndItsWreckSinks()
    {
        BuildMatch(0);
        var upgrades = new[] { UpgradeTypeEnum.StableTurbine, UpgradeTypeEnum.EmptyUpgrade };
        m.Spawner.Spawn(0, TeamType.Red, ShipType.Middle, AIType.BaseDefense, null, upgrades, WeaponTypeEnum.IceCube, 2, 1, "RedPath1");
        EngineHost.Run(1f);
        ShipBehaviour ship = Game.ShipsList.Single();
        ship.weaponCount = 0;

        ship.Hit(ship.MaxHitPoints);
        GameObject wreck = ship.gameObject;
        EngineHost.Run(Config.BeforeRespawnDelay - 0.1f);
        Assert.Empty(Game.ShipsList);
        Assert.True(wreck.transform.position.y < -3);
        EngineHost.Run(0.2f);

        ShipBehaviour back = Game.ShipsList.Single();
        Assert.NotSame(ship, back);
        Assert.Equal(new object[] { ShipType.Middle, AIType.BaseDefense, WeaponTypeEnum.IceCube, 2, 1, upgrades },
            new object[] { back.type, back.tactics, back.weaponType, back.weaponCount, back.indexShip, back.enableUpgrades });
        Assert.Same(m.RedPaths[1], back.GetComponent<AIGuardZone>().path);
        Assert.Equal(m.RedSpawnPoints[1].position.x, back.transform.position.x);
        Assert.Equal(12f, back.MaxSpeed);
        EngineHost.Run(2.5f);
        Assert.True(wreck == null);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ANewShipTakesNoHitsWhileProtected()
    {
        BuildMatch(0);
        ShipBehaviour ship = Spawn(TeamType.Blue, ShipType.Small, AIType.BaseDefense, 2, "EditablePath2");
        EngineHost.Run(Config.InvulnerabilityTime - 0.5f);
        Assert.False(Shoot(ship));
        EngineHost.Run(0.5f);
        Assert.True(Shoot(ship));
    }

    [Fact]
    public void AFlagCarriedHomeScoresAndTheWinningOneEndsTheMatchWithThePrize()
    {
        BuildMatch(0);
        Config.CTF_ScoreToWin = 1;
        Config[0].lifeCount = 1;
        Game.GameDiff = DifficultyType.Easy;
        SpentItems.GetStartValue();
        ShipBehaviour ship = Spawn(TeamType.Blue, ShipType.Small, AIType.HumanControls, 0, "EditablePath0");
        EngineHost.Run(0.5f);

        ship.transform.position = Match.RedBasePosition;
        EngineHost.Run(0.1f);
        Assert.Same(ship, Game.BlueFlagCarrier);
        ship.transform.position = Match.BlueBasePosition;
        EngineHost.Run(0.1f);

        Assert.Equal(1, Game.RedFlagsCounter);
        Assert.Equal("0  1", m.FlagsText.text);
        Assert.True(m.RedFlag.onPedestal);
        Assert.False(m.ResultVisual.activeSelf);
        EngineHost.Run(1f);
        Assert.True(m.ResultVisual.activeSelf);
        Assert.Equal("蓝方胜利", m.Caption.text);
        Assert.Equal(new[] { "1", "0" }, new[] { m.LeftScore.text, m.RightScore.text });
        Assert.Equal(9999 + Config.easyPrize, Config.money);
        Assert.Equal(2, Config[0].lifeCount);
        Assert.Equal(1, PlayerPrefs.GetInt("SaveScoreCampaign"));

        m.Result.gameObject.SendMessage("ContinueClicked");
        EngineHost.Run(1.1f);
        Assert.Equal("Game", EngineHost.LoadedLevel);
        Assert.Equal(9999 + Config.easyPrize, GameplaySettings.Load(SettingsFile).money);
    }

    [Fact]
    public void DeathmatchCountsKillsForTheOtherTeamAndSavesThePlayersKills()
    {
        BuildMatch(1);
        Config.DM_ScoreToWin = 2;
        var ships = new[] { Spawn(TeamType.Blue, ShipType.Small, AIType.CaptureEnemy, 1, "EditablePath1"),
            Spawn(TeamType.Red, ShipType.Small, AIType.CaptureEnemy, 1, "RedPath1"), Spawn(TeamType.Red, ShipType.Big, AIType.CaptureEnemy, 2, "RedPath2") };
        EngineHost.Step();
        foreach (ShipBehaviour ship in ships) ship.Hit(100);
        Assert.Equal("2  1", m.FlagsText.text);

        EngineHost.Run(1.1f);
        Assert.Equal("蓝方胜利", m.Caption.text);
        Assert.Equal(new[] { "2", "1" }, new[] { m.LeftScore.text, m.RightScore.text });
        Assert.Equal(2, PlayerPrefs.GetInt("SaveScoreDeathMath"));
        Assert.Equal(0, PlayerPrefs.GetInt("SaveScoreSurvival"));
    }

    [Fact]
    public void SurvivalCountsDownFromOneStartAndTheClockEndsIt()
    {
        BuildMatch(2);
        Config.SURV_TimeInSec = 65;
        m.Controller.gameObject.SendMessage("OnStart");
        m.Controller.gameObject.SendMessage("OnStart");
        EngineHost.Run(0.6f);
        Assert.Equal("1:04", m.FlagsText.text);

        EngineHost.Run(65f, 0.1f);
        Assert.Equal("0:00", m.FlagsText.text);
        Assert.True(m.ResultVisual.activeSelf);
        Assert.Equal("蓝方胜利", m.Caption.text);
        Assert.Equal("生存模式", m.ModeCaption.text);
    }

    [Fact]
    public void ThePrizeFollowsTheDifficultyAndOnlyThePlayersWinPays()
    {
        BuildMatch(2);
        var prizes = new[] { Config.easyPrize, Config.normalPrize, Config.hardPrize, Config.insanePrize, Config.fairPrize };
        for (int d = 0; d < prizes.Length; d++)
        {
            Game.GameDiff = (DifficultyType)d;
            SpentItems.team_ups = 2;
            SpentItems.team_weapons = 3;
            int money = Config.money;
            Game.RedFlagsCounter = d;
            m.Result.Show();
            Assert.Equal(money + prizes[d] + 53, Config.money);
            Assert.Equal("你获得了 " + prizes[d] + "$ 奖励: 53$", m.AwardText.text);
        }
        Assert.Equal(0 + 1 + 2 + 3 + 4, PlayerPrefs.GetInt("SaveScoreSurvival"));
        Assert.Equal(0, PlayerPrefs.GetInt("SaveScoreDeathMath"));

        Game.gameMode = 0;
        Game.BlueFlagsCounter = 9;
        int before = Config.money;
        m.Result.Show();
        Assert.Equal("红方胜利", m.Caption.text);
        Assert.Equal(before, Config.money);
    }

    [Fact]
    public void TheRedTeamTakesItsRolesFromTheTacticAndItsShipsAndArmsFromTheSettings()
    {
        BuildMatch(0);
        Config.BigShipProbability_Attacker = 100;
        Config.BigShipProbability = 0;
        Config.MiddleShipProbability = 100;
        Game.ProbabilityWeapon = 100;
        Game.GameQuantityWeapon = 3;
        Game.ProbabilityUpdate = 100;
        Game.GameQuantityUpdate = 2;
        var attackers = new[] { AITactics.D3_A1, AITactics.D2_A2, AITactics.D1_A3 };
        var count = new[] { 2, 3, 1 };
        for (int t = 0; t < attackers.Length; t++)
        {
            foreach (ShipBehaviour old in Game.ShipsList) Object.Destroy(old.gameObject);
            Game.ShipsList.Clear();
            m.Spawner.SpawnShips(TeamType.Red, attackers[t]);
            EngineHost.Step();
            Assert.Equal(Config.TeamSize, Game.ShipsList.Count);
            Assert.Equal(count[t], Game.ShipsList.Count(s => s.GetComponent<AICaptureEnemy>() && s.type == ShipType.Big));
            Assert.Equal(4 - count[t], Game.ShipsList.Count(s => s.GetComponent<AIGuardZone>() && s.type == ShipType.Middle));
            Assert.All(Game.ShipsList, s =>
            {
                Assert.Equal(TeamType.Red, s.team);
                Assert.NotEqual(WeaponTypeEnum.Empty, s.weaponType);
                Assert.Equal(3, s.weaponCount);
                Assert.Equal(2, s.enableUpgrades.Distinct().Count(u => u != UpgradeTypeEnum.EmptyUpgrade));
            });
        }
        Assert.Empty(EngineHost.Errors);
    }
}

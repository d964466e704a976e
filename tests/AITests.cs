using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The AI ships in a match: the attacker, the escort and the guard, and the chase they share.
/// </summary>
public class AITests : GameTest
{
    MatchScene m;

    void BuildMatch()
    {
        Game.gameMode = 0;
        EngineHost.Build(() =>
        {
            AddSettings();
            m = Match.Build();
        });
        m.Hud.SetActive(true);
        EngineHost.Step();
    }

    ShipBehaviour Spawn(TeamType team, AIType tactics, int slot, string path)
    {
        // Only team, tactics, slot and path vary between tests; the other arguments stay fixed.
        m.Spawner.Spawn(0, team, ShipType.Small, tactics, null, new UpgradeTypeEnum[0], WeaponTypeEnum.Empty, 0, slot, path);
        // Relies on Spawn appending the new ship to the end of Game.ShipsList.
        return Game.ShipsList.Last();
    }

    /// The start timer lets the ships go.
    void Go()
    {
        m.StartTimer.StartTimer();
        EngineHost.Run(7.1f);
    }

    static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

    [Fact]
    public void TheAttackerTakesTheEnemyFlagAndCarriesItHome()
    {
        BuildMatch();
        ShipBehaviour attacker = Spawn(TeamType.Red, AIType.CaptureEnemy, 0, "RedPath0");
        Go();
        EngineHost.Run(5f);
        Assert.Same(attacker, Game.RedFlagCarrier);
        Assert.False(m.BlueFlag.onPedestal);

        // Four more seconds must see the flag scored: BlueFlagsCounter at 1, the HUD reading "1
        // 0" and the flag back on its pedestal.
        EngineHost.Run(4f);
        Assert.Equal(1, Game.BlueFlagsCounter);
        Assert.Equal("1  0", m.FlagsText.text);
        Assert.True(m.BlueFlag.onPedestal);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AFlagShotDownInTheFieldIsNotTakenFromItsEmptyBase()
    {
        BuildMatch();
        ShipBehaviour carrier = Spawn(TeamType.Red, AIType.CaptureEnemy, 0, "RedPath0");
        ShipBehaviour other = Spawn(TeamType.Red, AIType.CaptureEnemy, 1, "RedPath1");
        Go();
        carrier.transform.position = Match.BlueBasePosition;
        EngineHost.Run(0.2f);
        Assert.Same(carrier, Game.RedFlagCarrier);
        carrier.transform.position = new Vector3(20, 0, 20);
        EngineHost.Run(0.1f);
        // The spot where the carrier is shot; the dropped flag must stay within 1 unit of it.
        Vector3 fell = carrier.transform.position;
        carrier.Hit(10);
        // A second red attacker on the now empty blue base must not pick the flag up, so
        // RedFlagCarrier stays null.
        other.transform.position = Match.BlueBasePosition;
        EngineHost.Run(0.2f);
        Assert.Null(Game.RedFlagCarrier);
        Assert.True(Distance(fell, m.BlueFlag.transform.position) < 1);
    }

    [Fact]
    public void TheEscortKeepsNearThePlayerAndCarriesAFlagItTakesHome()
    {
        BuildMatch();
        ShipBehaviour player = Spawn(TeamType.Blue, AIType.HumanControls, 0, "EditablePath0");
        ShipBehaviour escort = Spawn(TeamType.Blue, AIType.FollowMe, 1, "EditablePath1");
        Go();
        // At each spot the escort gets 2.5 seconds to catch up, then must stay within 16 units of
        // the player on every one of the next 100 frames.
        foreach (Vector3 at in new[] { new Vector3(24, 0, 28), new Vector3(32, 0, 8) })
        {
            player.transform.position = at;
            EngineHost.Run(2.5f);
            for (int f = 0; f < 100; f++)
            {
                EngineHost.Step();
                Assert.InRange(Distance(escort.transform.position, player.transform.position), 0, 16);
            }
        }

        escort.transform.position = Match.RedBasePosition;
        EngineHost.Run(0.2f);
        Assert.Same(escort, Game.BlueFlagCarrier);
        Assert.Equal(m.BlueFlag.transform.position, escort.GetComponent<NavMeshAgent>().destination);
        EngineHost.Run(6f);
        Assert.Equal(1, Game.RedFlagsCounter);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheGuardPatrolsItsPathsPointsInOrder()
    {
        BuildMatch();
        // Neighbouring corners are 16 units apart, so no spot lies within 7 units of two of them,
        // and each frame names at most one point.
        var points = new[] { new Vector3(16, 0, 24), new Vector3(32, 0, 24), new Vector3(32, 0, 8), new Vector3(16, 0, 8) };
        var route = new GameObject("Patrol");
        foreach (Vector3 point in points)
        {
            var child = new GameObject("Point");
            child.transform.position = point;
            child.transform.parent = route.transform;
        }
        route.AddComponent<Path>();
        ShipBehaviour guard = Spawn(TeamType.Blue, AIType.BaseDefense, 3, "Patrol");
        Go();

        var visits = new List<int>();
        for (int f = 0; f < 600; f++)
        {
            EngineHost.Step();
            int near = System.Array.FindIndex(points, p => Distance(p, guard.transform.position) < 7);
            // Repeats are folded: frames near points 0, 0, 1, 1 and 2 give visits 0, 1 and 2, and
            // frames near no point add nothing.
            if (near >= 0 && (visits.Count == 0 || visits.Last() != near)) visits.Add(near);
        }
        Assert.Equal(new[] { 0, 1, 2, 3, 0, 1, 2, 3 }, visits.Take(8));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AGuardChasesAnEnemyNearItThoughSecondInTheListAndPastTheReturnRadiusGoesBackWhereItBegan()
    {
        BuildMatch();
        Config.AIAngeringRadius_Defense = 36;
        Config.AIAngeringReturnRadius_Defense = 400;
        // Spawned before the player, this blue ship puts the player second in the ship list.
        Spawn(TeamType.Blue, AIType.BaseDefense, 1, "BluePath1");
        ShipBehaviour player = Spawn(TeamType.Blue, AIType.HumanControls, 0, "EditablePath0");
        ShipBehaviour guard = Spawn(TeamType.Red, AIType.GuardZone, 1, "RedPath1");
        Go();
        EngineHost.Run(1.4f);
        NavMeshAgent agent = guard.GetComponent<NavMeshAgent>();

        // The player's ship comes up close, away from the guard's spawn point.
        player.transform.position = guard.transform.position + guard.transform.forward * 5;
        Vector3 began = guard.transform.position;
        // Stops once the guard is sent after the player, within 50 frames; began keeps the guard's
        // position from just before that step, where the chase starts.
        for (int f = 0; f < 50 && agent.destination != player.transform.position; f++)
        {
            began = guard.transform.position;
            EngineHost.Step();
        }
        Assert.Equal(player.transform.position, agent.destination);
        // More than 8 units from its spawn point, so going back to began can be told apart from
        // going back to the spawn.
        Assert.True(Distance(began, m.RedSpawnPoints[1].position) > 8);

        player.transform.position = new Vector3(36, 0, 4);
        for (int f = 0; f < 250 && agent.destination != began; f++) EngineHost.Step();
        Assert.Equal(began, agent.destination);
        // When the guard turns back it must be 19.5 to 22 units from began, and within 100 more
        // frames it must come within 3 units of it.
        Assert.InRange(Distance(guard.transform.position, began), 19.5f, 22f);
        float nearest = float.MaxValue;
        for (int f = 0; f < 100; f++)
        {
            EngineHost.Step();
            nearest = Mathf.Min(nearest, Distance(guard.transform.position, began));
        }
        Assert.True(nearest < 3);
    }
}

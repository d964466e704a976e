using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Puts the ships on the water: the player's team from its slots, the enemy team from a tactic,
/// and every ship again after it sinks. It sits on the GameController's object and holds the ship
/// prefabs and, for each team, a spawn point and a patrol route per slot.
/// </summary>
public class Spawner : MonoBehaviour
{
    [SerializeField]
    private GameObject SmallShip;
    [SerializeField]
    private GameObject MiddleShip;
    [SerializeField]
    private GameObject BigShip;

    [SerializeField]
    private Transform[] BlueSpawnPoints;
    [SerializeField]
    private Transform[] RedSpawnPoints;

    /// <summary>
    /// Patrol routes for guards; a route the player drew for a slot comes first.
    /// </summary>
    [SerializeField]
    private Path[] BluePaths;
    [SerializeField]
    private Path[] RedPaths;

    /// <summary>
    /// Routes by name, kept for respawns: a drawn route's object is destroyed soon after the start.
    /// </summary>
    private Dictionary<string, Path> paths = new Dictionary<string, Path>();

    /// <summary>
    /// The slot's upgrades are copied: its single-battle upgrades are cleared right after the
    /// spawn, before the ship starts.
    /// </summary>
    public void SpawnShip(TeamType team, ShipContainer shipContainer, string editablePathName)
    {
        UpgradeTypeEnum[] upgrades = (UpgradeTypeEnum[])shipContainer.upgradesInTheShip.Clone();
        Spawn(0, team, shipContainer.shipType, shipContainer.controllerType, shipContainer.shipConfig, upgrades,
            shipContainer.weaponType, shipContainer.weaponCount, shipContainer.shipIndex, editablePathName);
    }

    /// <summary>
    /// A team of Config.TeamSize ships with the roles of the tactic, as FlagParent hands them out.
    /// Ship types, weapons and upgrades are drawn by the settings' probabilities and the
    /// difficulty's numbers in Game.
    /// </summary>
    public void SpawnShips(TeamType team, AITactics tactics)
    {
        Path[] routes = team == TeamType.Red ? RedPaths : BluePaths;
        for (int i = 0; i < GameSettingsController.Config.TeamSize; i++)
        {
            AIType role = FlagParent.GetAIType(tactics, i + 1);
            WeaponTypeEnum weapon = WeaponTypeEnum.Empty;
            int weaponCount = 0;
            if (Random.Range(0, 100) < Game.ProbabilityWeapon)
            {
                weapon = (WeaponTypeEnum)Random.Range(0, (int)WeaponTypeEnum.Empty);
                weaponCount = Game.GameQuantityWeapon;
            }
            Spawn(0, team, GetRandomShip(role == AIType.CaptureEnemy), role, null, GetRandomUpgrades(),
                weapon, weaponCount, i, routes[i % routes.Length].name);
        }
    }

    /// <summary>
    /// Puts a ship on the water after delay seconds. Without a shipConfig the ship's stats come
    /// from its type and upgrades.
    /// </summary>
    public void Spawn(float delay, TeamType team, ShipType type, AIType tactics, ShipConfig shipConfig, UpgradeTypeEnum[] enableUpgrades, WeaponTypeEnum weaponType, int weaponCount, int indexShip, string pathName)
    {
        Path path = FindPath(team, indexShip, pathName);
        if (delay > 0)
        {
            StartCoroutine(SpawnLater(delay, team, type, tactics, shipConfig, enableUpgrades, weaponType, weaponCount, indexShip, pathName, path));
        }
        else
        {
            Create(team, type, tactics, shipConfig, enableUpgrades, weaponType, weaponCount, indexShip, pathName, path);
        }
    }

    private IEnumerator SpawnLater(float delay, TeamType team, ShipType type, AIType tactics, ShipConfig shipConfig, UpgradeTypeEnum[] enableUpgrades, WeaponTypeEnum weaponType, int weaponCount, int indexShip, string pathName, Path path)
    {
        yield return new WaitForSeconds(delay);
        Create(team, type, tactics, shipConfig, enableUpgrades, weaponType, weaponCount, indexShip, pathName, path);
    }

    private void Create(TeamType team, ShipType type, AIType tactics, ShipConfig shipConfig, UpgradeTypeEnum[] enableUpgrades, WeaponTypeEnum weaponType, int weaponCount, int indexShip, string pathName, Path path)
    {
        Transform[] points = team == TeamType.Red ? RedSpawnPoints : BlueSpawnPoints;
        Transform point = points[indexShip % points.Length];
        GameObject prefab = type == ShipType.Big ? BigShip : type == ShipType.Middle ? MiddleShip : SmallShip;
        GameObject ship = (GameObject)Instantiate(prefab, point.position, point.rotation);

        // A sunk ship's config may have gone with its wreck.
        if (shipConfig == null)
        {
            shipConfig = ship.AddComponent<ShipConfig>();
            shipConfig.GetShipConfigurationsByShipTypeForSpawn(type);
            foreach (UpgradeTypeEnum upgrade in enableUpgrades)
            {
                shipConfig.AddConfigParameterByUpgradeForSpawn(upgrade);
            }
        }

        ShipBehaviour shipBehaviour = ship.GetComponent<ShipBehaviour>();
        shipBehaviour.team = team;
        shipBehaviour.type = type;
        shipBehaviour.indexShip = indexShip;
        shipBehaviour.pathName = pathName;
        shipBehaviour.enableUpgrades = enableUpgrades;
        shipBehaviour.weaponType = weaponType;
        shipBehaviour.weaponCount = weaponCount;
        shipBehaviour.maxWeaponCount = team == TeamType.Red ? weaponCount : GameSettingsController.Config[indexShip].maxWeaponCount;
        shipBehaviour.shipConfig = shipConfig;
        shipBehaviour.MaxHitPoints = shipConfig.HitPoints;
        shipBehaviour.MaxSpeed = shipConfig.MaxSpeed;
        shipBehaviour.FireCooldown = shipConfig.FireCooldown;
        shipBehaviour.ProjectileSpeed = shipConfig.BulletSpeed;

        if (tactics == AIType.RandomTactics)
        {
            AIType[] roles = { AIType.CaptureEnemy, AIType.FollowMe, AIType.BaseDefense };
            tactics = roles[Random.Range(0, roles.Length)];
        }
        shipBehaviour.tactics = tactics;
        switch (tactics)
        {
            case AIType.HumanControls:
                ship.AddComponent<HumanControls>();
                break;
            case AIType.CaptureEnemy:
                ship.AddComponent<AICaptureEnemy>();
                break;
            case AIType.FollowMe:
                ship.AddComponent<AIFollowMe>();
                break;
            default:
                ship.AddComponent<AIGuardZone>().path = path;
                break;
        }

        Game.ShipsList.Add(shipBehaviour);
    }

    /// <summary>
    /// The route a slot's player drew is turned into a Path the first time; otherwise the team's
    /// route for the slot.
    /// </summary>
    private Path FindPath(TeamType team, int indexShip, string pathName)
    {
        Path path = null;
        if (pathName != null && paths.TryGetValue(pathName, out path))
        {
            return path;
        }
        GameObject route = pathName == null ? null : GameObject.Find(pathName);
        if (route != null)
        {
            EditablePath drawn = route.GetComponent<EditablePath>();
            if (drawn != null)
            {
                drawn.ConvertToPath();
            }
            path = route.GetComponent<Path>();
        }
        if (path == null)
        {
            Path[] routes = team == TeamType.Red ? RedPaths : BluePaths;
            path = routes[indexShip % routes.Length];
        }
        if (pathName != null)
        {
            paths[pathName] = path;
        }
        return path;
    }

    private ShipType GetRandomShip(bool attacker)
    {
        int big = attacker ? GameSettingsController.Config.BigShipProbability_Attacker : GameSettingsController.Config.BigShipProbability;
        int middle = attacker ? GameSettingsController.Config.MiddleShipProbability_Attacker : GameSettingsController.Config.MiddleShipProbability;
        int roll = Random.Range(0, 100);
        if (roll < big)
        {
            return ShipType.Big;
        }
        return roll < big + middle ? ShipType.Middle : ShipType.Small;
    }

    /// <summary>
    /// Game.GameQuantityUpdate slots, each fitted with a chance of Game.ProbabilityUpdate percent;
    /// an upgrade type sits in one slot only.
    /// </summary>
    private UpgradeTypeEnum[] GetRandomUpgrades()
    {
        UpgradeTypeEnum[] upgrades = new UpgradeTypeEnum[Game.GameQuantityUpdate];
        for (int i = 0; i < upgrades.Length; i++)
        {
            upgrades[i] = UpgradeTypeEnum.EmptyUpgrade;
        }
        for (int i = 0; i < upgrades.Length; i++)
        {
            if (Random.Range(0, 100) >= Game.ProbabilityUpdate)
            {
                continue;
            }
            UpgradeTypeEnum upgrade;
            do
            {
                upgrade = (UpgradeTypeEnum)Random.Range(0, (int)UpgradeTypeEnum.EmptyUpgrade);
            }
            while (System.Array.IndexOf(upgrades, upgrade) >= 0);
            upgrades[i] = upgrade;
        }
        return upgrades;
    }
}

/*
 * Holds the player's inventory and the shop's price and description tables as public dictionaries
 * on one static instance. Awake registers the instance and builds only the ship view table. Every
 * other dictionary stays null until its public Init method is called. Each Init method builds a
 * fresh dictionary from GameSettingsController.Config or from fixed strings and replaces the old
 * one, so edits made to a dictionary since its last Init are lost when it is rebuilt.
 * InitAvailableShipDictionary reads shipShopStateDictionary, so InitShipShopStateDictionary has to
 * run before it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// keeps all the actual number of your items, upgrades, available vehicles etc
/// </summary>
public class AllItemsContainer : MonoBehaviour  
{
    /// <summary>
    /// Set by the first Awake to run; later copies are destroyed.
    /// </summary>
    public static AllItemsContainer instance;

    #region [ public propertis ]
    /// <summary>
    /// For each ship, four config stats in a fixed order: index 0 MaxSpeed, 1 FireCooldown, 2
    /// HitPoints, 3 Bombs.
    /// </summary>
    public Dictionary<ShipType, float[]> shipViewConfigDictionary;
    /// <summary>
    /// Built from the same Purchased flags as shipShopStateDictionary, but it is a separate
    /// dictionary, so changing one leaves the other as it was.
    /// </summary>
    public Dictionary<ShipType, bool> shipPurchasedStateDictionary;
    /// <summary>
    /// Holds only ships whose shop state was true when InitAvailableShipDictionary last ran, so
    /// every value in it is true.
    /// </summary>
    public Dictionary<ShipType, bool> availableShipDictionary;
    public Dictionary<WeaponTypeEnum, int> weaponInTheBagCountDictionary; 
    public Dictionary<UpgradeTypeEnum, int> upgradeInTheBagCountDictionary; 
    public Dictionary<WeaponTypeEnum, int> weaponShopCostDictionary;
    public Dictionary<WeaponTypeEnum, string> weaponShopDescriptionDictionary;
    public Dictionary<UpgradeTypeEnum, int> upgradeShopCostDictionary;
    public Dictionary<UpgradeTypeEnum, string> upgradeShopDescriptionDictionary;
    /// <summary>
    /// Keyed by a literal string instead of an enum. itemShopDescriptionDictionary uses the same
    /// literal, so a lookup must match it exactly.
    /// </summary>
    public Dictionary<string, int> itemShopCostDictionary;
    public Dictionary<string, string> itemShopDescriptionDictionary;
    public Dictionary<ShipType, int> shipShopCostDictionary;
    public Dictionary<ShipType, bool> shipShopStateDictionary;
    /// <summary>
    /// A plain counter kept apart from the dictionaries; no Init method here sets it, so it starts
    /// at 0.
    /// </summary>
    public int lifeCountInTheBag {get; set;}

    #endregion

    #region [ methods ]
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // DestroyImmediate removes only this component, not its GameObject.
            DestroyImmediate(this);
        }
        InitShipViewConfigDictionary();
    }

    private void InitShipViewConfigDictionary()
    {
        // GetShipData is called four times per ship, once per stat, and each result is stored as a
        // float.
        shipViewConfigDictionary = new Dictionary<ShipType, float[]>(){
            {ShipType.Small, new float[]{GameSettingsController.Config.GetShipData(ShipType.Small).MaxSpeed, GameSettingsController.Config.GetShipData(ShipType.Small).FireCooldown, GameSettingsController.Config.GetShipData(ShipType.Small).HitPoints, GameSettingsController.Config.GetShipData(ShipType.Small).Bombs}},
            {ShipType.Middle, new float[]{GameSettingsController.Config.GetShipData(ShipType.Middle).MaxSpeed, GameSettingsController.Config.GetShipData(ShipType.Middle).FireCooldown, GameSettingsController.Config.GetShipData(ShipType.Middle).HitPoints, GameSettingsController.Config.GetShipData(ShipType.Middle).Bombs}},
            {ShipType.Big, new float[]{GameSettingsController.Config.GetShipData(ShipType.Big).MaxSpeed, GameSettingsController.Config.GetShipData(ShipType.Big).FireCooldown, GameSettingsController.Config.GetShipData(ShipType.Big).HitPoints, GameSettingsController.Config.GetShipData(ShipType.Big).Bombs}}
        };
    }

    public void InitWeaponInTheBagCountDictionary()
    {
        // Counts are copied from Config when this runs, so later changes to those Config fields
        // reach the dictionary only when it is rebuilt.
        weaponInTheBagCountDictionary = new Dictionary<WeaponTypeEnum, int>(){
            {WeaponTypeEnum.Missile, GameSettingsController.Config.myRockets},
            {WeaponTypeEnum.IceCube, GameSettingsController.Config.myIceCube},
            {WeaponTypeEnum.Nitro, GameSettingsController.Config.myNitro},
            {WeaponTypeEnum.SuperTorpedo, GameSettingsController.Config.myTorpedo}
        };
    }

    public void InitUpgradeInTheBagCounDictionary()
    {
        upgradeInTheBagCountDictionary = new Dictionary<UpgradeTypeEnum, int>(){
            {UpgradeTypeEnum.LightArmor, GameSettingsController.Config.lightArmorCount},
            {UpgradeTypeEnum.GunPump, GameSettingsController.Config.gunPumpCount},
            {UpgradeTypeEnum.ShellAccelerator, GameSettingsController.Config.shellAcceleratorCount},
            {UpgradeTypeEnum.LightTurbine, GameSettingsController.Config.lightTurbineCount},
            {UpgradeTypeEnum.MineSwepper, GameSettingsController.Config.mineSwepperCount},
            {UpgradeTypeEnum.StableHeavyArmor, GameSettingsController.Config.stableHeavyArmorCount},
            {UpgradeTypeEnum.StableLightArmor, GameSettingsController.Config.stableLightArmorCount},
            {UpgradeTypeEnum.StableTurbine, GameSettingsController.Config.stableTurbineCount}
        };
    }

    public void InitShipPurchasedStateDictionary()
    {
        shipPurchasedStateDictionary = new Dictionary<ShipType, bool>(){
            {ShipType.Small, GameSettingsController.Config.GetShipData(ShipType.Small).Purchased},
            {ShipType.Middle, GameSettingsController.Config.GetShipData(ShipType.Middle).Purchased},
            {ShipType.Big, GameSettingsController.Config.GetShipData(ShipType.Big).Purchased}
        };
    }

    public void InitShipShopCostDictionary()
    {
        shipShopCostDictionary = new Dictionary<ShipType, int>(){
            {ShipType.Small, GameSettingsController.Config.KaterCost},
            {ShipType.Middle, GameSettingsController.Config.SubmarineCost},
            {ShipType.Big, GameSettingsController.Config.LinkorCost}
        };
    }

    public void InitShipShopStateDictionary()
    {
        shipShopStateDictionary = new Dictionary<ShipType, bool>(){
            {ShipType.Small, GameSettingsController.Config.GetShipData(ShipType.Small).Purchased},
            {ShipType.Middle, GameSettingsController.Config.GetShipData(ShipType.Middle).Purchased},
            {ShipType.Big, GameSettingsController.Config.GetShipData(ShipType.Big).Purchased}
        };
    }

    public void InitUpgradeShopCostDictionary()
    {
        // Covers the same eight upgrade keys as upgradeInTheBagCountDictionary and
        // upgradeShopDescriptionDictionary, so a key found in one is found in the others.
        upgradeShopCostDictionary = new Dictionary<UpgradeTypeEnum, int>(){
            {UpgradeTypeEnum.LightArmor, GameSettingsController.Config.lightArmorCost},
            {UpgradeTypeEnum.GunPump, GameSettingsController.Config.gunPumpCost},
            {UpgradeTypeEnum.ShellAccelerator, GameSettingsController.Config.shellAcceleratorCost},
            {UpgradeTypeEnum.LightTurbine, GameSettingsController.Config.lightTurbineCost},
            {UpgradeTypeEnum.MineSwepper, GameSettingsController.Config.mineSwepperCost},
            {UpgradeTypeEnum.StableHeavyArmor, GameSettingsController.Config.stableHeavyArmorCost},
            {UpgradeTypeEnum.StableLightArmor, GameSettingsController.Config.stableLightArmorCost},
            {UpgradeTypeEnum.StableTurbine, GameSettingsController.Config.stableTurbineCost}
        };
    }

    public void InitItemShopCostDictionary()
    {
        itemShopCostDictionary = new Dictionary<string, int>(){
            {"生命", GameSettingsController.Config.lifeCost}
        };
    }

    public void InitItemShopDescriptionDictionary()
    {
        itemShopDescriptionDictionary = new Dictionary<string, string>(){
            {"生命", "每次战斗失败，生命会减少"}
        };
    }

    public void InitUpgradeShopDescriptionDictionary()
    {
        upgradeShopDescriptionDictionary = new Dictionary<UpgradeTypeEnum, string>(){
            {UpgradeTypeEnum.LightArmor,"在一场战斗中增强护甲。"},
            {UpgradeTypeEnum.GunPump,"在一场战斗中提高射速。"},
            {UpgradeTypeEnum.ShellAccelerator,"在一场战斗中提高炮弹速度。"},
            {UpgradeTypeEnum.LightTurbine,"在一场战斗中提高移动速度。"},
            {UpgradeTypeEnum.MineSwepper,"在一场战斗中移除敌方的水雷。"},
            {UpgradeTypeEnum.StableHeavyArmor,"大辐度永久提高护甲。"},
            {UpgradeTypeEnum.StableLightArmor,"永久提高护甲。"},
            {UpgradeTypeEnum.StableTurbine,"永久提高移动速度。"}
        };
    }

    public void InitWeaponShopCostDictionary()
    {
        // Has the same four keys as weaponInTheBagCountDictionary and
        // weaponShopDescriptionDictionary; the different listing order does not matter to a
        // dictionary.
        weaponShopCostDictionary = new Dictionary<WeaponTypeEnum, int>(){
            {WeaponTypeEnum.Missile, GameSettingsController.Config.homingMissilesCost},
            {WeaponTypeEnum.SuperTorpedo, GameSettingsController.Config.PenetrativeTorpedoCost},
            {WeaponTypeEnum.IceCube, GameSettingsController.Config.FreezingCost},
            {WeaponTypeEnum.Nitro, GameSettingsController.Config.NitroCost}
        };
    }

    public void InitWeaponShopDescriptionDictionary()
    {
        weaponShopDescriptionDictionary = new Dictionary<WeaponTypeEnum, string>(){
            {WeaponTypeEnum.Missile, "自动瞄准导弹会追踪最近的敌人。仅限水面舰艇。"},
            {WeaponTypeEnum.SuperTorpedo, "穿透众多敌人。仅限潜水艇。"},
            {WeaponTypeEnum.IceCube, "冰冻敌人，持续10秒。"},
            {WeaponTypeEnum.Nitro, "让你的速度提高10秒钟。"}
        };
    }

    public void InitAvailableShipDictionary()
    {
        availableShipDictionary = new Dictionary<ShipType, bool>();
        // Reads through the static instance rather than this, and throws if
        // shipShopStateDictionary is still null. Example: if Small is purchased and Middle and Big
        // are not, the result holds only Small.
        foreach(KeyValuePair<ShipType, bool> item in instance.shipShopStateDictionary)
        {
            if(item.Value)
            {
                // Add cannot meet a duplicate key here, since the new dictionary starts empty and
                // the source keys are unique.
                availableShipDictionary.Add(item.Key, item.Value);
            }
        }
    }
    #endregion
}

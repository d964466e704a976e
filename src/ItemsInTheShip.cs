using UnityEngine;

[System.Serializable]
// вспомогательный класс. Базируется на массиви приведенных ниже данных. ОТображает данные о наборе с которым стартует игрок.
public class ItemsInTheShip
{
    /// <summary>
    /// Describes one ship's starting loadout: its controller, its lives and weapon count with their
    /// caps, and its upgrades.
    /// </summary>
    public int shipIndex;
    public ShipType shipType;
	public AIType controller;
	
	public int lifeCount { get; set; }
	public int maxLifeCount;
	
	public WeaponTypeEnum weaponType;
	public int weaponCount { get; set; }
	public int maxWeaponCount;
	
	public bool isAlive;
	
	public UpgradeTypeEnum[] upgrades;
}

/*
 * Maps weapon, upgrade and ship enum values to display names stored in the static Game name
 * arrays; each value is tied to a fixed array index.
 */
using UnityEngine;

// Класс занимается простой функицией. Получает в метод имя типа предмета, на выходах отдает само название предмета.
public class ItemNameSelector : MonoBehaviour  
{

    public static ItemNameSelector instance{ get; private set; }


	void Awake()
	{
		// Only the first instance is kept; later ones leave instance unchanged.
		if(instance == null)
		{
			instance = this;
		}
	}

	public string GetWeaponNameByType(WeaponTypeEnum weaponType)
	{
		string weaponName = string.Empty;

		// IceCube reads index 2 and SuperTorpedo index 3, so the array order must match these
		// cases; an unlisted value returns an empty string.
		switch(weaponType)
		{
			case WeaponTypeEnum.Missile:
				weaponName = Game.weaponNames[0]; 
			break;
			
			case WeaponTypeEnum.Nitro:
				weaponName = Game.weaponNames[1]; 
			break;

			case WeaponTypeEnum.IceCube:
				weaponName = Game.weaponNames[2]; 
			break;

			case WeaponTypeEnum.SuperTorpedo:
				weaponName = Game.weaponNames[3]; 
			break;
		}
		return weaponName;
	}
	
	public string GetUpgradeNameByType(UpgradeTypeEnum upgradeType)
	{
		string upgradeName = string.Empty;
		
		// Indexes 0 to 7 of Game.upgradeNames must exist, or the matching case throws
		// IndexOutOfRangeException.
		switch(upgradeType)
		{
		case UpgradeTypeEnum.LightArmor:
			upgradeName = Game.upgradeNames[0];
			break;
			
		case UpgradeTypeEnum.GunPump:
			upgradeName = Game.upgradeNames[1];
			break;
			
		case UpgradeTypeEnum.ShellAccelerator:
			upgradeName = Game.upgradeNames[2];
			break;
			
		case UpgradeTypeEnum.LightTurbine:
			upgradeName = Game.upgradeNames[3];
			break;
			
		case UpgradeTypeEnum.MineSwepper:
			upgradeName = Game.upgradeNames[4];
			break;
			
		case UpgradeTypeEnum.StableHeavyArmor:
			upgradeName = Game.upgradeNames[5];
			break;

		case UpgradeTypeEnum.StableLightArmor:
			upgradeName = Game.upgradeNames[6];
			break;

		case UpgradeTypeEnum.StableTurbine:
			upgradeName = Game.upgradeNames[7];
			break;

		}
		return upgradeName;
	}

	public string GetShipNameByType(ShipType shipType)
	{
		string shipName = string.Empty;

		// Unlisted ship types fall through and return an empty string.
		switch(shipType)
		{
		case ShipType.Small:
			shipName = Game.shipNames[0];
			break;

		case ShipType.Middle:
			shipName = Game.shipNames[1];
			break;

		case ShipType.Big:
			shipName = Game.shipNames[2];
			break;
		}
		return shipName;
	}

}

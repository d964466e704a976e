/*
 * Resolves sprite indexes by name in two atlases held by the shared instance. Weapon and upgrade
 * sprites come from the weapon atlas, ship and life sprites from the item atlas. The name passed
 * to GetIndexByName is the enum value's name, or Life, so each enum member needs a sprite with
 * exactly that name.
 */
using UnityEngine;

public class SpriteSelector : MonoBehaviour
{


    public static SpriteSelector instance;


    [SerializeField]
    private exAtlas weaponAtlas;
    [SerializeField]
    private exAtlas itemAtlas;

    /// <summary>
    /// The first instance to wake becomes the shared one; later ones are never reached through
    /// instance.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public exAtlas GetWeaponAtlas()
    {
        return weaponAtlas;
    }

    public exAtlas GetItemAtlas()
    {
        return itemAtlas;
    }


    public int GetWeaponSpriteIndexByType(WeaponTypeEnum weaponType)
    {
        string spriteName = weaponType.ToString();
        return GetWeaponSpriteByName(spriteName);
    }

    int GetWeaponSpriteByName(string spriteName)
    {
        return GetSpriteIndexByName(weaponAtlas, spriteName);
    }

    public int GetLifeSpriteIndex()
    {

        string spriteName = "Life";
        return GetLifeSpriteByName(spriteName);
    }
    int GetLifeSpriteByName(string spriteName)
    {
        return GetSpriteIndexByName(itemAtlas, spriteName);
    }

    public int GetUpgradeSpriteIndexByType(UpgradeTypeEnum upgradeType)
    {
        string spriteName = upgradeType.ToString();
        return GetUpgradeSpriteByName(spriteName);
    }

    int GetUpgradeSpriteByName(string upgradeName)
    {
        return GetSpriteIndexByName(weaponAtlas, upgradeName);
    }

    public int GetShipSpriteIndexByType(ShipType shipType)
    {
        string spriteName = shipType.ToString();
        return GetShipSpriteByName(spriteName);
    }

    int GetShipSpriteByName(string shipName)
    {
        return GetSpriteIndexByName(itemAtlas, shipName);
    }

    int GetSpriteIndexByName(exAtlas currentAtlas, string spriteName)
    {
        return currentAtlas.GetIndexByName(spriteName);
    }
}

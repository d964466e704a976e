/*
 * Holds one team slot's ship state and writes every change of ship type, weapon, life, upgrades
 * and controller into the ItemsInTheShip record stored by GetStartValues. GetStartValues must run
 * first. It finds the NotAvailable and SelectionBoard children and stores the record that every
 * Save method writes to, so calling other methods earlier hits null references. Selecting a ship
 * type reloads ShipConfig, reapplies each non-empty upgrade and posts
 * SHIP_BAG_BUTTONS_STATE_FROM_SHIP. Weapon and life additions are capped at their maximums and
 * return the overflow, and each change redraws the matching label or sprite.
 */
using UnityEngine;

public class ShipContainer : MonoBehaviour
{


    [SerializeField]
    private exSpriteFont lifeQuantity;
    [SerializeField]
    private exSpriteFont weaponQuantity;
    [SerializeField]
    private exSprite weaponSprite;

    public ShipConfig shipConfig;

    [SerializeField]
    private ShipView shipView;
    [SerializeField]
    private UpgradeShipView upgradeShipView;

    /// <summary>
    /// Shares its array with the record's upgrades field, because GetStartValues assigns the
    /// reference, so in-place edits such as those in SubSingleUpdates change the record's array as
    /// well.
    /// </summary>
    public UpgradeTypeEnum[] upgradesInTheShip { get; set; }
    public UpgradeTypeEnum tempUpgradeInTheShip { get; set; }

    public int shipIndex { get; set; }
    public int lifeCount { get; set; }
    public int maxLifeCount { get; set; }
    public int weaponCount { get; set; }
    public int maxWeaponCount { get; set; }
    public WeaponTypeEnum weaponType { get; set; }
    public WeaponTypeEnum tempWeaponType { get; set; }
    public ShipType shipType { get; set; }
    /// <summary>
    /// Recomputed as lifeCount &gt; 0 only by GetStartValues, ChangeLifeValue and TryAddLife.
    /// </summary>
    public bool isAlive { get; set; }
    public AIType controllerType { get; set; }


    GameObject notAvailable;
    GameObject selectionBoard;

    /// <summary>
    /// Target of every Save method and of SaveControllerType, so it has to be set by GetStartValues
    /// before any of them run.
    /// </summary>
    ItemsInTheShip currentDataShip;


    void Avake()
    {
        
    }

    #region Public Methods

    /// <summary>
    /// ShipTacticsSelection sets controllerType directly, then calls this so the choice reaches the
    /// record.
    /// </summary>
    public void SaveControllerType()
    {
        currentDataShip.controller = controllerType;
    }

    public void GetStartValues(ItemsInTheShip itemsInTheShip)
    {
        notAvailable = transform.FindChild("NotAvailable").gameObject;
        selectionBoard = transform.FindChild("SelectionBoard").gameObject;

        currentDataShip = itemsInTheShip;

        shipIndex = currentDataShip.shipIndex;
        maxLifeCount = currentDataShip.maxLifeCount;
        lifeCount = currentDataShip.lifeCount;
        maxWeaponCount = currentDataShip.maxWeaponCount;
        weaponCount = currentDataShip.weaponCount;
        weaponType = currentDataShip.weaponType;
        // Pending temporary choices start empty on every load, whatever the record holds.
        tempWeaponType = WeaponTypeEnum.Empty;
        tempUpgradeInTheShip = UpgradeTypeEnum.EmptyUpgrade;

        shipType = currentDataShip.shipType;
        isAlive = lifeCount > 0;
        controllerType = currentDataShip.controller;

        upgradesInTheShip = currentDataShip.upgrades;

        ShowLifeQuantity();
        ShowWeaponInfo();

        // Upgrade sprites are drawn first. SelectShipByType then loads the type's configuration
        // and adds the upgrade parameters on top of it.
        InitUpgradesView();
        SelectShipByType(shipType);
        SaveUpgradeStates();
  

    }

    /// <summary>
    /// Order matters: the type's configuration is loaded before UpdateUpgrades adds upgrade
    /// parameters, and the notification goes out last so listeners see the new type.
    /// </summary>
    public void SelectShipByType(ShipType shipType)
    {      
        this.shipType = shipType;


        shipConfig.GetShipConfigurationsByShipType(this.shipType);
        shipView.ShowShipSpriteByType(this.shipType);
        SaveCurrentShipType(this.shipType);

        UpdateUpgrades();

        EventManager.Instance.PostNotification(EVENT_TYPE.SHIP_BAG_BUTTONS_STATE_FROM_SHIP, this);
    }

    /// <summary>
    /// Slot i shows upgradesInTheShip[i], so the array must be non-null whenever an UpgradeShipView
    /// is assigned.
    /// </summary>
    public void InitUpgradesView()
    {
        tempUpgradeInTheShip = UpgradeTypeEnum.EmptyUpgrade;
        if (upgradeShipView != null)
        {
            for (int i = 0; i < upgradesInTheShip.Length; i++)
            {
                upgradeShipView.ShowCurrentUpgradeSpriteByType(i, upgradesInTheShip[i]);
            }
            SaveUpgradeStates();
        }
        
    }



    /// <summary>
    /// EmptyUpgrade entries are skipped. When no UpgradeShipView is assigned, no upgrade reaches
    /// the config.
    /// </summary>
    private void UpdateUpgrades()
    {

        if (upgradeShipView != null)
        {

            for (int i = 0; i < upgradesInTheShip.Length; i++)
            {
                if (upgradesInTheShip[i] != UpgradeTypeEnum.EmptyUpgrade)
                {
                    shipConfig.AddConfigParameterByUpgrade(upgradesInTheShip[i]);
                }
            }
            SaveUpgradeStates();
        }


    }



    /// <summary>
    /// Clears every slot holding one of the five listed types, adds one to SpentItems.team_ups per
    /// cleared slot and redraws it; other types stay. Example: {LightArmor, EmptyUpgrade, GunPump}
    /// becomes all empty and team_ups rises by 2.
    /// </summary>
    public void SubSingleUpdates()
    {
        if (upgradesInTheShip != null)
        {
            for (int i = 0; i < upgradesInTheShip.Length; i++)
            {
                if (upgradesInTheShip[i] == UpgradeTypeEnum.LightArmor ||
                upgradesInTheShip[i] == UpgradeTypeEnum.GunPump ||
                upgradesInTheShip[i] == UpgradeTypeEnum.ShellAccelerator ||
                upgradesInTheShip[i] == UpgradeTypeEnum.LightTurbine ||
                upgradesInTheShip[i] == UpgradeTypeEnum.MineSwepper)
                {
                    upgradesInTheShip[i] = UpgradeTypeEnum.EmptyUpgrade;
                    SpentItems.team_ups++;
                    upgradeShipView.ShowCurrentUpgradeSpriteByType(i, upgradesInTheShip[i]);
                }
            }
            SaveUpgradeStates();
        }
    }

    /// <summary>
    /// The index argument is ignored. The slot moves to the next owned ship after its own.
    /// </summary>
    public void ShipSwitcher(int index)
    {
        // ShipSelector finds the current type in its list and returns the following one, wrapping
        // to the first after the last.
        shipType = ShipSelector.instance.SelectNextAvailableShip(shipType);
        SelectShipByType(shipType);
    }

    /// <summary>
    /// Decrements by one with no floor and updates the record, without redrawing the label or
    /// changing isAlive.
    /// </summary>
    public void SpendLife()
    {
        lifeCount--;
        currentDataShip.lifeCount = lifeCount;
    }

    /// <summary>
    /// A count above the maximum also reports full.
    /// </summary>
    public bool LifeIsFull()
    {
        if (lifeCount >= maxLifeCount)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool WeaponIsFull()
    {
        if (weaponCount >= maxWeaponCount)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Adds up to the free capacity and returns the part that did not fit. Example: weaponCount 3,
    /// max 5, count 4 gives total 7 and check -2, so weaponCount becomes 5 and 2 is returned; with
    /// count 1 the total 4 fits and 0 is returned.
    /// </summary>
    public int TryAddWeapon(int count)
    {
        int total = weaponCount + count;
        int check = maxWeaponCount - total;
        if (check >= 0)
        {
            weaponCount = total;
            check = 0;
        }
        else
        {
            // Since check is negative here, total + check equals maxWeaponCount.
            weaponCount = total + check;
            check = -check;
        }

        SaveCurrentWeaponToData(weaponType, weaponCount);
        ShowWeaponInfo();

        return check;
    }

    /// <summary>
    /// Clears both count and type in the container and the record, then redraws the weapon slot as
    /// empty.
    /// </summary>
    public void UnEqipAllWeapons()
    {
        weaponCount = 0;
        weaponType = WeaponTypeEnum.Empty;
        SaveCurrentWeaponToData(weaponType, weaponCount);
        ShowWeaponInfo();
    }

    #endregion

    #region Private Methods

    private void SaveCurrentWeaponToData(WeaponTypeEnum saveWeaponType,int count )
    {
        currentDataShip.weaponType = saveWeaponType;
        currentDataShip.weaponCount = count;
    }

    private void SaveCurrentShipType(ShipType shipType)
    {
        currentDataShip.shipType = shipType;
    }

    private void SaveUpgradeStates()
    {
        currentDataShip.upgrades = upgradesInTheShip;
    }
    #endregion

    #region Change In Shop Methods

    /// <summary>
    /// Sets the count outright without capping it at maxLifeCount, then derives isAlive and shows
    /// or hides the NotAvailable overlay to match.
    /// </summary>
    public void ChangeLifeValue(int LifeCount)
    {
        lifeCount = LifeCount;
        isAlive = lifeCount > 0;
        SetActiveNotAvailable(!isAlive);
        SaveLifeToData(lifeCount);
        ShowLifeQuantity();
    }

    /// <summary>
    /// Overwrites count and type without checking maxWeaponCount, and drops any pending
    /// tempWeaponType.
    /// </summary>
    public void ChangeWeaponValue(int WeaponCount, WeaponTypeEnum WeaponType)
    {
        weaponCount = WeaponCount;
        weaponType = WeaponType;
        tempWeaponType = WeaponTypeEnum.Empty;
        SaveCurrentWeaponToData(weaponType, weaponCount);
        ShowWeaponInfo();
    }
    #endregion

    #region Life Bag Panel Methods
    /// <summary>
    /// Caps the same way TryAddWeapon does. Example: lifeCount 1, max 3, count 5 gives total 6 and
    /// check -3, so lifeCount becomes 3 and 3 is returned. It also refreshes isAlive and the
    /// overlay, so adding life to a dead slot makes it available again.
    /// </summary>
    public int TryAddLife(int count)
    {
        int total = lifeCount + count;
        int check = maxLifeCount - total;
        if (check >= 0)
        {
            lifeCount = total;
            check = 0;
        }
        else
        {
            lifeCount = total + check;
            check = -check;
        }
        isAlive = lifeCount > 0;
        SetActiveNotAvailable(!isAlive);

        SaveLifeToData(lifeCount);
        ShowLifeQuantity();

       return check;
    }

    private void SaveLifeToData(int count)
    {
      currentDataShip.lifeCount = count;
    }
    #endregion

    #region Show Ship Info
    private void ShowWeaponInfo()
    {
       ShowWeaponSprite();
       ShowWeaponQuantity();
    }

    private void ShowWeaponSprite()
    {
        // The sprite is looked up under the weapon type's enum name in the weapon atlas, so Empty
        // is looked up under that name too.
        weaponSprite.SetSprite(SpriteSelector.instance.GetWeaponAtlas(), SpriteSelector.instance.GetWeaponSpriteIndexByType(weaponType), false);
    }

    private void ShowWeaponQuantity()
    {
        weaponQuantity.text = weaponCount.ToString();
    }

    private void ShowLifeQuantity()
    {
        lifeQuantity.text = lifeCount.ToString();
    }


    /// <summary>
    /// notAvailable and selectionBoard are found in GetStartValues, so both toggles work only after
    /// it.
    /// </summary>
    public void SetActiveNotAvailable(bool state)
    {
        notAvailable.SetActive(state);
    }

    public void SetActiveSelectionBoard(bool state)
    {
        selectionBoard.SetActive(state);
    }
    #endregion
}

/*
 * Holds one ship's live stats: a ShipType's ShipGameplayData is copied into ten properties,
 * upgrade effects are added or removed on top, and four of the stats are shown as text. The plain
 * methods refresh the text after each change; the ForSpawn variants make the same changes without
 * touching it. Percentage upgrades are scaled from the stored base data rather than from the
 * current value, so repeated upgrades stack additively and removing one subtracts the same amount.
 */
using UnityEngine;
using System;

public class ShipConfig : MonoBehaviour {
    #region Views
    [SerializeField]
    private exSpriteFont speedCountText;
    [SerializeField]
    private exSpriteFont minesCountText;
    [SerializeField]
    private exSpriteFont rateCountText;
    [SerializeField]
    private exSpriteFont armorCountText;
    #endregion

    #region Properties
    public float Speed { get; set; }
    public float MaxSpeed { get; set; }
    public int HitPoints { get; set; }
    public int Bombs { get; set; }
    public float RotationSpeed { get; set; }
    public float FloatingSpeed { get; set; }
    public float BulletSpeed { get; set; }
    public float FireCooldown { get; set; }
    public float AfterFireCooldown { get; set; }
    public float BombCooldown { get; set; }
    #endregion

    /// <summary>
    /// Base values kept from the last Init call. The percentage upgrades in the Add/Sub methods
    /// read it, so a GetShipConfigurations call must come first.
    /// </summary>
    ShipGameplayData shipGameplayData { get; set; }
    #region Methods

    #region GetConfig
    public void GetShipConfigurationsByShipTypeForSpawn(ShipType shipType)
    {
        // GameSettingsController.Config supplies both the per-type base data and every upgrade
        // amount used below.
        InitShipConfigForSpawn(GameSettingsController.Config.GetShipData(shipType));
    }

    public void GetShipConfigurationsByShipType(ShipType shipType)
    {
        InitShipConfig(GameSettingsController.Config.GetShipData(shipType));
    }
    #endregion

    #region InitConfig
    /// <summary>
    /// Overwrites every property, discarding any upgrade effects applied earlier, then shows the
    /// fresh values.
    /// </summary>
    private void InitShipConfig(ShipGameplayData shipGameplayData)
    {
        // Stored before the copies, so later upgrade steps scale from these base values.
        this.shipGameplayData = shipGameplayData;
        Speed = this.shipGameplayData.Speed;
        MaxSpeed = this.shipGameplayData.MaxSpeed;
        HitPoints = this.shipGameplayData.HitPoints;
        Bombs = this.shipGameplayData.Bombs;
        RotationSpeed = this.shipGameplayData.RotationSpeed;
        FloatingSpeed = this.shipGameplayData.FloatingSpeed;
        BulletSpeed = this.shipGameplayData.BulletSpeed;
        FireCooldown = this.shipGameplayData.FireCooldown;
        AfterFireCooldown = this.shipGameplayData.AfterFireCooldown;
        BombCooldown = this.shipGameplayData.BombCooldown;

        ShowTextView();
    }

    /// <summary>
    /// Also discards any earlier upgrade effects.
    /// </summary>
    private void InitShipConfigForSpawn(ShipGameplayData shipGameplayData)
    {
        this.shipGameplayData = shipGameplayData;
        Speed = this.shipGameplayData.Speed;
        MaxSpeed = this.shipGameplayData.MaxSpeed;
        HitPoints = this.shipGameplayData.HitPoints;
        Bombs = this.shipGameplayData.Bombs;
        RotationSpeed = this.shipGameplayData.RotationSpeed;
        FloatingSpeed = this.shipGameplayData.FloatingSpeed;
        BulletSpeed = this.shipGameplayData.BulletSpeed;
        FireCooldown = this.shipGameplayData.FireCooldown;
        AfterFireCooldown = this.shipGameplayData.AfterFireCooldown;
        BombCooldown = this.shipGameplayData.BombCooldown;
    }
    #endregion

    #region Add/Sub Config Parameter
    /// <summary>
    /// Matches AddConfigParameterByUpgrade case for case. MineSwepper and any other unlisted type
    /// change nothing.
    /// </summary>
    public void AddConfigParameterByUpgradeForSpawn(UpgradeTypeEnum upgradeType)
    {
        switch (upgradeType)
        {
            case UpgradeTypeEnum.LightArmor:
                // Armor bonuses are flat HP amounts from settings, not percentages.
                HitPoints = HitPoints + GameSettingsController.Config.lightArmorHP;
                break;
            case UpgradeTypeEnum.GunPump:
                FireCooldown = (float)Math.Round(FireCooldown - (shipGameplayData.FireCooldown * GameSettingsController.Config.gunPumpPercentages),2);
                break;
            case UpgradeTypeEnum.ShellAccelerator:
                BulletSpeed = (float)Math.Round(BulletSpeed + (shipGameplayData.BulletSpeed * GameSettingsController.Config.shellAcceleratorPercentages ),2);
                break;
            case UpgradeTypeEnum.LightTurbine:
                MaxSpeed = (float)Math.Round(MaxSpeed + (shipGameplayData.MaxSpeed * GameSettingsController.Config.lightTurbinePercentages),2);
                break;
            case UpgradeTypeEnum.StableHeavyArmor:
                HitPoints = HitPoints + GameSettingsController.Config.stableHeavyArmorHP;
                MaxSpeed = (float)Math.Round(MaxSpeed - (shipGameplayData.MaxSpeed * GameSettingsController.Config.stableHeavyArmorSpeedPercentages),2);
                break;
            case UpgradeTypeEnum.StableLightArmor:
                HitPoints = HitPoints + GameSettingsController.Config.stableLightArmorHP;
                break;
            case UpgradeTypeEnum.StableTurbine:
                MaxSpeed = (float)Math.Round(MaxSpeed + (shipGameplayData.MaxSpeed * GameSettingsController.Config.stableTurbinePercentages),2);
                break;
        }
    }

    public void AddConfigParameterByUpgrade(UpgradeTypeEnum upgradeType)
    {
        switch (upgradeType)
        {
            case UpgradeTypeEnum.LightArmor:
                HitPoints = HitPoints + GameSettingsController.Config.lightArmorHP;
                break;
            case UpgradeTypeEnum.GunPump:
                // Base FireCooldown 0.5 with gunPumpPercentages 0.2 gives 0.5 − 0.1 = 0.4. A
                // second GunPump gives 0.3, not 0.32, because the step always comes from the base
                // value.
                FireCooldown = (float)Math.Round(FireCooldown - (shipGameplayData.FireCooldown * GameSettingsController.Config.gunPumpPercentages), 2);
                break;
            case UpgradeTypeEnum.ShellAccelerator:
                BulletSpeed = (float)Math.Round(BulletSpeed + (shipGameplayData.BulletSpeed * GameSettingsController.Config.shellAcceleratorPercentages), 2);
                break;
            case UpgradeTypeEnum.LightTurbine:
                // Base MaxSpeed 10 with lightTurbinePercentages 0.15 adds 1.5 to give 11.5. The
                // sum is rounded to two decimals by Math.Round, which rounds halves to even by
                // default.
                MaxSpeed = (float)Math.Round(MaxSpeed + (shipGameplayData.MaxSpeed * GameSettingsController.Config.lightTurbinePercentages), 2);
                break;
            case UpgradeTypeEnum.StableHeavyArmor:
                // Heavy armor trades speed for HP: it adds stableHeavyArmorHP and subtracts a
                // share of base MaxSpeed in the same step.
                HitPoints = HitPoints + GameSettingsController.Config.stableHeavyArmorHP;
                MaxSpeed = (float)Math.Round(MaxSpeed - (shipGameplayData.MaxSpeed * GameSettingsController.Config.stableHeavyArmorSpeedPercentages), 2);
                break;
            case UpgradeTypeEnum.StableLightArmor:
                HitPoints = HitPoints + GameSettingsController.Config.stableLightArmorHP;
                break;
            case UpgradeTypeEnum.StableTurbine:
                MaxSpeed = (float)Math.Round(MaxSpeed + (shipGameplayData.MaxSpeed * GameSettingsController.Config.stableTurbinePercentages), 2);
                break;
        }
        ShowTextView();
    }

    /// <summary>
    /// Reverses AddConfigParameterByUpgrade with the same settings values.
    /// </summary>
    public void SubConfigParameterByUpgrade(UpgradeTypeEnum upgradeType)
    {
        // Each case applies the opposite sign of the matching Add case: with base MaxSpeed 10 and
        // lightTurbinePercentages 0.1, a current 12 after two turbines drops to 11.
        switch (upgradeType)
        {
            case UpgradeTypeEnum.LightArmor:
                HitPoints = HitPoints - GameSettingsController.Config.lightArmorHP;
                break;
            case UpgradeTypeEnum.GunPump:
                FireCooldown = (float)Math.Round(FireCooldown + (shipGameplayData.FireCooldown * GameSettingsController.Config.gunPumpPercentages), 2);
                break;
            case UpgradeTypeEnum.ShellAccelerator:
                BulletSpeed = (float)Math.Round(BulletSpeed - (shipGameplayData.BulletSpeed * GameSettingsController.Config.shellAcceleratorPercentages),2);
                break;
            case UpgradeTypeEnum.LightTurbine:
                MaxSpeed = (float)Math.Round(MaxSpeed - (shipGameplayData.MaxSpeed * GameSettingsController.Config.lightTurbinePercentages), 2);
                break;
            case UpgradeTypeEnum.StableHeavyArmor:
                HitPoints = HitPoints - GameSettingsController.Config.stableHeavyArmorHP;
                // Restores the speed that heavy armor took away while removing its HP.
                MaxSpeed = (float)Math.Round(MaxSpeed + (shipGameplayData.MaxSpeed * GameSettingsController.Config.stableHeavyArmorSpeedPercentages), 2);
                break;
            case UpgradeTypeEnum.StableLightArmor:
                HitPoints = HitPoints - GameSettingsController.Config.stableLightArmorHP;
                break;
            case UpgradeTypeEnum.StableTurbine:
                MaxSpeed = (float)Math.Round(MaxSpeed - (shipGameplayData.MaxSpeed * GameSettingsController.Config.stableTurbinePercentages), 2);
                break;
        }
        ShowTextView();
    }
    #endregion

    #region Updata values on View
    /// <summary>
    /// Shows MaxSpeed as speed, Bombs as mines, FireCooldown as rate and HitPoints as armor; the
    /// other properties have no text view.
    /// </summary>
    private void ShowTextView()
    {
        // Numbers use the default, culture-dependent ToString, so whole floats show without
        // decimals.
        speedCountText.text = MaxSpeed.ToString();
        minesCountText.text = Bombs.ToString();
        rateCountText.text = FireCooldown.ToString();
        armorCountText.text = HitPoints.ToString();
    }
    #endregion
    #endregion
}

/// <summary>
/// Shared enumerations used across the game for AI behaviour, difficulty, movement, UI event
/// routing, effects, game state, maps, modes, ship and team types, upgrades and weapons; several
/// are stored as byte so each value fits in one byte.
/// </summary>
public enum AITactics: byte
{
	D3_A1, D2_A2, D1_A3,
	TEST
}

public enum AIType : byte
{
	HumanControls, BaseDefense, FollowMe, CaptureEnemy, GuardZone, RandomTactics
}

public enum DifficultyType
{
	Easy, Normal, Hard, Insane, Fair
}

public enum Direction
{
    /// <summary>
    /// NONE is 0, so a default Direction value is NONE.
    /// </summary>
    NONE, RIGHT, UP, LEFT, DOWN,
    DNIWE
}

/// <summary>
/// Keys for EventManager notifications: a sender posts one of these with itself and an optional
/// parameter, and each listener registered for that key receives all three.
/// </summary>
public enum EVENT_TYPE
{
    ADD_ITEM_PANEL_CLICK, 
	ADD_WEAPON_PANEL_CLICK_FROM_SHOP,
	ADD_UPGRADE_PANEL_CLICK_FROM_SHOP,
	ADD_LIFE_PANEL_CLICK_FROM_SHOP,
	
    ADD_ITEM_BUTTON_ClICK,
    ADD_SHIP_BUTTON_CLICK,

	ADD_UPGRADES_BUTTON_CLICK,
	ADD_LIFE_BUTTON_CLICK,
	

	ASK_ABOUT_EMPTY_WEAPON_BAG,
	ASK_ABOUT_EMPTY_LIFE_BAG,
	ASK_ABOUT_COUNT_LIFE_BAG,
	ASK_ABOUT_CURRENT_WEAPON_TYPE_BAG,
	ASK_ABOUT_CURRENT_UPGRADE_TYPE_BAG,
	ASK_ABOUT_COUNT_WEAPON_BAG,

	TRY_TO_ADD_ITEM,
	TRY_TO_ADD_UPGRADE,
	TRY_TO_ADD_LIFE,
	TRY_EQUIP_SELECT_WEAPON,
	TRY_EQUIP_LIFE,

	RETURN_ITEM_TO_BAG,
	RETURN_UPGRADE_TO_BAG,
    SWITCH_TACTICS_VIEW_PANEL,
    BACK_TO_THE_MAIN_MENU,

    SHOP_ITEM_CLICK,
    SHOP_SHIP_CLICK,
    CHANGE_ITEM_VIEW_COUNT,
    CHANGE_SHIP_VIEW_STATE,

	BUY_LIFE_BUTTON_CLICK,
	BUY_WEAPON_BUTTON_CLICK,		
	BUY_SHIP_BUTTON_CLICK,
	BUY_UPGRADE_BUTTON_CLICK,

	BUY_LIFE_BUTTON_CLICK_FROM_STORAGE,
	BUY_WEAPON_BUTTON_CLICK_FROM_STORAGE,		
	BUY_SHIP_BUTTON_CLICK_FROM_STORAGE,
	BUY_UPGRADE_BUTTON_CLICK_FROM_STORAGE,
	
	
	TRY_EQUIP_SELECT_UPGRADE,
	
	SHOW_MONEY_COUNT,
	
	ADD_ITEM_TO_BAG,
	ADD_LIFE_FROM_STORE,
	ADD_SHIP_TO_BAG,
	
	SUPER_SHOP_EVENT,
	
	CHANGE_LIFE_VALUE_ON_BAG_FROM_ADD_PANEL,
	CHANGE_WEAPON_VALUE_ON_BAG_FROM_ADD_PANEL,
	CHANGE_UPGRADE_VALUE_ON_BAG_FROM_ADD_PANEL,
	SHIP_BAG_BUTTONS_STATE,
    SHIP_BAG_BUTTONS_STATE_FROM_SHIP
}

public enum ExplosionsAndEffects
{
    ExplosionShellEffect,
    HitEffect,
    SplashWaterEffect,
    GroundRockHitEffect,
    SplashMineEffect,
    ExplosionSmoke,
    ExplosionSmokeAlt,
    ExplosionWood,
    ExplosionTorpedo
}

public enum GameState
{
    GAME, PRESTART
}

public enum MapTypes
{
    MachineCity, SnowCity
}

public enum ModeTypes
{
    CTF, DeathMatch, Survival
}

public enum ShipType : byte
{
    Small,
    Middle,
    Big
}

// Types of teams
public enum TeamType : byte
{
    /// <summary>
    /// Red starts at 1 rather than 0, so a default TeamType value matches no named team.
    /// </summary>
    Red = 1,
    Blue = 2,
    
    NULL =3
}

/// <summary>
/// Other code relies on these positions: LightArmor is 0 through StableTurbine at 7, matching
/// upgrade array slots and shop button indices.
/// </summary>
public enum UpgradeTypeEnum : byte
{
    LightArmor,
    GunPump,
    ShellAccelerator,
    LightTurbine,
    MineSwepper,
    StableHeavyArmor,
    StableLightArmor,
    StableTurbine,
    EmptyUpgrade
}

public enum WeaponTypeEnum : byte
{
    Missile,
    Nitro,
    SuperTorpedo,
	IceCube,
    Empty
}

/*
 * Holds the game's tunable settings and player progress in a GameplaySettings asset, with XML save
 * and load, plus static shared state. GameplaySettings can be copied from another instance with
 * Init, reset for a first run with SetStartValue, and written to or read from XML. GetReturnRadius
 * reads through GameSettingsController.Config rather than the instance itself. Game keeps the
 * mode, difficulty, flag counters, flag carriers and ship list in static fields that HUD and UI
 * components read each frame. Constants, SpentItems and ShipGameplayData supply fixed values, two
 * spending counters and the per-ship-type stats that GetShipData looks up.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class GameplaySettings : ScriptableObject
{
	/// <summary>
	/// Per-type stats searched by GetShipData; entry 0 is left out of the Purchased reset in
	/// SetStartValue.
	/// </summary>
	public ShipGameplayData[] Ships;
	/// <summary>
	/// One entry per team ship; SetStartValue makes index 0 the human-controlled one.
	/// </summary>
	public ItemsInTheShip[] TeamsItems;
	public bool SubmarineShootsUnderwater;
	public float BeforeRespawnDelay;
	public float InvulnerabilityTime;
	/// <summary>
	/// Prize, cost, Quantity and Probability fields are copied by Init and left untouched by
	/// SetStartValue.
	/// </summary>
	public int easyPrize;
	public int normalPrize;
	public int hardPrize;
	public int insanePrize;
	public int fairPrize;
	public ModeTypes mode;
	public DifficultyType difficulty;
	public bool isMusic;
	public bool isSound;
	/// <summary>
	/// These inventory counts, the upgrade counts, money, isMusic and isSound are what
	/// SetStartValue resets on a first start.
	/// </summary>
	public int myLifes;
	public int myRockets;
	public int myNitro;
	public int myTorpedo;
	public int myIceCube;
	public int money;
	public int lightArmorCount;
	public int gunPumpCount;
	public int shellAcceleratorCount;
	public int lightTurbineCount;
	public int mineSwepperCount;
	public int stableHeavyArmorCount;
	public int stableLightArmorCount;
	public int stableTurbineCount;
	public int lightArmorCost;
	public int gunPumpCost;
	public int shellAcceleratorCost;
	public int lightTurbineCost;
	public int mineSwepperCost;
	public int stableHeavyArmorCost;
	public int stableLightArmorCost;
	public int stableTurbineCost;
	public int moneyForAdvertising;
	public bool firstStart;
	public bool Health_Bar;
	public float Nitro_Accelerator_unit;
	public float Fast_Projectiles_unit_With_Nitro;
	public float dec_Percentage_of_speed_with_flag;
	public int homingMissilesCost;
	public int FreezingCost;
	public int PenetrativeTorpedoCost;
	public int NitroCost;
	public int LinkorCost;
	public int SubmarineCost;
	public int KaterCost;
	public int lifeCost;
	public int QuantityWeaponFAIR;
	public int QuantityWeaponEASY;
	public int QuantityWeaponNORMAL;
	public int QuantityWeaponHARD;
	public int QuantityWeaponINSANE;
	public int QuantityUpgradeFAIR;
	public int QuantityUpgradeEASY;
	public int QuantityUpgradeNORMAL;
	public int QuantityUpgradeHARD;
	public int QuantityUpgradeINSANE;
	public int ProbabilityWeaponFAIR;
	public int ProbabilityWeaponEASY;
	public int ProbabilityWeaponNORMAL;
	public int ProbabilityWeaponHARD;
	public int ProbabilityWeaponINSANE;
	public int ProbabilityUpgradeFAIR;
	public int ProbabilityUpgradeEASY;
	public int ProbabilityUpgradeNORMAL;
	public int ProbabilityUpgradeHARD;
	public int ProbabilityUpgradeINSANE;
	public int lightArmorHP;
	public int stableLightArmorHP;
	public int stableHeavyArmorHP;
	public double gunPumpPercentages;
	public double shellAcceleratorPercentages;
	public double lightTurbinePercentages;
	public double stableTurbinePercentages;
	public double stableHeavyArmorSpeedPercentages;
	/// <summary>
	/// The initializers give a fresh instance its starting values. XmlSerializer builds the object
	/// through its parameterless constructor, so any of these missing from a loaded XML keep the
	/// value shown here.
	/// </summary>
	public float ShipsDestroyingSpeed = 1f;
	public float BombReloadDelay = 0.5f;
	public int CTF_ScoreToWin = 10;
	public int DM_ScoreToWin = 20;
	public int SURV_TimeInSec = 300;
	public int BigShipProbability = 30;
	public int MiddleShipProbability = 10;
	public int BigShipProbability_Attacker = 30;
	public int MiddleShipProbability_Attacker = 10;
	public float ConsoleTraceDelay = 2f;
	public float AIBombRadius = 1000f;
	public float AIBombProbability = 60f;
	public float AIAngeringRadius_Attack = 1500f;
	public float AIAngeringReturnRadius_Attack = 2000f;
	public float AIAngeringRadius_Defense = 1500f;
	public float AIAngeringReturnRadius_Defense = 2000f;
	public float AIAngeringRadius_FollowMe = 1500f;
	public float AIAngeringReturnRadius_FollowMe = 2000f;
	public int AISubmarineMinesAttackingProbability = 70;
	public int RainyWeatherProbability = 50;
	public int TeamSize = 4;

	/// <summary>
	/// CaptureEnemy and FollowMe map to their own values, every other AI type uses the defense
	/// radius. It reads the shared Config rather than this instance.
	/// </summary>
	public float GetReturnRadius(AIType t)
	{
		switch(t)
		{
		case AIType.CaptureEnemy:
			return GameSettingsController.Config.AIAngeringReturnRadius_Attack;
		case AIType.FollowMe:
			return GameSettingsController.Config.AIAngeringReturnRadius_FollowMe;
		default:
			return GameSettingsController.Config.AIAngeringReturnRadius_Defense;
		}
	}

	/// <summary>
	/// Linear search that returns the first entry whose Type matches. With no match it returns a
	/// new instance with every field at its default (zeros and false), not null. Ships must not be
	/// null, since foreach over a null array throws.
	/// </summary>
	public ShipGameplayData GetShipData(ShipType type)
	{
		foreach(ShipGameplayData data in Ships)
		{
			if(data.Type == type)
			{
				return data;
			}
		}
		return new ShipGameplayData();
	}

	public ItemsInTheShip[] ReturnShips()
	{
		if(TeamsItems != null)
		{
			return TeamsItems;
		}
		// A missing array surfaces as an explicit NullReferenceException rather than a null
		// return, so callers never receive null from here.
		throw new System.NullReferenceException();
	}

	public void SetStartValue()
	{
		// Resets happen only on a first start; firstStart is cleared afterwards either way, so
		// later calls change nothing else.
		if(firstStart)
		{
			// Starting money is 9999; all consumable and upgrade counts go to zero, and music and
			// sound are switched on.
			money = 9999;
			myLifes = 0;
			myNitro = 0;
			myIceCube = 0;
			myRockets = 0;
			myTorpedo = 0;
			lightArmorCount = 0;
			gunPumpCount = 0;
			shellAcceleratorCount = 0;
			mineSwepperCount = 0;
			stableTurbineCount = 0;
			stableHeavyArmorCount = 0;
			stableLightArmorCount = 0;
			lightTurbineCount = 0;
			isMusic = true;
			isSound = true;
			if(TeamsItems != null)
			{
				for(int i = 0; i < TeamsItems.Length; ++i)
				{
					TeamsItems[i].shipIndex = i;
					// Example with four team ships: index 0 becomes HumanControls and 1 to 3
					// become CaptureEnemy. Each becomes a Small ship with full lives, no weapon
					// and every upgrade slot set to EmptyUpgrade.
					TeamsItems[i].controller = (i == 0) ? AIType.HumanControls : AIType.CaptureEnemy;
					TeamsItems[i].lifeCount = TeamsItems[i].maxLifeCount;
					TeamsItems[i].weaponCount = 0;
					TeamsItems[i].weaponType = WeaponTypeEnum.Empty;
					TeamsItems[i].isAlive = true;
					TeamsItems[i].shipType = ShipType.Small;
					for(int j = 0; j < TeamsItems[i].upgrades.Length; ++j)
					{
						TeamsItems[i].upgrades[j] = UpgradeTypeEnum.EmptyUpgrade;
					}
				}
			}
			if(Ships != null)
			{
				// Starts at 1, so Ships[0] keeps its Purchased flag while every other ship is
				// marked as not purchased.
				for(int i = 1; i < Ships.Length; ++i)
				{
					Ships[i].Purchased = false;
				}
			}
		}
		firstStart = false;
	}

	public ItemsInTheShip this[int index]
	{
		get
		{
			// No check of its own: a bad index throws IndexOutOfRangeException, and a null
			// TeamsItems throws NullReferenceException.
			return TeamsItems[index];
		}
	}

	/// <summary>
	/// Builds new arrays and then assigns each element. ShipGameplayData is a class, so both
	/// settings objects share the same ship entries, and a change to one ship's stats shows in
	/// both. Both source arrays must be non-null. The other fields are assigned one by one, so a
	/// field added to the class needs its own line here to be copied.
	/// </summary>
	public void Init(GameplaySettings source)
	{
		Ships = new ShipGameplayData[source.Ships.Length];
		for(int i = 0; i < Ships.Length; ++i)
		{
			Ships[i] = source.Ships[i];
		}
		TeamsItems = new ItemsInTheShip[source.TeamsItems.Length];
		for(int i = 0; i < TeamsItems.Length; ++i)
		{
			TeamsItems[i] = source.TeamsItems[i];
		}
		SubmarineShootsUnderwater = source.SubmarineShootsUnderwater;
		BeforeRespawnDelay = source.BeforeRespawnDelay;
		InvulnerabilityTime = source.InvulnerabilityTime;
		ShipsDestroyingSpeed = source.ShipsDestroyingSpeed;
		BombReloadDelay = source.BombReloadDelay;
		CTF_ScoreToWin = source.CTF_ScoreToWin;
		DM_ScoreToWin = source.DM_ScoreToWin;
		SURV_TimeInSec = source.SURV_TimeInSec;
		BigShipProbability = source.BigShipProbability;
		MiddleShipProbability = source.MiddleShipProbability;
		BigShipProbability_Attacker = source.BigShipProbability_Attacker;
		MiddleShipProbability_Attacker = source.MiddleShipProbability_Attacker;
		ConsoleTraceDelay = source.ConsoleTraceDelay;
		AIBombRadius = source.AIBombRadius;
		AIBombProbability = source.AIBombProbability;
		AIAngeringRadius_Attack = source.AIAngeringRadius_Attack;
		AIAngeringReturnRadius_Attack = source.AIAngeringReturnRadius_Attack;
		AIAngeringRadius_Defense = source.AIAngeringRadius_Defense;
		AIAngeringReturnRadius_Defense = source.AIAngeringReturnRadius_Defense;
		AIAngeringRadius_FollowMe = source.AIAngeringRadius_FollowMe;
		AIAngeringReturnRadius_FollowMe = source.AIAngeringReturnRadius_FollowMe;
		AISubmarineMinesAttackingProbability = source.AISubmarineMinesAttackingProbability;
		RainyWeatherProbability = source.RainyWeatherProbability;
		TeamSize = source.TeamSize;
		isMusic = source.isMusic;
		isSound = source.isSound;
		myLifes = source.myLifes;
		myRockets = source.myRockets;
		myNitro = source.myNitro;
		myTorpedo = source.myTorpedo;
		myIceCube = source.myIceCube;
		money = source.money;
		moneyForAdvertising = source.moneyForAdvertising;
		firstStart = source.firstStart;
		Health_Bar = source.Health_Bar;
		Nitro_Accelerator_unit = source.Nitro_Accelerator_unit;
		Fast_Projectiles_unit_With_Nitro = source.Fast_Projectiles_unit_With_Nitro;
		dec_Percentage_of_speed_with_flag = source.dec_Percentage_of_speed_with_flag;
		mode = source.mode;
		difficulty = source.difficulty;
		easyPrize = source.easyPrize;
		normalPrize = source.normalPrize;
		hardPrize = source.hardPrize;
		insanePrize = source.insanePrize;
		fairPrize = source.fairPrize;
		lightArmorCount = source.lightArmorCount;
		gunPumpCount = source.gunPumpCount;
		shellAcceleratorCount = source.shellAcceleratorCount;
		lightTurbineCount = source.lightTurbineCount;
		mineSwepperCount = source.mineSwepperCount;
		stableHeavyArmorCount = source.stableHeavyArmorCount;
		stableLightArmorCount = source.stableLightArmorCount;
		stableTurbineCount = source.stableTurbineCount;
		lightArmorCost = source.lightArmorCost;
		gunPumpCost = source.gunPumpCost;
		shellAcceleratorCost = source.shellAcceleratorCost;
		lightTurbineCost = source.lightTurbineCost;
		mineSwepperCost = source.mineSwepperCost;
		stableHeavyArmorCost = source.stableHeavyArmorCost;
		stableLightArmorCost = source.stableLightArmorCost;
		stableTurbineCost = source.stableTurbineCost;
		lifeCost = source.lifeCost;
		QuantityWeaponFAIR = source.QuantityWeaponFAIR;
		QuantityWeaponEASY = source.QuantityWeaponEASY;
		QuantityWeaponNORMAL = source.QuantityWeaponNORMAL;
		QuantityWeaponHARD = source.QuantityWeaponHARD;
		QuantityWeaponINSANE = source.QuantityWeaponINSANE;
		QuantityUpgradeFAIR = source.QuantityUpgradeFAIR;
		QuantityUpgradeEASY = source.QuantityUpgradeEASY;
		QuantityUpgradeNORMAL = source.QuantityUpgradeNORMAL;
		QuantityUpgradeHARD = source.QuantityUpgradeHARD;
		QuantityUpgradeINSANE = source.QuantityUpgradeINSANE;
		ProbabilityWeaponFAIR = source.ProbabilityWeaponFAIR;
		ProbabilityWeaponEASY = source.ProbabilityWeaponEASY;
		ProbabilityWeaponNORMAL = source.ProbabilityWeaponNORMAL;
		ProbabilityWeaponHARD = source.ProbabilityWeaponHARD;
		ProbabilityWeaponINSANE = source.ProbabilityWeaponINSANE;
		ProbabilityUpgradeFAIR = source.ProbabilityUpgradeFAIR;
		ProbabilityUpgradeEASY = source.ProbabilityUpgradeEASY;
		ProbabilityUpgradeNORMAL = source.ProbabilityUpgradeNORMAL;
		ProbabilityUpgradeHARD = source.ProbabilityUpgradeHARD;
		ProbabilityUpgradeINSANE = source.ProbabilityUpgradeINSANE;
		homingMissilesCost = source.homingMissilesCost;
		FreezingCost = source.FreezingCost;
		PenetrativeTorpedoCost = source.PenetrativeTorpedoCost;
		NitroCost = source.NitroCost;
		KaterCost = source.KaterCost;
		SubmarineCost = source.SubmarineCost;
		LinkorCost = source.LinkorCost;
		lightArmorHP = source.lightArmorHP;
		stableLightArmorHP = source.stableLightArmorHP;
		stableHeavyArmorHP = source.stableHeavyArmorHP;
		gunPumpPercentages = source.gunPumpPercentages;
		shellAcceleratorPercentages = source.shellAcceleratorPercentages;
		lightTurbinePercentages = source.lightTurbinePercentages;
		stableTurbinePercentages = source.stableTurbinePercentages;
		stableHeavyArmorSpeedPercentages = source.stableHeavyArmorSpeedPercentages;
	}

	public bool Save()
	{
		// Writes to a fixed file name under Application.persistentDataPath; FileMode.Create
		// truncates an existing file before writing.
		string path = Application.persistentDataPath + "/_GameplaySettings.xml";
		bool result = true;
		XmlSerializer serializer = new XmlSerializer(typeof(GameplaySettings));
		try
		{
			using(FileStream stream = new FileStream(path, FileMode.Create))
			{
				serializer.Serialize(stream, this);
			}
		}
		catch
		{
			// Any failure, whether opening the file or serializing, is reported only as false; the
			// exception itself is dropped.
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Works like Save() but with a caller-chosen path, and likewise returns false on any failure.
	/// </summary>
	public bool Save(string path)
	{
		bool result = true;
		XmlSerializer serializer = new XmlSerializer(typeof(GameplaySettings));
		try
		{
			using(FileStream stream = new FileStream(path, FileMode.Create))
			{
				serializer.Serialize(stream, this);
			}
		}
		catch
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Has no exception handling: a missing file (FileMode.Open), malformed XML or a non-matching
	/// root element throws to the caller. The as cast yields null only if the deserialized object
	/// is not a GameplaySettings.
	/// </summary>
	public static GameplaySettings Load(string path)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(GameplaySettings));
		using(FileStream stream = new FileStream(path, FileMode.Open))
		using(XmlReader reader = XmlReader.Create(stream, SafeReaderSettings()))
		{
			return serializer.Deserialize(reader) as GameplaySettings;
		}
	}

	/// <summary>
	/// Works like Load but parses XML held in a string, with the same reader settings.
	/// </summary>
	public static GameplaySettings LoadFromText(string text)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(GameplaySettings));
		using(XmlReader reader = XmlReader.Create(new StringReader(text), SafeReaderSettings()))
		{
			return serializer.Deserialize(reader) as GameplaySettings;
		}
	}

	private static XmlReaderSettings SafeReaderSettings()
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		// With no resolver, the reader does not fetch external DTDs or entities named in the XML,
		// so loading reads only the given file or text.
		settings.XmlResolver = null;
		return settings;
	}
}

public static  class Constants
{
	
	/// <summary>
	/// Vector3 and Vector2 cannot be const in C#, so these are mutable static fields that any code
	/// could reassign.
	/// </summary>
	public static Vector3 CameraOffset= new Vector3(0, 30, -15);
	public static Vector3 Vector3Exception = new Vector3(-100500,-100500,-100500);
	public static Vector2 Vector2Exception = new Vector2(-100500,-100500);
	
	public const string FireHelper = "FireHelper";
	public const string FireHelper2 = "FireHelper2";

	public const string BombHelper = "BombHelper";
	
	public const float OnWater = .7447718f;
	public const float UnderWater = -2.3447719f;
	public const float MagicGridNumber = 0.1f;
	public const float MagicNumber = .1f;
    
}
 

 public static  class SpentItems
{
	public static int team_ups=0; 
	
	public static int team_weapons=0; 
	
	/// <summary>
	/// Sets both counters back to zero; call it wherever a fresh count is needed.
	/// </summary>
	public static void ResetValues ()
	{
		team_weapons = 0; 
		team_ups=0;
	}
}

/// <summary>
/// Static fields last for the whole app session and survive scene loads, so counters, carriers and
/// flags stay set until code resets them.
/// </summary>
public static class Game
{
	
	
	public static DifficultyType GameDiff;
	
	
	
	/// <summary>
	/// HUDFlags compares both counters with CTF_ScoreToWin or DM_ScoreToWin, depending on the mode,
	/// and shows them as blue then red.
	/// </summary>
	public static int RedFlagsCounter=0;
	
	public static int BlueFlagsCounter=0;
	// переменные для рандомных бонусов (влияющих на сложность)
	public static int GameQuantityWeapon=0;
	public static int GameQuantityUpdate = 0;

	public static int ProbabilityWeapon = 0;
	public static int ProbabilityUpdate = 0;
	
	/// <summary>
	/// Holds a ModeTypes value as an int. Callers compare it with (int)ModeTypes casts, and
	/// HUDFlagsIco uses its decimal text as a child name.
	/// </summary>
	public static int gameMode=0;
	
	
	
	public static bool reload=false;
	public static bool returnFromMenu=false;

	public static bool isBigShips = false;
	
	
	/// <summary>
	/// A non-null carrier makes GetCurrentFlagHolder report that team.
	/// </summary>
	public static ShipBehaviour RedFlagCarrier = null;
	public static ShipBehaviour BlueFlagCarrier = null;
	
	public static bool IsStartGame = false;
	
	public static List<ShipBehaviour> ShipsList = new List<ShipBehaviour>();

	
	public static string[] weaponNames = new string[] 
	{
		"自导导弹","加速剂","冰冻","穿透鱼雷",
		"Empty"
	};
	
	public static string[] upgradeNames = new string[] 
	{
		"轻型装甲","提高射速",
		"加快炮弹飞行速度", "轻型涡轮", "扫雷器",
		"稳定重型装甲", "稳定轻型装甲", "稳定涡轮"
	};
	
	 public static string[] shipNames = new string[] 
	{
		"小型快艇","隐藏潜艇","双炮巡洋舰"
	};
	
	 public static string[] tacticsViewNames = new string[] 
	{
		"攻击","跟着我","防御","随机"
	};
	
	public static string[] mapNames = new string[] {"机械之城",};
	
	public static string[] modeNames = new string[] {"夺旗模式","歼敌模式","生存模式"};
	
	public static string[] diffNames = new string[] { "简单","普通","困难", "疯狂","乱斗" };

	
	
 	
	public static TeamType GetCurrentFlagHolder() {
		// Red is checked first, so if both carriers are set the result is Red. With neither set it
		// is TeamType.NULL, which HUDFlagAnim treats as not held by its team.
		if(RedFlagCarrier != null) {
			return TeamType.Red;
		} else if(BlueFlagCarrier != null) {
			return TeamType.Blue;
		} else {
			return TeamType.NULL;
		}
	}

	public static AITactics GetRandomTactics()
	{
		// The int overload of Random.Range excludes the upper bound, so only the first three
		// tactics (0..2) are returned. AITactics.TEST is never picked here.
		return((AITactics)Random.Range(0, 3));
	}
	
	

}

/// <summary>
/// Serializable so it can be stored inside GameplaySettings.Ships; GetShipData matches entries by
/// Type and takes the first match.
/// </summary>
[System.Serializable]
public class ShipGameplayData
{
	public ShipType Type;
	public float Speed;
	public float MaxSpeed;
	public int HitPoints;
	public int Bombs;
	public float RotationSpeed;
	public float FloatingSpeed;
	public float BulletSpeed;
	public float FireCooldown;
	public float AfterFireCooldown;
	public float AfterFireSlowdown;
	public float BombCooldown;
	public float WeaponFireCooldown;
	public float WeaponAfterFireCooldown;
	public float WeaponSpeed;
	/// <summary>
	/// Cleared by SetStartValue on a first start for every entry except Ships[0].
	/// </summary>
	public bool Purchased;
}

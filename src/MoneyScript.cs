/*
 * Keeps the player's coin count in memory, loads it from the shared config in Start and writes it
 * back to the config after every change. It survives scene loads.
 */
using UnityEngine;

public class MoneyScript : MonoBehaviour 
{
	private int money;
	private static MoneyScript _instance = null;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
        // Every Awake overwrites _instance, so the last copy to wake wins.
        _instance = this;
	}

    void Start()
	{
		InitMoney();
	}

	public void InitMoney()
	{
		// Reads GameSettingsController.Config, which that controller assigns in its Awake.
		money = GameSettingsController.Config.money;
	}

	public static MoneyScript Instance
	{
		get 
		{
			return _instance;
		}
	}

	public int Money // вернем количество денег
	{
		get
		{
			return money;
		}	
	}
	
	public void AddMoney(int countCoins)
	{
		money += countCoins;
		SaveMoney();
	}
	
	public void SubMoney(int countCoins)
	{
		// A cost larger than the balance leaves money unchanged: 100 coins minus 150 stays 100.
		if( money >= countCoins)
		{
		money -= countCoins;
		}
        if( money <= 0)
        {
            money = 0;
        }
		SaveMoney();
	}
	
	/// <summary>
	/// Updates only the in-memory config; GameSettingsController writes it to disk on quit or level
	/// load.
	/// </summary>
	private void SaveMoney()
	{		
		GameSettingsController.Config.money = money;
	}
}

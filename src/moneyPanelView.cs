/*
 * Shows the player's money: draws the balance at Start and, on each SHOW_MONEY_COUNT notification,
 * has MoneyScript reinitialise its money before reading and drawing it again.
 */
using UnityEngine;

public class moneyPanelView : MonoBehaviour
{
	[SerializeField]
	private exSpriteFont moneyCount;
	
	[SerializeField]
	private exSpriteFont superMoneyCount;

	private int money;
	
	private int super_money;

    public int Money
    {
        get { return money; }
    }
	
	void Awake()
	{
		EventManager.Instance.AddListener(EVENT_TYPE.SHOW_MONEY_COUNT, ShowMoneyCountHandler);
	}
	
	void Start()
	{
		ShowMoneyCount();
	}
	
	private void ShowMoneyCountHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
	{        
		MoneyScript.Instance.InitMoney();
		
		ShowMoneyCount();
	}
	
	private void ShowMoneyCount()
	{
		// The cached value also backs the Money property.
		money = MoneyScript.Instance.Money;
		
		moneyCount.text = money.ToString();
	}
	
	
}

/*
 * Handles the premium shop: SuperShopEventer turns exit and buy clicks into panel changes and a
 * SUPER_SHOP_EVENT notification, SuperShopScript answers that event by starting a payment through
 * the SDK, and the SDK later calls payResult with a JSON message. A successful result either adds
 * in-game money and refreshes the money display or grants lives through ADD_LIFE_FROM_STORE.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

using com.dataeye.apptutti.supersdk;

public class SuperShopEventer : MonoBehaviour
{
    public void ExitButtonClick()
    {
       // Reverses the EnableDel(false) call made when the panel is opened.
       DisableButtonScript.instance.EnableDel(true);
       GameObjectSingleTon.Instance.SuperShopPanel.SetActive(false);
    }

    public void SuperShopBuyButtonClick(int index)
    {
        EventManager.Instance.PostNotification(EVENT_TYPE.SUPER_SHOP_EVENT, this, index);
    }
}

public class SuperShopScript : MonoBehaviour, SuperPayCallback
{
    private Dictionary<int, string> appTuttiDictionary;
    private Dictionary<int, int> navyDollarCountDictionary;

    private void Awake()
    {
        appTuttiDictionary = new Dictionary<int, string>()
        {
            {0, string.Empty},
            {1, string.Empty},
            {2, string.Empty}
        };

        navyDollarCountDictionary = new Dictionary<int, int>()
        {
            {1, 50},
            {3, 200},
            {5, 500}
        };

        EventManager.Instance.AddListener(EVENT_TYPE.SUPER_SHOP_EVENT, SuperShopHandler);
    }


    private void SuperShopHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        int itemIndex = (int)Param;

        // The payment index is one above the button index, so button 2 requests payment 3, which
        // payResult turns into 500 money on success; indices outside 0 to 3 start no payment.
        switch(itemIndex)
        {
            case 0:                
                SuperSDK.getInstance().pay(1, transform.name);
                break;
            case 1:
                SuperSDK.getInstance().pay(2, transform.name);
                break;
            case 2:
                SuperSDK.getInstance().pay(3, transform.name);
                break;
            case 3:
                SuperSDK.getInstance().pay(4, transform.name);
                break;
        }
    }

    /// <summary>
    /// Receives a JSON message holding result and payIndex, plus failReason when the payment
    /// failed.
    /// </summary>
    public void payResult(string message)
    {
        Debug.Log("payResult");
        JsonData jsonData = JsonMapper.ToObject(message);

        bool isSuccess = (bool)jsonData["result"];
        string reasonLog = string.Empty;
        if (!isSuccess)
            reasonLog = (string)jsonData["failReason"];

        int itemIndex = (int)jsonData["payIndex"];

        if (isSuccess)
        {
            // payIndex 1 to 3 add 50, 200 or 500 money and 4 adds a pack of 15 lives; any other
            // value changes nothing.
            switch (itemIndex)
            {
                case 1:
                    AddNavyDollars(50);
                    break;
                case 2:
                    AddNavyDollars(200);
                    break;
                case 3:
                    AddNavyDollars(500);
                    break;
                case 4:
                    AddLifePack(15);
                    break;
            }
        }
        else
        {
            Debug.Log("purchase fail");
        }
    }       

    private void AddNavyDollars(int count)
    {
		MoneyScript.Instance.AddMoney(count);
		// Posting SHOW_MONEY_COUNT makes moneyPanelView reload and redraw the balance.
		EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_MONEY_COUNT, this, null);
    }

    private void AddLifePack(int count)
    {
        EventManager.Instance.PostNotification(EVENT_TYPE.ADD_LIFE_FROM_STORE, this, count);       
    }
}

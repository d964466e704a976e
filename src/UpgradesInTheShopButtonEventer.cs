/*
 * Connects the shop's upgrade buttons: Awake wires buy buttons and equip buttons by position. A
 * buy click compares the player's money with the upgrade's price and opens the premium shop if it
 * falls short; otherwise it opens the buy panel and posts BUY_UPGRADE_BUTTON_CLICK with the
 * upgrade type. An equip click opens the add-item panel and posts TRY_EQUIP_SELECT_UPGRADE. Both
 * paths call EnableDel(false) before showing a panel.
 */
using UnityEngine;

using UnityEngine.UI;

public class UpgradesInTheShopButtonEventer : MonoBehaviour 
{
	[SerializeField]
	private UnityEngine.UI.Button[] upgradeButtons;
	
	[SerializeField]
	private UnityEngine.UI.Button[] upgradeEquipButtons;

	private void Awake()
	{
	    AddListenersButtons();		
	}
	
	private void AddListenersButtons()
	{
		for(int i = 0; i < upgradeButtons.Length; i++)
		{
			// Each lambda captures its own copy of the index, since the loop variable is shared
			// across iterations.
			int index = i;
			upgradeButtons[index].onClick.AddListener(() => { UpgradeButtonHandler(index); });
		}
		
		for(int i = 0; i < upgradeEquipButtons.Length; i++)
		{
			int index = i;
			upgradeEquipButtons[index].onClick.AddListener(() => { UpgradeEquipButtonHandler(index); });
		}
	}
	
	private void UpgradeEquipButtonHandler(int index)
	{ 
		DisableButtonScript.instance.EnableDel(false);
		SetActivAddItemPanel(true);
		
		// Button positions 0 to 7 follow UpgradeTypeEnum order; any other position opens the panel
		// but posts nothing.
		switch(index)
		{
		case 0:
			EventManager.Instance.PostNotification(EVENT_TYPE.TRY_EQUIP_SELECT_UPGRADE, this, UpgradeTypeEnum.LightArmor);
			break;
		case 1:
			EventManager.Instance.PostNotification(EVENT_TYPE.TRY_EQUIP_SELECT_UPGRADE, this, UpgradeTypeEnum.GunPump);
			break;
		case 2:
			EventManager.Instance.PostNotification(EVENT_TYPE.TRY_EQUIP_SELECT_UPGRADE, this, UpgradeTypeEnum.ShellAccelerator);
			break;
		case 3:
			EventManager.Instance.PostNotification(EVENT_TYPE.TRY_EQUIP_SELECT_UPGRADE, this, UpgradeTypeEnum.LightTurbine);
			break;
		case 4:
			EventManager.Instance.PostNotification(EVENT_TYPE.TRY_EQUIP_SELECT_UPGRADE, this, UpgradeTypeEnum.MineSwepper);
			break;
        case 5:
            EventManager.Instance.PostNotification(EVENT_TYPE.TRY_EQUIP_SELECT_UPGRADE, this, UpgradeTypeEnum.StableHeavyArmor);
            break;
        case 6:
            EventManager.Instance.PostNotification(EVENT_TYPE.TRY_EQUIP_SELECT_UPGRADE, this, UpgradeTypeEnum.StableLightArmor);
            break;
        case 7:
            EventManager.Instance.PostNotification(EVENT_TYPE.TRY_EQUIP_SELECT_UPGRADE, this, UpgradeTypeEnum.StableTurbine);
            break;
		}
		
		Sound.Play("UIButtonSound");

	}
	
	private void UpgradeButtonHandler(int index)
	{
		Sound.Play("UIButtonSound");

		// The button index is cast straight to UpgradeTypeEnum for the price lookup, so button 3
		// reads the LightTurbine price; only a strictly smaller balance is refused, so money equal
		// to the price may buy.
		if(MoneyScript.Instance.Money < AllItemsContainer.instance.upgradeShopCostDictionary[(UpgradeTypeEnum)index])
		{
			GameObjectSingleTon.Instance.SuperShopPanel.SetActive(true);
			DisableButtonScript.instance.EnableDel(false);
			return;
		}
		
		DisableButtonScript.instance.EnableDel(false);
		
		SetActiveBuyItemPanel(true);
		
        // Positions 0 to 7 map to the same upgrade types as the equip buttons; any other position
        // leaves the buy panel open with nothing posted.
        switch(index)
		{
		case 0:
			EventManager.Instance.PostNotification(EVENT_TYPE.BUY_UPGRADE_BUTTON_CLICK, this, UpgradeTypeEnum.LightArmor);
			break;
		case 1:
			EventManager.Instance.PostNotification(EVENT_TYPE.BUY_UPGRADE_BUTTON_CLICK, this, UpgradeTypeEnum.GunPump);
			break;
		case 2:
			EventManager.Instance.PostNotification(EVENT_TYPE.BUY_UPGRADE_BUTTON_CLICK, this, UpgradeTypeEnum.ShellAccelerator);
			break;
		case 3:
			EventManager.Instance.PostNotification(EVENT_TYPE.BUY_UPGRADE_BUTTON_CLICK, this, UpgradeTypeEnum.LightTurbine);
			break;
		case 4:
			EventManager.Instance.PostNotification(EVENT_TYPE.BUY_UPGRADE_BUTTON_CLICK, this, UpgradeTypeEnum.MineSwepper);
			break;
        case 5:
            EventManager.Instance.PostNotification(EVENT_TYPE.BUY_UPGRADE_BUTTON_CLICK, this, UpgradeTypeEnum.StableHeavyArmor);
            break;
        case 6:
            EventManager.Instance.PostNotification(EVENT_TYPE.BUY_UPGRADE_BUTTON_CLICK, this, UpgradeTypeEnum.StableLightArmor);
            break;
        case 7:
            EventManager.Instance.PostNotification(EVENT_TYPE.BUY_UPGRADE_BUTTON_CLICK, this, UpgradeTypeEnum.StableTurbine);
            break;
		}
		
	}
	
	private void SetActiveBuyItemPanel(bool state)
	{
		GameObjectSingleTon.Instance.BuyItemPanel.SetActive(state);
	}

	private void SetActivAddItemPanel(bool state)
	{
		GameObjectSingleTon.Instance.AddItemPanel.SetActive(state);
	}

}

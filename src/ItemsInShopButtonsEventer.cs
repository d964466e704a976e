/*
 * Wires the shop buttons for buying and equipping life and weapons. A buy click first checks the
 * player's money against the cost dictionary: if it is short it opens the super shop panel,
 * otherwise it opens the buy panel and posts a buy event with the item. Equip clicks open the
 * add-item panel and post a try-equip event without a money check. Every path disables the shop
 * buttons through DisableButtonScript.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// скрипт ItemsInShopButtonsEventer отвечает за подписку на события кнопок елементов магазина и их обработку.
public class ItemsInShopButtonsEventer : MonoBehaviour
{
	
	[SerializeField] private UnityEngine.UI.Button lifeButton;
	[SerializeField] private UnityEngine.UI.Button[] itemButtons;
	[SerializeField] private UnityEngine.UI.Button[] equipWeaponButtons;
	[SerializeField] private UnityEngine.UI.Button equipLifeButton;

	void Awake()
	{
		AddListenersButtons();
	}
			
	// Слушатели на события кнопок
	void AddListenersButtons()
	{
		// Listeners are added once in Awake; calling this again would register duplicates, so each
		// click would fire its handler twice.
		lifeButton.onClick.AddListener(()=>{LifeButtonHandler();});
		equipLifeButton.onClick.AddListener(()=>{ EquipLifeButtonHandler();});
		
		for (int i = 0; i < itemButtons.Length; i++) 
		{
			// Copying i into a fresh local gives each lambda its own value; capturing the loop
			// variable would make every button report the final value, 4 with four buttons.
			int index = i;
			itemButtons[index].onClick.AddListener(()=>{ItemButtonHandler(index);});
		}

		for (int i = 0; i < equipWeaponButtons.Length; i++) 
		{
			int index = i;
			equipWeaponButtons[index].onClick.AddListener(()=>{EquipWeaponButtonHandler(index);});
		}
	}

	#region обработчики событий кнопок
	void LifeButtonHandler()
	{

        Sound.Play("UIButtonSound");
		// Money below the life cost opens the super shop panel and still disables the shop
		// buttons, then returns without posting any event.
		if(MoneyScript.Instance.Money < AllItemsContainer.instance.itemShopCostDictionary["生命"])
		{
			GameObjectSingleTon.Instance.SuperShopPanel.SetActive(true);
			DisableButtonScript.instance.EnableDel ( false ); 

			return;
		}

		DisableButtonScript.instance.EnableDel ( false );  					// Выключаем кнопки магазина
		SetActiveBuyItemPanel(true);

		// Posts the same key string used for the cost lookup, so listeners and the dictionary must
		// agree on it.
		EventManager.Instance.PostNotification ( EVENT_TYPE.BUY_LIFE_BUTTON_CLICK, this, "生命" ); // теневое название лайфы  
	}
	
	void ItemButtonHandler(int index)
	{
        Sound.Play("UIButtonSound");
		// The cost key is the enum value whose number equals the button index.
		if(MoneyScript.Instance.Money < AllItemsContainer.instance.weaponShopCostDictionary[(WeaponTypeEnum)index])
		{
			GameObjectSingleTon.Instance.SuperShopPanel.SetActive(true);
			DisableButtonScript.instance.EnableDel ( false ); 
			return;
		}

		DisableButtonScript.instance.EnableDel ( false );
		SetActiveBuyItemPanel(true);
		
		// Button indexes map to weapon types in the order Missile, Nitro, SuperTorpedo, IceCube;
		// any index above 3 posts nothing after the buy panel is already open.
		switch(index)
		{
			case 0:
				
				EventManager.Instance.PostNotification ( EVENT_TYPE.BUY_WEAPON_BUTTON_CLICK, this, WeaponTypeEnum.Missile );
			
			break;
			
			case 1:
				
				EventManager.Instance.PostNotification ( EVENT_TYPE.BUY_WEAPON_BUTTON_CLICK, this, WeaponTypeEnum.Nitro ); 
			
			break;

			case 2:
				
				EventManager.Instance.PostNotification ( EVENT_TYPE.BUY_WEAPON_BUTTON_CLICK, this, WeaponTypeEnum.SuperTorpedo ); 
			
			break;

			case 3:
				
				EventManager.Instance.PostNotification ( EVENT_TYPE.BUY_WEAPON_BUTTON_CLICK, this, WeaponTypeEnum.IceCube ); 
			
			break;

		}
	}

	void EquipWeaponButtonHandler(int index)
	{

        DisableButtonScript.instance.EnableDel ( false );  // Выключаем кнопки магазина
		SetActiveAddItemPanel(true);

		
		// Uses the same index order as the buy buttons; the sound plays after the event has been
		// posted.
		switch(index)
		{
			case 0:
				
				EventManager.Instance.PostNotification ( EVENT_TYPE.TRY_EQUIP_SELECT_WEAPON, this, WeaponTypeEnum.Missile ); // тип оружия
				break;
			
			case 1:
				EventManager.Instance.PostNotification ( EVENT_TYPE.TRY_EQUIP_SELECT_WEAPON, this, WeaponTypeEnum.Nitro ); // тип оружия 
				break;

			case 2:
				
				EventManager.Instance.PostNotification ( EVENT_TYPE.TRY_EQUIP_SELECT_WEAPON, this, WeaponTypeEnum.SuperTorpedo ); 
			        break;

			case 3:
				
				EventManager.Instance.PostNotification ( EVENT_TYPE.TRY_EQUIP_SELECT_WEAPON, this, WeaponTypeEnum.IceCube ); 
			        break;

		}
        Sound.Play("UIButtonSound");
	}
	
	void EquipLifeButtonHandler()
	{
		DisableButtonScript.instance.EnableDel ( false );  // Выключаем кнопки магазина
		SetActiveAddItemPanel(true);
		EventManager.Instance.PostNotification ( EVENT_TYPE.TRY_EQUIP_LIFE, this, "生命" ); // теневые названия жизни
        Sound.Play("UIButtonSound");
	}
	#endregion
	
	void SetActiveBuyItemPanel(bool state)
	{
		GameObjectSingleTon.Instance.BuyItemPanel.SetActive(state);
	}
	
	void SetActiveAddItemPanel(bool state)
	{
		GameObjectSingleTon.Instance.AddItemPanel.SetActive(state);
	}

}

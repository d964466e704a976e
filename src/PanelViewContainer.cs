using UnityEngine;
using UnityEngine.UI;

// Также связующий; класс над количеством видов для показа панелей. В нем есть методы панелей которые активизируются и деактивизируются.
public class PanelViewContainer : MonoBehaviour 
{

	void Awake()
	{
		EventManager.Instance.AddListener(EVENT_TYPE.SWITCH_TACTICS_VIEW_PANEL, SwitchTacticsPanelHandler);
		EventManager.Instance.AddListener(EVENT_TYPE.BACK_TO_THE_MAIN_MENU, BackToTheMainMenuHandler);
	}
	
    // при вызове обработчика скрываем или выводим панель карты или магазина Порты
	void SwitchTacticsPanelHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
	{

		int panelCode =(int)Param;

			switch(panelCode)
			{
			case 0:
				SetActiveShopMenu(false);
				SetActiveLevelMapMenu(true);
				break;
				
			case 1:
				SetActiveLevelMapMenu(false);
				SetActiveShopMenu(true);
				break;
			}

	}
	
	void BackToTheMainMenuHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
	{
		SetActiveLoadingPanel(true);

#if UNITY_EDITOR
			Debug.Log("BackToTheMainMenuClicked");
#endif
		EventManager.Instance.RemoveRedundancies();

		Application.LoadLevel("Menu");
	}
	
	void SetActiveLoadingPanel(bool state)
	{
		GameObjectSingleTon.Instance.LoadingPanel.SetActive(state);
	}
	
	void SetActiveLevelMapMenu(bool state)
	{
		GameObjectSingleTon.Instance.LevelMapMenu.SetActive(state);
	}
	
	void SetActiveShopMenu(bool state)
	{
		GameObjectSingleTon.Instance.ShopMenu.SetActive(state);
	}
}

/*
 * Top-bar buttons that post panel-switch notifications, with parameter 1 for the shop view and 0
 * for the level map.
 */
using UnityEngine;

public class TopBorder : MonoBehaviour 
{
    public void ShopButtonClick()
    {
        EventManager.Instance.PostNotification(EVENT_TYPE.SWITCH_TACTICS_VIEW_PANEL, this, 1);
    }

    public void LevelMapButtonClick()
    {
       EventManager.Instance.PostNotification(EVENT_TYPE.SWITCH_TACTICS_VIEW_PANEL, this, 0);
    }

    public void BackButtonClick()
    {
		// Back leaves for the main menu unless the shop menu is open, in which case it returns to
		// the level map.
		if(!GameObjectSingleTon.Instance.ShopMenu.activeSelf)
		{
			EventManager.Instance.PostNotification(EVENT_TYPE.BACK_TO_THE_MAIN_MENU, this, null);
			return;
		}
        EventManager.Instance.PostNotification(EVENT_TYPE.SWITCH_TACTICS_VIEW_PANEL, this, 0);
    }

	public void FreeNaviDollarClick()
	{
		// Opens the premium shop; its exit button undoes this EnableDel(false).
		GameObjectSingleTon.Instance.SuperShopPanel.SetActive(true);
		DisableButtonScript.instance.EnableDel(false);
	}
}

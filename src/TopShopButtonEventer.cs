/*
 * Drives the shop's three tabs: Awake wires each top button to ListenerButton with its index,
 * which highlights that tab, shows one of the items, ships or upgrades panels, hides the other two
 * and plays a click sound. Showing a panel also posts a notification so its content refreshes.
 * Start opens the items tab through the same panel calls but without the sound.
 */
using UnityEngine;

using UnityEngine.UI;

public class TopShopButtonEventer : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Button[] topButtons;

    [SerializeField]
    private Image[] tobButtonsImages;

    private Color32 enableColor;

    private Color32 disableColor;

    void Awake()
    {
        // The selected tab gets the lighter brown, every other tab the darker one.
        enableColor = new Color32(56, 31, 17, 255);
        disableColor = new Color32(30, 17, 9, 255);
        AddListenerButtons();
    }  

    private void SwitchColorButton(int index)
    {
        // Images pair with tabs by position, so index 1 colors the second image and darkens the
        // rest.
        for (int i = 0; i < tobButtonsImages.Length; i++)
        {
            if (i == index)
            {
                tobButtonsImages[i].color = enableColor;
            }
            else
            {
                tobButtonsImages[i].color = disableColor;
            }
        }  
    }

    void Start()
    {
        StartState();
    }  

    private void AddListenerButtons()
    {
        for (int i = 0; i < topButtons.Length; i++)
        {
            // Each listener captures its own copy, since a for loop variable is shared across
            // iterations and would leave every lambda with the final value.
            int index = i;
            topButtons[index].onClick.AddListener(() => { ListenerButton(index); });
        }
    }

    private void ListenerButton(int index)
    {
        // Indices other than 0 to 2 change no panel but still play the sound.
        switch (index)
        {
            case 0:
                {
                    SwitchColorButton(0);
                    SetActiveItemsPanel(true);
                    SetActiveShipsPanel(false);
                    SetActiveUpgradesPanel(false);
                    break;
                }
            case 1:
                {
                    SwitchColorButton(1);
                    SetActiveItemsPanel(false);
                    SetActiveShipsPanel(true);
                    SetActiveUpgradesPanel(false);
                    break;
                }
            case 2:
                {
                    SwitchColorButton(2);
                    SetActiveItemsPanel(false);
                    SetActiveShipsPanel(false);
                    SetActiveUpgradesPanel(true);
                    break;
                }
        }
        Sound.Play("UIButtonSound");
    }

    private void SetActiveItemsPanel(bool state) 
    {
        GameObjectSingleTon.Instance.ShopItemsPanel.SetActive(state);
        if(state)
        EventManager.Instance.PostNotification(EVENT_TYPE.SHOP_ITEM_CLICK, this, null);

    }


    private void SetActiveShipsPanel(bool state)
    {
        GameObjectSingleTon.Instance.ShopShipsPanel.SetActive(state);
        if(state)
        EventManager.Instance.PostNotification(EVENT_TYPE.SHOP_SHIP_CLICK, this, null);
    }

    private void SetActiveUpgradesPanel(bool state)
    {
        GameObjectSingleTon.Instance.ShopUpgradesPanel.SetActive(state);
        // The upgrades tab posts CHANGE_ITEM_VIEW_COUNT with 2 rather than a tab-specific click
        // event.
        if(state)
        EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_ITEM_VIEW_COUNT, this, 2);
    }

    private void StartState() 
    {
        // Unlike a click, the initial state plays no sound.
        SwitchColorButton(0);
        SetActiveItemsPanel(true);
        SetActiveShipsPanel(false);
        SetActiveUpgradesPanel(false);        
    }

}

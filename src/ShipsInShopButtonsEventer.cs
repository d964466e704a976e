/*
 * Wires each ship buy button to a handler that plays the button sound and acts on indexes 0, 1 and
 * 2, which stand for Small, Big and Middle. For those it posts BUY_SHIP_BUTTON_CLICK with the ship
 * type, or opens the super shop panel when the money is below that type's price in
 * shipShopCostDictionary. Any higher index only plays the sound.
 */
using UnityEngine;

public class ShipsInShopButtonsEventer : MonoBehaviour
{

    [SerializeField]
    private UnityEngine.UI.Button[] shipBuyButtons;


    void Awake()
    {
        AddListenersButtons();
    }

    private void AddListenersButtons()
    {
        for (int i = 0; i < shipBuyButtons.Length; i++)
        {
            // A copy of the loop variable is needed, because a for loop shares one variable, so
            // capturing i would give every listener shipBuyButtons.Length.
            int index = i;
            shipBuyButtons[index].onClick.AddListener(() => ShipButtonHandler(index));
        }
    }

    private void ShipButtonHandler(int index)
    {
        Sound.Play("UIButtonSound");
        switch (index)
        {
            // Buttons run Small, Big, Middle. Money equal to the price is enough to post the
            // purchase.
            case 0:
                if (MoneyScript.Instance.Money < AllItemsContainer.instance.shipShopCostDictionary[ShipType.Small])
                {
                    GameObjectSingleTon.Instance.SuperShopPanel.SetActive(true);
                    DisableButtonScript.instance.EnableDel(false);
                }
                else
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.BUY_SHIP_BUTTON_CLICK, this, ShipType.Small);
                }
                break;
            case 1:
                if (MoneyScript.Instance.Money < AllItemsContainer.instance.shipShopCostDictionary[ShipType.Big])
                {
                    GameObjectSingleTon.Instance.SuperShopPanel.SetActive(true);
                    DisableButtonScript.instance.EnableDel(false);
                }
                else
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.BUY_SHIP_BUTTON_CLICK, this, ShipType.Big);
                }
                break;
            case 2:
                if (MoneyScript.Instance.Money < AllItemsContainer.instance.shipShopCostDictionary[ShipType.Middle])
                {
                    GameObjectSingleTon.Instance.SuperShopPanel.SetActive(true);
                    DisableButtonScript.instance.EnableDel(false);
                }
                else
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.BUY_SHIP_BUTTON_CLICK, this, ShipType.Middle);
                }
                break;
            default:
                break;
        }
    }

}

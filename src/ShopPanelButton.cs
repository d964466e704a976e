/*
 * Marks the panel button whose serialized name is Items as enabled and every other one as
 * disabled, painting its Image one of two fixed colors to match.
 */
using UnityEngine;

public class ShopPanelButton : MonoBehaviour
{
    public bool IsEnable;

    /// <summary>
    /// this.name means this serialized field, which hides the inherited object name, so the Awake
    /// check ignores the GameObject's name.
    /// </summary>
    [SerializeField]
    private string name;

    void Awake()
    {
        if (this.name == "Items")
        {
            IsEnable = true;
            GetComponent<UnityEngine.UI.Image>().color = new Color(0.45f, 0.25f, 0.15f);
        }
        else
        {
            IsEnable = false;
            GetComponent<UnityEngine.UI.Image>().color = new Color(0.22f, 0.1f, 0.05f);
        }
    }

}

/*
 * Draws a ship's sprite from the item atlas, finding the frame by the ship type's enum name
 * through SpriteSelector.
 */
using UnityEngine;

public class ShipView : MonoBehaviour
{


    [SerializeField]
    private exSprite shipSprite;

    public void ShowShipSpriteByType(ShipType shipType)
    {
        shipSprite.SetSprite(SpriteSelector.instance.GetItemAtlas(), SpriteSelector.instance.GetShipSpriteIndexByType(shipType), false);
    }

}

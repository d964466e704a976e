/*
 * Displays upgrade icons in a fixed set of sprite slots; upgradesCount reports the slot count and
 * each icon comes from the shared atlas by upgrade type.
 */
using UnityEngine;

public class UpgradeShipView : MonoBehaviour {
    [SerializeField]
    private exSprite[] upgradeSprites;

    public int upgradesCount { get; private set; }

    void Awake()
    {
        if (upgradeSprites != null)
            upgradesCount = upgradeSprites.Length;
    }

    public void ShowCurrentUpgradeSpriteByType(int currentIndex ,UpgradeTypeEnum currentType)
    {
        upgradeSprites[currentIndex].SetSprite(SpriteSelector.instance.GetWeaponAtlas(), SpriteSelector.instance.GetUpgradeSpriteIndexByType(currentType), false);
    }
}

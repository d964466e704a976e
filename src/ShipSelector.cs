using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a shared cursor over the available ship types. The first instance created becomes the
/// singleton.
/// </summary>
public class ShipSelector : MonoBehaviour
{

    public static ShipSelector instance;


    private Dictionary<int, ShipType> availableShipCollection;

    private int indexAvailableShip;

    public int availableCollectionLength { get; private set; }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Keys are 0..n-1 in the dictionary's enumeration order. This must be called before
    /// SelectFirst or SelectNextAvailableShip, or the collection is null.
    /// </summary>
    public void InitAvailableShipCollection()
    {
        int index = 0;
        indexAvailableShip = 0;
        availableShipCollection = new Dictionary<int, ShipType>();
        foreach (KeyValuePair<ShipType, bool> item in AllItemsContainer.instance.availableShipDictionary)
        {
            availableShipCollection.Add(index, item.Key);
            index++;
        }

        availableCollectionLength = availableShipCollection.Count;
    }

    public ShipType SelectFirst()
    {
        return availableShipCollection[0];
    }

    /// <summary>
    /// Advances the cursor one step and wraps to 0 after the last entry. For example, with 3 ships
    /// the order is 1, 2, 0, 1 and so on. The loop body always breaks on its first pass.
    /// </summary>
    public ShipType SelectNextAvailableShip()
    {
        for (int i = 0; i < availableCollectionLength; i++)
        {
            if (indexAvailableShip >= availableCollectionLength - 1)
            {
                indexAvailableShip = 0;
                break;
            }
            else if (indexAvailableShip < availableCollectionLength - 1)
            {
                indexAvailableShip += 1;
                break;
            }
        }
        return availableShipCollection[indexAvailableShip];
    }
}

/*
 * Keeps a cursor over ship types and steps it forward or back with wrap-around. The types are
 * listed by position in the order AllItemsContainer.availableShipDictionary enumerates its keys,
 * each key taken whatever its bool value. InitAvailableShipCollection must run before any Select
 * call, since it builds the lookup and sets the length the others rely on. The first instance to
 * wake becomes the shared one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipSelector : MonoBehaviour
{

    public static ShipSelector instance;


    /// <summary>
    /// Maps positions 0 to n-1 to ship types, so the keys stay contiguous.
    /// </summary>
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

    /// <summary>
    /// Throws if the collection is empty, because key 0 is then missing.
    /// </summary>
    public ShipType SelectFirst()
    {
        indexAvailableShip = 0;
        return availableShipCollection[0];
    }

    /// <summary>
    /// Puts the cursor on the given ship, then advances it as SelectNextAvailableShip does.
    /// </summary>
    public ShipType SelectNextAvailableShip(ShipType current)
    {
        // If current is not in the collection, the cursor keeps its old position before advancing.
        foreach (KeyValuePair<int, ShipType> item in availableShipCollection)
        {
            if (item.Value == current)
            {
                indexAvailableShip = item.Key;
            }
        }
        return SelectNextAvailableShip();
    }

    /// <summary>
    /// Moves the cursor one step back and wraps to the last entry before 0.
    /// </summary>
    public ShipType SelectPreviousAvailableShip()
    {
        indexAvailableShip = indexAvailableShip > 0 ? indexAvailableShip - 1 : availableCollectionLength - 1;
        return availableShipCollection[indexAvailableShip];
    }

    public ShipType SelectNextAvailableShip()
    {
        // Both branches break, so at most one pass runs: the last index wraps to 0, and any other
        // index gains 1. Example: with 3 ships, 2 becomes 0 and 0 becomes 1.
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

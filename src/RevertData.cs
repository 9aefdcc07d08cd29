/*
 * Serializable value that keeps a ship data string, an inventory data string and a gold amount
 * together as one record.
 */
using UnityEngine;

[System.Serializable]
public struct RevertData
{
    public string shipData;
    public string inventoryData;
    public long goldData;

    public RevertData(string shipData, string inventoryData, long goldData)
    {
        this.shipData = shipData;
        this.inventoryData = inventoryData;
        this.goldData = goldData;
    }
}

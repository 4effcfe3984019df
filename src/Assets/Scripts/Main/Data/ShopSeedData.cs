/*
 * Mirrors the shop table for ShopSeedData rows: per-column lookups keyed by ID, with BaseCostSeed
 * held as a string cost. Unknown IDs return 0, an empty string, or "0" for the cost.
 */
using System;
using System.Collections.Generic;

public class ShopSeedTable : SingletonTable<ShopSeedTable, ShopSeedData>
{
    List<int> listID = new List<int>();

    public List<int> ListID
    {
        get
        {
            // The cached key list skips 1000000 and is only built when empty, so rows added to
            // TableData after the first non-empty build do not appear in it.
            if (listID.Count <= 0)
            {
                foreach (var item in TableData)
                {
                    if (item.Key == 1000000)
                        continue;
                    listID.Add(item.Key);
                }
            }
            return listID;
        }
    }

    public int Name(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].Name;
    }
    public int Info(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].Info;
    }
    public string Icon(int id)
    {
        if (!TableData.ContainsKey(id))
            return string.Empty;
        return TableData[id].Icon;
    }
    public byte FeatureType(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].FeatureType;
    }
    public int ZooPlace(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].ZooPlace;
    }
    /// <summary>
    /// Returning "0" instead of an empty string keeps the result numeric text for an unknown ID.
    /// </summary>
    public string BaseCostSeed(int id)
    {
        if (!TableData.ContainsKey(id))
            return "0";
        return TableData[id].BaseCostSeed;
    }

}

public class ShopSeedData
{
    public int ID;
    public int Name;
    public int Info;
    public string Icon;
    public byte FeatureType;
    public int ZooPlace;
    public string BaseCostSeed;
}

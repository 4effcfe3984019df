/*
 * Provides per-column lookups over a singleton table of ShopDaimondAddData rows keyed by ID.
 * String columns (Key, Icon) return an empty string and int columns return 0 when the ID is
 * missing; ListID lists the keys other than 1000000, cached after the first non-empty build.
 */
using System;
using System.Collections.Generic;

public class ShopDaimondAddTable : SingletonTable<ShopDaimondAddTable, ShopDaimondAddData>
{
    List<int> listID = new List<int>();

    public List<int> ListID
    {
        get
        {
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

    /// <summary>
    /// Key is a text column, separate from the numeric ID used for the lookup.
    /// </summary>
    public string Key(int id)
    {
        if (!TableData.ContainsKey(id))
            return string.Empty;
        return TableData[id].Key;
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

}

public class ShopDaimondAddData
{
    public int ID;
    public string Key;
    public int Name;
    public int Info;
    public string Icon;
}

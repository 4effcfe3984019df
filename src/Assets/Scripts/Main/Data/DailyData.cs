/*
 * Exposes read-only lookups over a singleton table of DailyData rows keyed by ID. Each accessor
 * returns 0 for an ID not in the table, and ListID lists every key except 1000000.
 */
using System;
using System.Collections.Generic;

public class DailyTable : SingletonTable<DailyTable, DailyData>
{
    List<int> listID = new List<int>();

    public List<int> ListID
    {
        get
        {
            // The key list is built lazily on first access and then reused; while the table yields
            // no keys it is rebuilt on every access.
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
    public int Day(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].Day;
    }
    public byte GiftType(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].GiftType;
    }
    public int Count(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].Count;
    }

}

public class DailyData
{
    public int ID;
    public int Name;
    public int Day;
    public byte GiftType;
    public int Count;
}

/*
 * Wraps a singleton table of QuestData rows keyed by ID, with one accessor per column that returns
 * 0 for an unknown ID. ListID gives every key except 1000000 and is the pool QuestObject draws
 * random quest IDs from.
 */
using System;
using System.Collections.Generic;


public class QuestTable : SingletonTable<QuestTable, QuestData>
{
    List<int> listID = new List<int>();

    public List<int> ListID
    {
        get
        {
            // Filled once from TableData and then reused, so its order is the dictionary's
            // enumeration order at that moment.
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

    public int Content(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].Content;
    }
    public byte Type(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].Type;
    }
    public int Count(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].Count;
    }
    public int Exp(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].Exp;
    }
    public int Daimond(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].Daimond;
    }

}

public class QuestData
{
    public int ID;
    public int Content;
    public byte Type;
    public int Count;
    public int Exp;
    public int Daimond;
}

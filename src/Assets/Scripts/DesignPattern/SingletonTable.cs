/*
 * Gives each table class one lazily created instance; its first access loads the JSON array in
 * Resources at "Table/" plus the class name and stores every row as TData, keyed by the row's
 * integer ID.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class SingletonTable<TTable, TData> where TTable : SingletonTable<TTable, TData>, new()
{
    private static TTable instance;

    public static TTable Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TTable();
                instance.LoadTable();
            }
            return instance;
        }
    }

    protected Dictionary<int, TData> TableData = new Dictionary<int, TData>();

    private void LoadTable()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Table/" + typeof(TTable).Name);
        foreach (JToken row in JArray.Parse(textAsset.text))
        {
            // If an ID appears twice, the later row replaces the earlier one.
            TableData[(int)row["ID"]] = row.ToObject<TData>();
        }
    }
}

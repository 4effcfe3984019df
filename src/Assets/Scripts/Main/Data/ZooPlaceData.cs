/// <summary>
/// Looks up a zoo slot's cost string by ID, returning "0" when the ID is absent.
/// </summary>
public class ZooPlaceTable : SingletonTable<ZooPlaceTable, ZooPlaceData>
{
    public string Cost(int id)
    {
        if (!TableData.ContainsKey(id))
            return "0";
        return TableData[id].Cost;
    }

}

public class ZooPlaceData
{
    public int ID;
    public string Cost;
}

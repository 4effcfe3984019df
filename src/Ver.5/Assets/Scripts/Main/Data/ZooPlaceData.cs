public class ZooPlaceTable : SingletonTable<ZooPlaceTable, ZooPlaceData>
{
    public string Cost(int id)
    {
        if (!TableData.ContainsKey(id))
            return "0";
        return TableData[id].Cost;
    }

}

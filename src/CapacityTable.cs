/// <summary>
/// Data row with ids, name, level, volume and a jagged int array.
/// </summary>
public class CapacityTable
{
    public int id;
    public int itemId;
    public string name;
    public int level;
    public int volume;
    public int[][] meterials;

}

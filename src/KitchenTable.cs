/// <summary>
/// Data row of five ints: id, itemId, seat, cost, count.
/// </summary>
public class KitchenTable
{
    public int id;
    public int itemId;
    public int seat;
    public int cost;
    public int count;
}

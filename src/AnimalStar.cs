/// <summary>
/// Holds one star table row as public fields, with no behavior.
/// </summary>
public class AnimalStar
{
    public int id;
    public string name;
    public string desc;
    public int maxStar;
    public int cost;
    public int count;
    public int materialAddition;
    public int attrId;
}

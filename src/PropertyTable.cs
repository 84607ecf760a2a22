/// <summary>
/// Holds one property row: an id, a description and a float value.
/// </summary>
public class PropertyTable
{
    public int id;
    public string desc;
    public float value;
}

/// <summary>
/// Data row that pairs a string key with a float value and message.
/// </summary>
public class ConstTable
{
    public int id { get; set; }
    public string key { get; set; }
    public float value { get; set; }
    public string msg { get; set; }
}

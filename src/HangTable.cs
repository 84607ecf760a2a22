/// <summary>
/// Data row of three ints: id, mapLevel and previewID.
/// </summary>
public class HangTable
{
    public int id;
    public int mapLevel ;
    public int previewID;
}

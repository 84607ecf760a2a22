/// <summary>
/// One preview entry: an item id and number under a preview id.
/// </summary>
public class ScenePreviewTable
{
    public int id;
    public int previewId;
    public int itemId;
    public int number;
}

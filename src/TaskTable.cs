/// <summary>
/// Data row for one task: ids, type and subtype codes, title and description text, a condition
/// parameter and value, and linked preview, drop, skip and guide ids.
/// </summary>
public class TaskTable
{
    public int       taskId;
    public int       taskMainType;
    public string       title;
    public string       desc;
    public int       PreTaskId;
    public int       taskSubtype;
    public int       conParameter;
    public int       conValue;
    public int       calType;
    public int       previewId;
    public int       dropId;
    public int       skipId;
    public int       resetType;
    public int       guide;
}

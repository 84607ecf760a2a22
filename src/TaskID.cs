/// <summary>
/// Carries a single task id as the payload of RequestGetTaskAward.
/// </summary>
public class TaskID
{
	public int id;
}

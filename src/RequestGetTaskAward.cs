/// <summary>
/// Outgoing request holding an id, a ver string and a TaskID payload.
/// </summary>
public class RequestGetTaskAward
{
	public int id
	{
		get;
		set;
	}

	public TaskID data
	{
		get;
		set;
	}

	public string ver
	{
		get;
		set;
	}
}

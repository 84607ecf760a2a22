/// <summary>
/// Outgoing request holding an id, a ver string and a TaskDatas payload.
/// </summary>
public class RequestTask
{
	public int id
	{
		get;
		set;
	}

	public TaskDatas data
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

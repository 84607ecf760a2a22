/// <summary>
/// Incoming wrapper holding a code, an id and a TaskDatas payload.
/// </summary>
public class ReceiveTask
{
	public int code
	{
		get;
		set;
	}

	public TaskDatas data
	{
		get;
		set;
	}

	public int id
	{
		get;
		set;
	}
}

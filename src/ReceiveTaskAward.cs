/// <summary>
/// Incoming wrapper holding a code, an id and a TaskAward drop list.
/// </summary>
public class ReceiveTaskAward
{
	public int code
	{
		get;
		set;
	}

	public TaskAward data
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

/// <summary>
/// Incoming wrapper holding a code, an id and a SIGN_IN drop list.
/// </summary>
public class ReceiveSIGN_IN
{
	public int code
	{
		get;
		set;
	}

	public SIGN_IN data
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

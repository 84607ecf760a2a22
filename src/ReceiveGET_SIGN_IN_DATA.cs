/// <summary>
/// Incoming wrapper holding a code, an id and one ReceiveSIGN_IN_DATA payload.
/// </summary>
public class ReceiveGET_SIGN_IN_DATA
{
	public int code
	{
		get;
		set;
	}

	public ReceiveSIGN_IN_DATA data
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

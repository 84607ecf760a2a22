/// <summary>
/// Outgoing request holding an id, a ver string and a SIGN_IN_DATA payload.
/// </summary>
public class RequestSIGN_IN
{
	public int id
	{
		get;
		set;
	}

	public SIGN_IN_DATA data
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

/// <summary>
/// Incoming wrapper holding a code, an id and one GuidanceData payload.
/// </summary>
public class ReceiveGuidanceData
{
	public int code
	{
		get;
		set;
	}

	public GuidanceData data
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

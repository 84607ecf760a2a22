/// <summary>
/// Outgoing request holding an id, a ver string and a GuidanceID payload.
/// </summary>
public class RequestGuidanceID
{
	public int id
	{
		get;
		set;
	}

	public GuidanceID data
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

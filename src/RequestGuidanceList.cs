/// <summary>
/// Same shape as RequestGuidanceID: an id, a ver string and a GuidanceID payload.
/// </summary>
public class RequestGuidanceList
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

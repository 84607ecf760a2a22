/// <summary>
/// Pairs an ngId with a monsterId as the payload of both guidance requests.
/// </summary>
public class GuidanceID
{
	public int ngId;
	public int monsterId;
}

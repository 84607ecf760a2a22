/*
 * Incoming wrapper whose payload stays an untyped LitJson JsonData tree instead of a typed class.
 */
using LitJson;

public class SeverDataAnalysis
{
	public int code
	{
		get;
		set;
	}

	public JsonData data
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

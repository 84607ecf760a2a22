/*
 * Holds a guidance record with an account id, an ids string and an integer list.
 */
using System.Collections.Generic;

public class GuidanceData
{
	public int id;
	public int accountId;
	public string ids;
	public List<int> idList;
}

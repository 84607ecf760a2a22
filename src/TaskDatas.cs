/*
 * Groups TaskData entries, each holding one account's task ids, main and sub types, a condition
 * parameter and value, and three long time fields.
 */
using System.Collections.Generic;

public class TaskDatas
{
	public List<TaskData> list;
}

public class TaskData
{
	public int id;
	public int accountId;
	public int taskId;
	public int taskMainType;
	public int taskSubType;
	public int conParameter;
	public int conValue;
	public long receiveTime;
	public long overTime;
	public long rewardTime;
}

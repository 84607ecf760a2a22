/*
 * Holds the DropItemData list carried as the payload of a ReceiveTaskAward reply.
 */
using System.Collections.Generic;

public class TaskAward
{
	public List<DropItemData> list;
}

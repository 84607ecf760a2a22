/*
 * Holds the DropItemData list carried as the payload of a ReceiveSIGN_IN reply.
 */
using System.Collections.Generic;

public class SIGN_IN
{
	public List<DropItemData> list;
}

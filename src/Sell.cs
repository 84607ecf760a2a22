/*
 * Plain data holders with public get/set properties: Sell carries a code, an id and a Data2, whose
 * total, size, records and page counters sit beside a list of ListItem1 entries. Each ListItem1
 * holds map, account and furniture identifiers, an icon string, a time and a position.
 */
using System.Collections.Generic;
using UnityEngine;
public class Sell
{
    public int code
    {
        get;
        set;
    }
    public Data2 data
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
public class Data2
{
    public int total
    {
        get;
        set;
    }

    public int size
    {
        get;
        set;
    }

    public int records
    {
        get;
        set;
    }

    public int page
    {
        get;
        set;
    }
    public List<ListItem1> list
    {
        get;
        set;
    }
}
public class ListItem1
{
    public int map_type
    {
        get;
        set;
    }

    public int account_id
    {
        get;
        set;
    }

    public int wid
    {
        get;
        set;
    }

    public string icon
    {
        get;
        set;
    }

    /// <summary>
    /// Position is stored as double, not Unity's float, so values need converting before use with
    /// Vector3.
    /// </summary>
    public double x
    {
        get;
        set;
    }

    public double y
    {
        get;
        set;
    }

    public int furniture_type
    {
        get;
        set;
    }

    public int time
    {
        get;
        set;
    }

    public int furniture_id
    {
        get;
        set;
    }

    /// <summary>
    /// Kept as an int rather than a bool.
    /// </summary>
    public int is_use
    {
        get;
        set;
    }
}

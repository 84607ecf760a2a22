/*
 * Property holders for a paged list: Root1 wraps an int code, an int id and a Data1 page, whose
 * list holds ListItem records.
 */
using System.Collections.Generic;
/// <summary>
/// One record with its map type, owner account, wid, icon string, type, time, furniture id and an
/// int is_use.
/// </summary>
public class ListItem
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
    /// Position is held as double x and y, not as a Vector type.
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
    public int is_use
    {
        get;
        set;
    }
}
public class Data1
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
    public List<ListItem> list
    {
        get;
        set;
    }
}
public class Root1
{
    public int code
    {
        get;
        set;
    }
    public Data1 data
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

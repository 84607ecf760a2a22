using GridMaster;
using UnityEngine;

/// <summary>
/// One cell of the canteen's walking grid (WayGrid/Floors/"x y"). Init recomputes whether
/// customers may walk on it from the furniture standing there; DecorationWindow calls it after
/// the layout changes.
/// </summary>
public class Floor : MonoBehaviour
{
    public int x;
    public int y;

    public void Init()
    {
        GridBase gridBase = GridBase.GetInstance();
        gridBase.grid[x, y, 0].isWalkable = !gridBase.IsBlocked(transform.position);
    }
}

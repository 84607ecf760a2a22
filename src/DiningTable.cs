/*
 * Tracks one dining table's seats, its grid footprint and its pathfinding routes. OnTriggerEnter2D
 * widens a grid bounding box from touching Seat-layer objects whose names hold "x y" coordinates.
 * GetSetCoords hands out route arrays, left side first, and raises occupy, which GetSeat compares
 * with seatCount. GetSeatTra picks the first seat transform that has no children and remembers its
 * side for GetSeatLeft.
 */
using UnityEngine;

/// <summary>
/// Result of GetSeatTra: the side, the seat transform and the food renderer matched to that seat.
/// </summary>
public class SeatData
{
    public bool seatLeft;
    public Transform prent;
    public SpriteRenderer food;
}
public class DiningTable : MonoBehaviour
{
    public int seatCount = 8;
    public int occupy = 0;
    public Transform[] leftSeat;
    public int leftOccupy = 0;
    public Transform[] rightSeat;
    public int rightOccupy = 0;
    /// <summary>
    /// gridy starts at int.MaxValue and gridMy at int.MinValue, so the first Seat contact always
    /// resets the y range. gridx and gridMx start at 0, so x only moves when a coordinate falls
    /// outside 0..0.
    /// </summary>
    public int gridy = int.MaxValue;
    public int gridMy = int.MinValue;
    public int occGridx = 8;
    public int occGridy = 4;
    public SpriteRenderer[] foods;
    public int gridx = 0;
    public int gridMx = 0;

    [Header("左边座位的寻路目标点")]
    //每个点的相对坐标
    public CanteenPointList[] LeftcanteenPoints;

    [Header("右边座位的寻路目标点")]
    //每个点的相对坐标
    public CanteenPointList[] RightcanteenPoints;
    CanteenPoint[] canteenPoints;
    void Start()
    {
       
    }
    private void OnEnable()
    {
        for (int i = 0; i < leftSeat.Length; i++)
        {
        }
        for (int i = 0; i < rightSeat.Length; i++)
        {
        }
        canteenPoints = transform.GetComponentsInChildren<CanteenPoint>();

    }
    bool seatLeft;
    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == (int)EGridLayer.Seat)
        {
            string[] strs = collision.gameObject.name.Split(' ');
            int coordx = int.Parse(strs[0]);
            int coordy = int.Parse(strs[1]);

            // Each axis moves one bound to the new coordinate and sets the other a fixed span
            // away. For example, a first contact at (3, 5) skips the gridx branch, sets gridMx = 3
            // and gridx = 3 - 8 = -5, then sets gridy = 5 and gridMy = 5 + 4 = 9.
            if (gridx > coordx)
            {
                gridx = coordx;
                gridMx = gridx + occGridx;
            }
            else if (gridMx < coordx)
            {
                gridMx = coordx;
                gridx = gridMx - occGridx;
            }

            if (gridy > coordy)
            {
                gridy = coordy;
                gridMy = gridy + occGridy;
            }
            else if (gridMy < coordy)
            {
                gridMy = coordy;
                gridy = gridMy - occGridy;
            }
        }
    }

    /// <summary>
    /// Only compares the counter. occupy rises in GetSetCoords, not in GetSeatTra.
    /// </summary>
    public bool GetSeat()
    {
        if (occupy >= seatCount)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 获取一个空座位,左右两边座位都空的话随机获取一边座位
    /// </summary>
    /// <returns></returns>
    public SeatData GetSeatTra()
    {
        // Left seats are always scanned before right seats, so any empty left seat wins. A seat
        // counts as empty when its transform has no children.
        for (int i = 0; i < leftSeat.Length; i++)
        {
            if (leftSeat[i].childCount <= 0)
            {
                seatLeft = true;
                return new SeatData() { seatLeft = true, food = foods[i], prent = leftSeat[i] };
            }
        }

        for (int i = 0; i < rightSeat.Length; i++)
        {
            if (rightSeat[i].childCount <= 0)
            {
                seatLeft = false;
                // foods holds the left seats' renderers first and then the right seats'. With 4
                // left seats, right seat 1 maps to foods[5].
                return new SeatData() { seatLeft = false, food = foods[leftSeat.Length + i], prent = rightSeat[i] };
            }
        }
        Debug.Log("获取座位失败");
        return null;
    }
    /// <summary>
    /// 是否选中左边的座位
    /// </summary>
    /// <returns></returns>
    public bool GetSeatLeft()
    {
        return seatLeft;
    }
    /// <summary>
    /// 获取一个空闲的寻路路线,左右两边座位都空的话随机获取一边座位的寻路
    /// </summary>
    /// <returns></returns>
    public CanteenPoint[] GetSetCoords()
    {

        // Routes are handed out in order. With 4 left seats, calls 1 to 4 return
        // LeftcanteenPoints[0..3] and call 5 returns RightcanteenPoints[0]. Within this class the
        // counters only ever grow.
        occupy++;
        if (leftOccupy >= leftSeat.Length)
        {
            rightOccupy++;
            return RightcanteenPoints[rightOccupy-1].list;
        }
        else
        {
            leftOccupy++;
            return LeftcanteenPoints[leftOccupy-1].list;
        }
    }
}

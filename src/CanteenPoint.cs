/*
 * Records which grid cell this point sits on. When it touches a Seat-layer collider whose name is
 * "x y", such as "3 5", pos becomes (3, 5).
 */
using UnityEngine;
using GridMaster;

[System.Serializable]
public class CanteenPointList
{
    public CanteenPoint[] list;
}
public class CanteenPoint : MonoBehaviour
{
    public Vector2 pos;
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == (int)EGridLayer.Seat)
        {
            // The name must hold at least two space-separated integers, or int.Parse or the array
            // index throws.
            string[] strs = collision.gameObject.name.Split(' ');
            int coordx = int.Parse(strs[0]);
            int coordy = int.Parse(strs[1]);
            pos.x = coordx;
            pos.y = coordy;
        }
    }
}

/*
 * Holds a scene model's twelve prop ids, its Seat transforms and its child CanteenPoints.
 * GetSetCoords returns the first canteen point whose grid cell is walkable. RefreshPropIds shows,
 * on each Seat's SpriteRenderer, the sprite of the item linked to that seat's food id, or clears
 * the sprite when no food matches.
 */
using UnityEngine;
public class WarmStageModel : MonoBehaviour
{
    //---------------------
    //场景模型Id
    //---------------------

    public int wId;


    /// <summary>
    /// Start overwrites every entry with -1, whatever the inspector holds.
    /// </summary>
    public int[] propIds = new int[12];
    public Transform[] Seat;
    CanteenPoint[] canteenPoints;
    void Start()
    {
        for (int i = 0; i < propIds.Length; i++)
        {
            propIds[i] = -1;
        }
    }
    private void OnEnable()
    {
        canteenPoints = transform.GetComponentsInChildren<CanteenPoint>();
    }
    /// <summary>
    /// 获取一个空闲的取餐点
    /// </summary>
    /// <returns></returns>
    public Vector2 GetSetCoords()
    {
        Vector2 pos = Vector2.zero;
        if (canteenPoints != null && canteenPoints.Length > 0)
        {
            for (int i = 0; i < canteenPoints.Length; i++)
            {
                pos = canteenPoints[i].pos;
                // The grid is indexed [x, y, 0], with pos cast to int. If no point is walkable,
                // the loop ends holding the last point's pos, so three blocked points return the
                // third one's pos; only zero points give Vector2.zero.
                if (GridMaster.GridBase.GetInstance().grid[(int)pos.x, (int)pos.y, 0].isWalkable == true)
                {
                    return pos;
                }
            }
        }

        return pos;
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 刷新道具
    /// </summary>
    public void RefreshPropIds()
    {
        // When the two lengths differ, nothing is refreshed. Entry i always drives Seat[i].
        if (propIds.Length == Seat.Length)
        {
            for (int i = 0; i < propIds.Length; i++)
            {
                var foods = ResolvingCSV.GetFoodByID(propIds[i]);
                if (foods == null)
                {
                    Seat[i].GetComponent<SpriteRenderer>().sprite = null;
                }
                else
                {             
                    var itemtable = ResolvingCSV.ItemTableDataByID(foods.itemId);
                    // The sheet and sprite names are both "s" followed by the item's icon, looked
                    // up in the "pictures.unity3d" bundle.
                    Seat[i].GetComponent<SpriteRenderer>().sprite = huqiang.Data.ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName("s" + itemtable.icon), "s" + itemtable.icon);
                }
            }
        }
    }
}

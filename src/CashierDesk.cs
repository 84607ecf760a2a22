using UnityEngine;

/// <summary>
/// Cashier desk. The checkout point comes from its CanteenPoint children and the route comes from
/// canteenPointList.
/// </summary>
public class CashierDesk : MonoBehaviour
{
    //每个点的相对坐标
    CanteenPoint[] canteenPoints;
    public CanteenPointList canteenPointList;//取餐点
    // Start is called before the first frame update
    void Start()
    {
    }
    private void OnEnable()
    {
        canteenPoints = transform.GetComponentsInChildren<CanteenPoint>();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// 获取一个空闲的收银点
    /// </summary>
    /// <returns></returns>
    public Vector2 GetSetCoords()
    {
        Vector2 pos = Vector2.zero;
        if (canteenPoints != null&&canteenPoints.Length>0)
        {
            // Always uses the first collected point; returns Vector2.zero when none are active.
            pos = canteenPoints[0].pos;
        }
        return pos;
    }

    /// <summary>
    /// 获取一个空闲的收银路线
    /// </summary>
    /// <returns></returns>
    public CanteenPoint[] GetCoords()
    {
        // Returns the inspector array itself, so every caller shares the same points.
        return canteenPointList.list;
    }
}

/*
 * Drives a recycled vertical list of datasNum rows of height itemHeight, where each row object
 * shows four sprite-and-text cells from aaa and bbb. Start copies Socket1's data into those
 * arrays, sizes the content to fit all rows, and creates at most maxItemCount + 1 row objects. As
 * the ScrollRect moves, OnScrollMove moves the row leaving the top to the bottom, or the bottom
 * row back to the top, and refills its cells. The field j is the shared cursor into the cell
 * arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuperScrollView : MonoBehaviour
{
    // 创建不同类型UI所要显示的Sprite数组
    public Sprite[] aaa = new Sprite[100];
    public string[] bbb = new string[100];
    // 上下移动的UI GameObject
    public Transform ConTent;
    private ScrollRect mScrollRect = null;
    private RectTransform mContentRect = null;
    public GameObject itemPrefab = null;
    /// <summary>
    /// Content height and every row position are multiples of this value.
    /// </summary>
    public float itemHeight;
    public int maxItemCount;
    public int datasNum;
    /// <summary>
    /// Counts the rows created so far and sets the vertical offset of the next new row.
    /// </summary>
    int currentItemCount;
    /// <summary>
    /// These give the data rows shown by the first and last objects in itemList.
    /// </summary>
    int firstIndex = 0;
    int lastIndex = 0;
    /// <summary>
    /// Holds the row objects in on-screen order, top first, and recycling rotates it.
    /// </summary>
    List<GameObject> itemList = null;

    void Start()
    {
        itemList = new List<GameObject>();
        mScrollRect = transform.GetComponent<ScrollRect>();
        mContentRect = mScrollRect.content.transform.GetComponent<RectTransform>();
        // Every scroll change, whether from drag, inertia or code, goes through OnScrollMove.
        mScrollRect.onValueChanged.AddListener((vec) =>
        {
            OnScrollMove(vec);
        });
        #region Scroller存储资源赋值   
        // Socket1.gamearr and foodscount must be filled before this Start runs. The cell arrays
        // grow to four cells for each of the datasNum rows.
        System.Array.Resize(ref aaa, Mathf.Max(aaa.Length, datasNum * 4));
        System.Array.Resize(ref bbb, Mathf.Max(bbb.Length, datasNum * 4));
        for (int i = 0; i < Socket1.gamearr.Count; i++)
        {
            aaa[i] = Socket1.gamearr[i];
        }
        for (int i = 0; i < Socket1.foodscount.Count; i++)
        {
            bbb[i] = Socket1.foodscount[i];
        }
        #endregion
        SetScroller();
    }
    public void SetScroller()
    {
        SetContentHeight();
        InitCountent();
    }
    /// <summary>
    /// 设置显示列表高度度
    /// </summary>
    private int j;//为了目标文件而声明的变量
    public void SetContentHeight()
    {
        // For example, 10 rows of 100 units give a content height of 1000, so the scrollbar spans
        // every row even though only a few objects exist.
        mContentRect.sizeDelta = new Vector2(mContentRect.sizeDelta.x, itemHeight * datasNum);
    }
    /// <summary>
    /// 初始化列表内容
    /// </summary>
    public void InitCountent()
    {
        //最大元素
        int maxItemCourt = Mathf.Clamp(datasNum, 0, maxItemCount + 1);
        // For example, datasNum 20 with maxItemCount 5 creates 6 row objects, while datasNum 3
        // creates 3.
        for(int i = j; i < maxItemCourt; i++)
        {
            #region 100

            GameObject item = Instantiate(itemPrefab,ConTent);
            item.transform.SetParent(mContentRect.transform);
            item.name = i.ToString();
            item.transform.Find("1").GetComponent<Image>().sprite = aaa[j];
            item.transform.Find("1/Text").GetComponent<Text>().text = bbb[j].ToString();
            RectTransform r1 = item.GetComponent<RectTransform>();
            // A top-centre pivot and anchor mean a negative y of itemHeight * currentItemCount
            // stacks the rows downward.
            r1.pivot = new Vector2(0.5f, 1);
            r1.anchorMax = new Vector2(0.5f, 1);
            r1.anchorMin = new Vector2(0.5f, 1);
            r1.anchoredPosition = new Vector2(0, -itemHeight * currentItemCount);

            // Each row reads four consecutive cells, j to j + 3.
            item.transform.Find("2").GetComponent<Image>().sprite = aaa[j+1];
            item.transform.Find("2/Text").GetComponent<Text>().text = bbb[j + 1].ToString();
            RectTransform r2 = item.GetComponent<RectTransform>();
            r1.pivot = new Vector2(0.5f, 1);
            r1.anchorMax = new Vector2(0.5f, 1);
            r1.anchorMin = new Vector2(0.5f, 1);
            r1.anchoredPosition = new Vector2(0, -itemHeight * currentItemCount);

            item.transform.Find("3").GetComponent<Image>().sprite = aaa[j + 2];
            item.transform.Find("3/Text").GetComponent<Text>().text = bbb[j + 2].ToString();
            RectTransform r3 = item.GetComponent<RectTransform>();
            r1.pivot = new Vector2(0.5f, 1);
            r1.anchorMax = new Vector2(0.5f, 1);
            r1.anchorMin = new Vector2(0.5f, 1);
            r1.anchoredPosition = new Vector2(0, -itemHeight * currentItemCount);

            item.transform.Find("4").GetComponent<Image>().sprite = aaa[j + 3];
            item.transform.Find("4/Text").GetComponent<Text>().text = bbb[j + 3].ToString();
            RectTransform r4 = item.GetComponent<RectTransform>();
            r1.pivot = new Vector2(0.5f, 1);
            r1.anchorMax = new Vector2(0.5f, 1);
            r1.anchorMin = new Vector2(0.5f, 1);
            r1.anchoredPosition = new Vector2(0, -itemHeight * currentItemCount);
            // Once initialization ends, j equals 4 * (lastIndex + 1), the first cell after the
            // last shown row.
            j = j + 4;
            #endregion
            currentItemCount++;
            lastIndex = i;
            itemList.Add(item);
        }
    }
    /// <summary>
    /// 当滚动视图变化
    /// </summary>
    /// <param name="pVec"></param>
    private void OnScrollMove(Vector2 pVec)
    {
        // Each pass handles the content having scrolled past the bottom of the first row. For
        // example, with itemHeight 100 and firstIndex 0, a y of 150 gives one pass and a y of 250
        // gives two.
        while(mContentRect.anchoredPosition.y > (firstIndex + 1) * itemHeight)
        {
            // Stops once the final data row is shown, so lastIndex never passes datasNum - 1.
            if (lastIndex == datasNum - 1) break;
            GameObject fitstItem = itemList[0];
            RectTransform r = fitstItem.GetComponent<RectTransform>();
            itemList.RemoveAt(0);
            itemList.Add(fitstItem);
            // The recycled row goes one row below the current last row.
            r.anchoredPosition = new Vector2(0, -(lastIndex + 1) * itemHeight);
            firstIndex++; 
            lastIndex++;
            fitstItem.transform.Find("1").GetComponent<Image>().sprite = aaa[j];
            fitstItem.transform.Find("1/Text").GetComponent<Text>().text = bbb[j];
            fitstItem.transform.Find("2").GetComponent<Image>().sprite = aaa[j+1];
            fitstItem.transform.Find("2/Text").GetComponent<Text>().text = bbb[j + 1];
            fitstItem.transform.Find("3").GetComponent<Image>().sprite = aaa[j + 2];
            fitstItem.transform.Find("3/Text").GetComponent<Text>().text = bbb[j + 2];
            fitstItem.transform.Find("4").GetComponent<Image>().sprite = aaa[j + 3];
            fitstItem.transform.Find("4/Text").GetComponent<Text>().text = bbb[j + 3];
            j = j + 4;
        }
        // Handles the reverse case: while the content sits above the first row's top and rows
        // remain above it, the bottom object moves up to firstIndex - 1.
        while (mContentRect.anchoredPosition.y < firstIndex * itemHeight && firstIndex != 0)
        {
            GameObject lastItem = itemList[itemList.Count - 1];
            RectTransform r = lastItem.GetComponent<RectTransform>();
            itemList.RemoveAt(itemList.Count-1);
            itemList.Insert(0,lastItem);
            r.anchoredPosition = new Vector2(0, -(firstIndex-1) * itemHeight);
            firstIndex--;
            lastIndex--;
            // The offset is four cells for each live row object plus one more row.
            int k = j - 4 * (itemList.Count + 1);
            lastItem.transform.Find("1").GetComponent<Image>().sprite = aaa[k];
            lastItem.transform.Find("1/Text").GetComponent<Text>().text = bbb[k];
            lastItem.transform.Find("2").GetComponent<Image>().sprite = aaa[k + 1];
            lastItem.transform.Find("2/Text").GetComponent<Text>().text = bbb[k + 1];
            lastItem.transform.Find("3").GetComponent<Image>().sprite = aaa[k + 2];
            lastItem.transform.Find("3/Text").GetComponent<Text>().text = bbb[k + 2];
            lastItem.transform.Find("4").GetComponent<Image>().sprite = aaa[k + 3];
            lastItem.transform.Find("4/Text").GetComponent<Text>().text = bbb[k + 3];
            // Together with the forward loop, this keeps j equal to 4 * (lastIndex + 1).
            j = j -4;
        }
    }

}

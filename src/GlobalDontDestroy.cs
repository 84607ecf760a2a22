/*
 * Shows, places and clones a few child markers of this object: an axis overlay, a tile selection
 * marker, a target halo and a hit effect. Awake sets Instance and looks the children up by name,
 * so it must run before any other method. Positions are scaled for the screen, passed through
 * HguiCoordinateToUgui.ToUgui and turned into world points by Camera.main.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.Universal;

/// <summary> 场景切换不销毁的对象</summary>
public class GlobalDontDestroy : MonoBehaviour
{
    public static GlobalDontDestroy Instance;
    GameObject TenEven;
    GameObject selectMonster;
    GameObject selectHalo;
    GameObject hit;

    private void Awake()
    {
        Instance = this;

        // Find returns null for a missing child name, and .gameObject then throws, leaving the
        // later fields unset.
        TenEven = transform.Find("TenEven").gameObject;
        TenEven.SetActive(false);

        selectMonster = transform.Find("selectMonster").gameObject;
        selectMonster.SetActive(false);
        selectHalo = transform.Find("selectHalo").gameObject;
        hit = transform.Find("hit").gameObject;
        selectHalo.SetActive(false);
    }


    /// <summary>
    /// 坐标轴线的控制
    /// </summary>
    /// <param name="hide"></param>
    public void SetTenEven(bool hide)
    {
        // The flag goes straight to SetActive, so true shows the overlay.
        TenEven.SetActive(hide);
    }

    List<GameObject> selectMonsters = new List<GameObject>();

    /// <summary>
    /// 可选择的地图地格标记
    /// </summary>
    /// <param name="hide"></param>
    public void SetSelectMonster(bool hide, Vector3 pos)
    {
        selectMonster.transform.position = pos;
        selectMonster.SetActive(hide);
    }

    public void SetSelectMonster(bool hide, Vector3[] pos)
    {
        for (int i = 0; i < pos.Length; i++)
        {
            GameObject go = Instantiate(selectMonster);
            Vector3 vc = pos[i];
            // The factor is 1920·width/(1080·height): 1 on a 1080-wide, 1920-tall screen and about
            // 3.16 on a 1920-wide, 1080-tall one.
            vc *= 1920f / Screen.height / (1080f / Screen.width);
            vc = HguiCoordinateToUgui.ToUgui(vc);
            vc.z += 1f;
            go.transform.position = Camera.main.ScreenToWorldPoint(vc);
            selectMonsters.Add(go);
            go.SetActive(hide);
        }
    }

    public void SetSelectMonsterHide()
    {
        for (int i = 0; i < selectMonsters.Count; i++)
        {
            Destroy(selectMonsters[i]);
        }
        selectMonsters.Clear();
    }

    public void SetSelectMonsterHide(Vector3 pos)
    {
        Vector3 go = pos;
        go *= 1920f / Screen.height / (1080f / Screen.width);
        go = HguiCoordinateToUgui.ToUgui(go);
        go.z += 1f;
        for (int i = 0; i < selectMonsters.Count; i++)
        {
            // Repeating the placement conversion reproduces the clone's world point. Only the
            // first match is removed, and then the method returns.
            if (selectMonsters[i].transform.position == Camera.main.ScreenToWorldPoint(go))
            {
                DestroyImmediate(selectMonsters[i]);
                selectMonsters.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// 战斗角色目标框选中
    /// </summary>
    /// <param name="hide"></param>
    /// <param name="pos"></param>
    public void SetSelectHalo(bool hide, Vector3 pos)
    {
        selectHalo.SetActive(hide);
        Vector3 vc = pos;
        vc *= 1920f / Screen.height / (1080f / Screen.width);
        vc = HguiCoordinateToUgui.ToUgui(vc);
        selectHalo.transform.position = Camera.main.ScreenToWorldPoint(vc);
        vc = selectHalo.transform.localPosition;
        // Only local z is overwritten, which puts the halo at a fixed depth under its parent.
        vc.z = -51f;
        selectHalo.transform.localPosition = vc;
    }

    /// <summary>
    /// 攻击时的影子
    /// </summary>
    /// <param name="pos"></param>
    public void CreatHitEff(Vector3 pos)
    {
        // The lift is scaled with the rest, so 50 becomes about 158 on a 1920-wide, 1080-tall
        // screen. These clones are not kept in any list.
        pos.y += 50f;
        GameObject go = Instantiate(hit);
        Vector3 vc = pos;
        vc *= 1920f / Screen.height / (1080f / Screen.width);
        vc = HguiCoordinateToUgui.ToUgui(vc);
        vc.z += 1f;
        go.transform.position = Camera.main.ScreenToWorldPoint(vc);
        go.SetActive(true);
    }
}

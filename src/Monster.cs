/*
 * Drives a combat sprite through an attack lunge, a hit shake with flicker, a death scroll and an
 * appear effect. The first three are advanced from Update by flags, the last by a coroutine. The
 * callback classes bundle a delegate with its arguments, so the effect can call it once the motion
 * reaches its point. Hits arriving while one is pending are queued and replayed by BeAtkWait at
 * half-second gaps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region 可保存节点
public class BeAtkCallBack
{
    public Action<huqiang.Core.HGUI.HImage, float, DmgData, Vector3> BeAtkBack;
    public huqiang.Core.HGUI.HImage element;
    public float hp;
    public DmgData dmgData;
    public Vector3 pos;
}
public class AtkCallBack
{
    public Action<ReceiveFightInfo> AtkBack;
    public ReceiveFightInfo fightInfo;
}

public class DieCallBack
{
    public Action<int, bool, ReceiveFightInfo> DieBack;
    public int index;
    public bool isEnemy;
    public ReceiveFightInfo fightInfo;
}
#endregion

public class Monster : MonoBehaviour
{
    #region 成员变量
    Material material;

    SpriteRenderer sprite;

    float duration = 0.4f;
    float flickerGap = 0.1f;
    Vector2 offset = Vector2.zero;
    /// <summary>
    /// Atk and BeATK overwrite time1 and time2 with 0.2 and 0.4, so these defaults apply only
    /// before the first call.
    /// </summary>
    float time1 = 0.5f;//位移过渡时间1
    float time2 = 1f;//位移过渡时间2

    float dis = 1f;//位移距离正
    float dis2 = -1f;//位移距离负

    public System.Collections.Generic.Queue<BeAtkCallBack> beAtkCallBacks = new System.Collections.Generic.Queue<BeAtkCallBack>();//受击回调队列

    public bool isAtk;
    public bool isdie;
    public bool isBeATK;
    public AtkCallBack AtkBack;
    public BeAtkCallBack BeAtkBack;
    public DieCallBack DieBack;

    float curduration;
    float curtime;

    Vector3 pos;
    #endregion

    #region Unity初始化函数相关，生命周期
    void Awake()
    {
        sprite = this.GetComponent<SpriteRenderer>();
        material = sprite.material;
    }
    void Start()
    {
    }
    void Update()
    {
        AtkFun();
        DieFun();
        BeATKFun();
    }
    #endregion

    #region 受击相关
    public void BeATK(BeAtkCallBack back)
    {
        // A pending BeAtkBack means an earlier hit has not reported yet. BeAtkWait clears it 0.1 s
        // after the flicker ends, so hits after that start a fresh sequence.
        if (BeAtkBack != null)
        {
            beAtkCallBacks.Enqueue(back);
        }
        else
        {
            BeAtkBack = back;
            isBeATK = true;
            curduration = 0f;

            pos = this.transform.position;
            // isAtk is set as well, so AtkFun also moves the sprite by dis and advances the same
            // curtime during the hit.
            isAtk = true;
            time1 = 0.2f;
            time2 = 0.4f;
            curtime = 0f;
            dis = -dis;


        }
    }
    /// <summary>
    /// 受击动画
    /// </summary>
    void BeATKFun()
    {
        if (isBeATK)
        {
            BeAtkdisplacement();
            curduration += Time.deltaTime;
            // With flickerGap at 0.1, alpha alternates: half from 0 to 0.1 s, full from 0.1 to 0.2
            // s, and so on until duration reaches 0.4.
            int count = (int)(curduration / flickerGap) % 2;
            if (count == 0)
            {
                sprite.color = new Color(1, 1, 1, .5f);
            }
            else if (count == 1)
            {
                sprite.color = new Color(1, 1, 1, 1);
            }

            if (curduration >= duration)
            {
                sprite.color = new Color(1, 1, 1, 1);
                isBeATK = false;

                if (BeAtkBack != null && BeAtkBack.BeAtkBack != null)
                {
                    StartCoroutine("BeAtkWait");
                }

            }
        }
    }
    #endregion

    /// <summary>
    /// 写在sprite上实现受击动画
    /// </summary>
    /// <param name="color"></param>
    public void SpriteColor(Color color)
    {
        // The new texture is replaced by the sprite's own, so pixels are written into the shared
        // texture. GetPixel needs that texture to be readable.
        Texture2D texture = new Texture2D(sprite.sprite.texture.width, sprite.sprite.texture.height, TextureFormat.BGRA32, false);
        texture = sprite.sprite.texture;
        for (int y = 0; y < texture.height; y++)
        {
            for (int x = 0; x < texture.width; x++)
            {
                if (texture.GetPixel(x, y).a != 0)
                {
                    texture.SetPixel(x, y, color);
                }
            }
        }
        texture.Apply();
    }

    #region 死亡相关
    public void Die(DieCallBack back)
    {
        BGMAudioManagerEx.PlayOther("死亡.mp3");
        DieBack = back;
        // The Animator is removed right away, so it no longer drives this object during the
        // scroll.
        DestroyImmediate(this.GetComponent<Animator>());
        isdie = true;
    }
    void DieFun()
    {
        if (isdie)
        {
            // The offset rises by 1 per second, so the callback fires about one second after Die,
            // with the offset clamped at 1.
            offset.y += Time.deltaTime * 1;
            if (offset.y >= 1)
            {
                isdie = false;
                offset.y = 1;
                if (DieBack != null && DieBack.DieBack != null)
                {
                    DieBack.DieBack(DieBack.index, DieBack.isEnemy, DieBack.fightInfo);
                }
            }
            material.mainTextureOffset = offset;
        }
    }
    #endregion

    /// <summary>
    /// 受击时的抖动
    /// </summary>
    void BeAtkdisplacement()
    {
        curtime += Time.deltaTime;

        Vector3 v = this.transform.position;
        // With dis2 at -1, the sprite drifts left 1 unit per second until time1, drifts back until
        // time2, then snaps to pos.
        if (curtime > time2)
        {
            isAtk = false;
            this.transform.position = pos;
        }
        else if (curtime > time1)
        {
            v.x -= Time.deltaTime * dis2;
            this.transform.position = v;
        }
        else if (curtime > 0)
        {
            v.x += Time.deltaTime * dis2;
            this.transform.position = v;
        }
    }

    #region 攻击相关
    public void Atk(AtkCallBack back)
    {
        AtkBack = back;
        pos = this.transform.position;
        isAtk = true;
        time1 = 0.2f;
        time2 = 0.4f;
        curtime = 0f;
        // After SetDis(1), dis2 is -1 and dis becomes 2, so the lunge moves 2 units per second:
        // 0.4 units out over 0.2 s and then back.
        dis = -2f * Mathf.Sign(dis2);
        Debug.Log("攻击开始");
    }
    void AtkFun()
    {
        if (isAtk)
        {
            curtime += Time.deltaTime;
            Vector3 v = this.transform.position;
            if (curtime > time2)
            {
                isAtk = false;
                this.transform.position = pos;
            }
            else if (curtime > time1)
            {
                v.x -= Time.deltaTime * dis;

                this.transform.position = v;

                // AtkBack is nulled after the call, so the callback fires once, on the first frame
                // past time1.
                if (AtkBack != null && AtkBack.AtkBack != null)
                {
                    BGMAudioManagerEx.PlayOther("攻击.mp3");
                    AtkBack.AtkBack(AtkBack.fightInfo);
                    AtkBack = null;
                    Debug.Log("触发攻击回调");
                }
            }
            else if (curtime > 0)
            {
                v.x += Time.deltaTime * dis;
                this.transform.position = v;
            }
        }
    }
    #endregion

    public void SetDis(int dir)
    {
        // dis and dis2 are kept opposite: SetDis(-1) gives dis -1 and dis2 1.
        dis = dir;
        dis2 = -dir;
    }

    /// <summary>
    /// 广播攻击，过渡时间过后执行
    /// </summary>
    /// <returns></returns>
    private IEnumerator AtkWait()
    {
        yield return new WaitForSeconds(0.1f);
        // Expects AtkBack and its delegate to be non-null when the 0.1 s wait ends.
        AtkBack.AtkBack(AtkBack.fightInfo);
        AtkBack = null;
        StopCoroutine("AtkWait");
    }
    /// <summary>
    /// 广播受击，队列遍历执行
    /// </summary>
    /// <returns></returns>
    private IEnumerator BeAtkWait()
    {
        yield return new WaitForSeconds(0.1f);
        if (BeAtkBack != null)
        {
            BeAtkBack.BeAtkBack(BeAtkBack.element, BeAtkBack.hp, BeAtkBack.dmgData, BeAtkBack.pos);
            BeAtkBack = null;
        }
        // The count is read once when the loop starts, so entries queued during the waits are not
        // dequeued here. Each replayed hit is lifted 20 on y from its own stored pos.
        for (int i = beAtkCallBacks.Count - 1; i >= 0; i--)
        {
            yield return new WaitForSeconds(0.5f);
            BeAtkCallBack back = beAtkCallBacks.Dequeue();
            if (back != null)
            {
                back.pos.y += 20f;
                back.BeAtkBack(back.element, back.hp, back.dmgData, back.pos);
            }
        }
    }

    public void StartMonsterShow()
    {
        StartCoroutine("MonsterShow");
    }
    private IEnumerator MonsterShow()
    {
        bool show = true;
        Color sc = huqiang.Extand.ToColor(0x000000FF);
        Color ec = huqiang.Extand.ToColor(0xFFFFFFFF);
        float st = Time.time;
        float et = 0.25f;
        while (show)
        {
            if (Time.time - st < et)
            {
                // At 0.125 s, t is 0.5, giving half scale and a colour halfway between sc and ec.
                // The last step sets the end values exactly.
                float t = (Time.time - st) / et;
                transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, t);
                sprite.color = Color.Lerp(sc, ec, t);
            }
            else
            {
                transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, 1f);
                sprite.color = Color.Lerp(sc, ec, 1f);
                show = false;
            }
            yield return new WaitForFixedUpdate();
        }
    }
}

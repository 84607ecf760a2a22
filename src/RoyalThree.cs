/*
 * A three-character picker where left and right buttons rotate three sprites through each other's
 * positions in a coroutine. The front sprite is grown and lightened while the others shrink and
 * dim. SelectGo tracks the chosen index and updates the name label and prompt. Confirming sends a
 * guidance request whose monsterId depends on SelectGo, shows the page's Main again and passes 606
 * to TaskManagger. Playing blocks new rotations until the current one ends.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using huqiang;
using huqiang.UIModel;

public class RoyalThree : MonoBehaviour
{
    /// <summary>
    /// The three parallel arrays share indices with Royal. Royalorigin, Royalmidpoint and
    /// RoyalVector hold each sprite's start, curve midpoint and end for the current rotation.
    /// </summary>
    Transform[] Royal = new Transform[3];
    SpriteRenderer[] RoyalRd = new SpriteRenderer[3];
    Vector3[] Royalorigin = new Vector3[3];
    Vector3[] Royalmidpoint = new Vector3[3];
    Vector3[] RoyalVector = new Vector3[3];
    /// <summary>
    /// Index 0–2 of the selected character. It wraps both ways and drives the name text, prompt and
    /// monsterId.
    /// </summary>
    int SelectGo = 0;

    Transform select;
    Transform notarize;
    Text Name;
    Button right;
    Button left;
    Button notarizeBtn;
    Text tip;
    Button Yes;
    Button No;
    public static RoyalThree Instance;
    private void Awake()
    {
        Instance = this;
        // The object deactivates itself at once and stays hidden until activated from elsewhere.
        // Unity therefore runs Start, and attaches the listeners, only on first activation.
        gameObject.SetActive(false);
        Royal[0] = transform.Find("Royal03");
        Royal[1] = transform.Find("Royal01");
        Royal[2] = transform.Find("Royal02");
        RoyalRd[0] = Royal[0].GetComponent<SpriteRenderer>();
        RoyalRd[1] = Royal[1].GetComponent<SpriteRenderer>();
        RoyalRd[2] = Royal[2].GetComponent<SpriteRenderer>();
        select = transform.Find("UI/select");
        Name = select.Find("Name").GetComponent<Text>();
        right = select.Find("right").GetComponent<Button>();
        left = select.Find("left").GetComponent<Button>();
        notarizeBtn = select.Find("notarizeBtn").GetComponent<Button>();

        notarize = transform.Find("UI/notarize");
        tip = notarize.Find("tip").GetComponent<Text>();
        Yes = notarize.Find("Yes").GetComponent<Button>();
        No = notarize.Find("No").GetComponent<Button>();
    }
    // Start is called before the first frame update
    void Start()
    {
        right.onClick.AddListener(RightClick);
        left.onClick.AddListener(LeftClick);
        notarizeBtn.onClick.AddListener(NotarizeBtnClick);
        Yes.onClick.AddListener(YesClick);
        No.onClick.AddListener(NoClick);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void RightClick()
    {
        // Ignored while a rotation is running, so positions aren't re-read mid-animation.
        if (!Playing)
        {
            SetPlayAnimation(false);
        }

    }
    void LeftClick()
    {
        if (!Playing)
        {
            SetPlayAnimation(true);
        }
    }
    void NotarizeBtnClick()
    {
        // The select panel and the confirm panel are swapped, and NoClick swaps them back.
        select.gameObject.SetActive(false);
        notarize.gameObject.SetActive(true);
    }
    void YesClick()
    {
        gameObject.SetActive(false);
        RequestGuidanceID msg = new RequestGuidanceID();
        msg.id = 1054;
        msg.ver = "0.01";
        msg.data = new GuidanceID();
        msg.data.ngId = 601;
        // Maps SelectGo 1, 2 and 0 to monsterId 3001001, 3002001 and 3003001.
        switch (SelectGo)
        {
            case 1:
                msg.data.monsterId = 3001001;
                break; 
            case 2:
                msg.data.monsterId = 3002001;
                break; 
            case 0:
                msg.data.monsterId = 3003001;
                break;
            default:
                break;
        }
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(msg));
        UIPage.CurrentPage.Main.activeSelf = true;
        TaskManagger.Instance.Cmd(606);
        Camera.main.orthographicSize = 18;
       

    }
    void NoClick()
    {
        select.gameObject.SetActive(true);
        notarize.gameObject.SetActive(false);
    }

    bool Playing;
    bool PlayIsLeft;
    /// <summary>
    /// Left moves sprite 0 to sprite 1's position, 1 to 2's and 2 to 0's. Right rotates the other
    /// way. Positions are captured now, so the coroutine works from fixed start and end points.
    /// </summary>
    void SetPlayAnimation(bool IsLeft)
    {
        Playing = true;
        PlayIsLeft = IsLeft;
        Royalorigin[0] = Royal[0].position;
        Royalorigin[1] = Royal[1].position;
        Royalorigin[2] = Royal[2].position;
        if(PlayIsLeft)
        {
            Debug.Log("左边点击");
            RoyalVector[0] = Royal[1].position;
            RoyalVector[1] = Royal[2].position;
            RoyalVector[2] = Royal[0].position;
            Royalmidpoint[0] = GetBetweenPoint(Royalorigin[0], RoyalVector[0]);
            Royalmidpoint[1] = GetBetweenPoint(Royalorigin[1], RoyalVector[1]);
            Royalmidpoint[2] = GetBetweenPoint(Royalorigin[2], RoyalVector[2]);
        }
        else
        {
            RoyalVector[0] = Royal[2].position;
            RoyalVector[1] = Royal[0].position;
            RoyalVector[2] = Royal[1].position;
            GetVerticalDir(GetBetweenPoint(Royalorigin[0], RoyalVector[0]));
            Royalmidpoint[0] = GetBetweenPoint(Royalorigin[0], RoyalVector[0]);
            Royalmidpoint[1] = GetBetweenPoint(Royalorigin[1], RoyalVector[1]);
            Royalmidpoint[2] = GetBetweenPoint(Royalorigin[2], RoyalVector[2]);
        }

        // The coroutine is started by name, so it can also be stopped by that name.
        StartCoroutine("PlayAnimation");

    }
    /// <summary>
    /// /a,b 求中点 //percent 0表示在a点 1.0表示在b点 0.5表示在中点
    /// </summary>
    Vector3 GetBetweenPoint(Vector3 start, Vector3 end, float percent = 0.5f)
    {
        Vector3 bc = (end - start).normalized;
        float distance = Vector3.Distance(start, end);
        return bc*(distance*percent) + start;
    }
    /// <summary>
    /// /_dir 求垂直方向
    /// </summary>
    public static Vector3 GetVerticalDir(Vector3 _dir)
    {
        if (_dir.z == 0)
        {
            return new Vector3(0, 0, -1);
        }
        return new Vector3(-_dir.z / _dir.x, 0, 1).normalized;
    }
    IEnumerator PlayAnimation()
    {

        float pro = 0;
        while (pro < 1)
        {
            // Progress rises by twice the frame time, so a rotation takes about half a second. It
            // is clamped to 1 so the last frame lands exactly on the targets.
            pro += Time.deltaTime*2;
            if(pro >= 1)
            {
                Debug.Log("左完成");
                pro = 1;
            }
            if (PlayIsLeft)
            {
                // num is the index that will be in front after this rotation. Left decrements with
                // wrap (0 becomes 2) and right increments with wrap (2 becomes 0), matching the
                // SelectGo update after the loop.
                int num = SelectGo - 1;
                if (num < 0)
                    num = 2;
                MonsterResize(num, pro);
            }
                
            else
            {
                int num = SelectGo + 1;
                if (num > 2)
                    num = 0;
                MonsterResize(num, pro);
            }
               
            var vector = huqiang.MathH.BezierPoint(pro, ref Royalorigin[0], ref Royalmidpoint[0], ref RoyalVector[0]);
            // z is forced to -99 for every sprite on every frame, whatever z they had before.
            vector.z = -99;
            Royal[0].transform.position = vector;
            vector = huqiang.MathH.BezierPoint(pro, ref Royalorigin[1], ref Royalmidpoint[1], ref RoyalVector[1]);
            vector.z = -99;
            Royal[1].transform.position = vector;
            vector = huqiang.MathH.BezierPoint(pro, ref Royalorigin[2], ref Royalmidpoint[2], ref RoyalVector[2]);
            vector.z = -99;
            Royal[2].transform.position = vector;
            yield return null;
        }
        if (PlayIsLeft)
        {
            SelectGo -= 1;
            if (SelectGo < 0)
                SelectGo = 2;
        }
        else
        {
            SelectGo += 1;
            if (SelectGo > 2)
                SelectGo = 0;
        }

        // After SelectGo is updated, the name text, its color and the confirmation prompt are set
        // for the new index.
        switch (SelectGo)
        {
            case 1:
                Name.text = "火焰山猫";
                Name.color = Extand.ToColor(0xFF5200FF);
                tip.text = "确定要选择<size=80><color=#FF5200>火焰山猫</color></size>吗?";
                break;
            case 2:
                Name.text = "水獭狗";
                Name.color = Extand.ToColor(0x00B3FFFF);
                tip.text = "确定要选择<size=80><color=#00B3FF>水獭狗</color></size>吗?";
                break;
            case 0:
                Name.text = "木叶兔";
                Name.color = Extand.ToColor(0x02FF00FF);
                tip.text = "确定要选择<size=80><color=#02FF00>木叶兔</color></size>吗?";
                break;
                default:
                    break;
        }

        // Cleared only after the final frame and the text update, so the buttons work again once
        // the rotation has finished.
        Playing = false;
    }
    /// <summary>
    /// 缩放动画 左边点击右边缓动  右边点击左边缓动
    /// </summary>
    void MonsterResize(int num,float pro)
    {
        for(int i = 0; i < Royal.Length; i++)
        {
            if(num != i)
            {
                if (Royal[i].localScale != Vector3.one * 0.8f)
                {
                    Royal[i].localScale = Vector3.Lerp(Vector3.one, Vector3.one * 0.8f, pro);
                    RoyalRd[i].color = Color.Lerp(Color.white, Extand.ToColor(0x737373ff), pro);
                }
            }
            else
            {
                Royal[i].localScale = Vector3.Lerp(Vector3.one * 0.8f, Vector3.one, pro);
                RoyalRd[i].color =Color.Lerp(Extand.ToColor(0x737373ff), Color.white, pro);
            }
        }
    }
}

/*
 * Drives a scripted customer scene in which a layered character walks, eats, pays and leaves while
 * the main camera chases it and a speech bubble types out lines. The root Animator's "state"
 * integer selects the current movement. Each child Animator plays a clip built from an action name
 * plus the matching CustomerClothing index, so all layers stay in the same action. curtext is the
 * shared step counter: WritingString types content, then OnFinish advances curtext and starts the
 * next line or action. StartAnimation begins the sequence, and Serving, SetEat, PayEff and the
 * other public methods are called from outside to move it on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using huqiang.UIModel;
using huqiang.Core.HGUI;
public class Task004_001 : MonoBehaviour
{
    /// <summary>
    /// Root Animator whose integer parameter "state" is set to values 1 through 7 as the scene
    /// moves on; Serving disables it until OnFinish step 7 enables it again.
    /// </summary>
    Animator animator;
    Animator acc;
    Animator clothes;
    Animator hair;
    Animator npc;
    Animator pants;
    Transform dialogText;
    Image textbg;
    /// <summary>
    /// Appearance indices appended to clip names; an acc value below zero means no accessory clip
    /// is played.
    /// </summary>
    CustomerClothing clothing;
    /// <summary>
    /// Scene step counter read by PlayAnimation, NextText and OnFinish: 0 before the intro, 7 once
    /// Serving runs, 8 to 10 during eating.
    /// </summary>
    int curtext = 0;
    Text text;
    /// <summary>
    /// Camera chase speed in world units per second; Update sets it to 1 when the camera first
    /// reaches the character, and from then on 1 means the camera locks onto the character every
    /// frame instead of chasing.
    /// </summary>
    float speed = 20;
    string content;
    /// <summary>
    /// When true, Update moves the main camera toward this object each frame.
    /// </summary>
    bool isfollow = false;
    /// <summary>
    /// Seconds left in the rising gold popup; above zero only after PayEff.
    /// </summary>
    float goldTime;
    Transform gold;
    private void Awake()
    {
        animator = GetComponent<Animator>();
        acc = transform.Find("acc").GetComponent<Animator>();
        clothes = transform.Find("clothes").GetComponent<Animator>();
        hair = transform.Find("hair").GetComponent<Animator>();
        npc = transform.Find("npc").GetComponent<Animator>();
        pants = transform.Find("pants").GetComponent<Animator>();
        dialogText = transform.Find("Canvas/dialog/dialogText");
        text = dialogText.GetComponent<Text>();
        textbg = transform.Find("Canvas/dialog/textbg").GetComponent<Image>();
        // The dialog bubble and gold popup start hidden; later steps show them when text or
        // payment begins.
        dialogText.parent.gameObject.SetActive(false);
        clothing = new CustomerClothing();
        gold = transform.Find("Canvas/gold/gold/goldText");
        gold.parent.parent.gameObject.SetActive(false);
    }
    void Start()
    {
    }
    public void StartAnimation()
    {
        // Pulls the camera to z -120 over the character; the walk state and camera following start
        // only when that move finishes.
        Vector3 start = new Vector3(transform.position.x, transform.position.y, -120);
        CameraManager.MainCameraMove(Camera.main.transform.position, start, 2, () =>
         {
            animator.SetInteger("state", 1);
            isfollow = true;
        });
    }
    private void Update()
    {
        if (isfollow)
        {
            // Distance is measured on x and y only, because Vector2 drops z, so the camera's z
            // offset does not keep it chasing.
            if (Vector2.Distance(transform.position, Camera.main.transform.position)>=0.1f)
            {
                // At speed 20 the camera closes about 20 units per second along the straight line
                // to the character.
                if (speed != 1)
                {
                    Vector2 direction = transform.position - Camera.main.transform.position;
                    Camera.main.transform.Translate(direction.normalized*Time.deltaTime*speed);
                }
                else
                {
                    // Once locked at speed 1, the camera is placed directly over the character at
                    // z -100 each frame, even when it is more than 0.1 away.
                    Vector3 vc = transform.position;
                    vc.z = -100;
                    Camera.main.transform.position = vc;
                }
            }
            else
            {
                // First arrival within 0.1 switches to locked mode; speed is not set back to 20
                // anywhere.
                speed = 1f;
                Vector3 vc = transform.position;
                vc.z = -100;
                Camera.main.transform.position = vc;
            }
        }
        if (goldTime > 0)
        {
            goldTime -= Time.deltaTime;
            // The popup climbs 1200 local units per second, so with goldTime 0.5 it rises about
            // 600 before hiding.
            gold.parent.parent.transform.localPosition += Vector3.up * Time.deltaTime * 1200;
            if (goldTime <= 0)
            {
                gold.parent.parent.gameObject.SetActive(false);
            }
        }
    }
    public void PlayAnimation(string name)
    {
        if (clothing == null)
        {
            return;
        }
        if (clothing.acc>=0)
        {
            acc.Play(name+ clothing.acc);
        }
        clothes.Play(name + clothing.clothes);
        hair.Play(name + clothing.hair);
        npc.Play(name);
        pants.Play(name + clothing.pants);
        // Only steps 0, 3 and 8 react here; at any other step only the clips change.
        if (curtext == 0)
        {
            content = "咕......";
            text.text = "";
            curtext = 1;
            // StartCoroutine and Invoke take method names as strings, so renaming WritingString,
            // OnFinish, FindCuisine, Pay, Leavea or MoveToCanteen breaks these calls without a
            // compile error.
            StartCoroutine("WritingString");
            dialogText.parent.gameObject.SetActive(true);
            animator.SetInteger("state", 2);
        }
        else if (curtext == 3)
        {
            curtext = 4;
            // Set at once rather than typed by WritingString.
            dialogText.GetComponent<Text>().text = "好像还没准备好嘛，什么都没有的样子……";
            dialogText.parent.gameObject.SetActive(true);
            animator.SetInteger("state", 3);
        }
        else if (curtext == 8)
        {
            // Half a second later the restaurant is reset and the character walks to it.
            Invoke("FindCuisine", 0.5f);
        }
    }
    void FindCuisine()
    {
        // Clears every seat sprite and sets every prop slot to -1 on the first WarmStageModel
        // found; when none exists this is skipped, but the cuisine object is still shown.
        var w = FindObjectOfType<WarmStageModel>(); //找餐厅的工作台
        if (w != null)
        {
            foreach (var item in w.Seat)    //重置猫咪餐厅
            {
                item.GetComponent<SpriteRenderer>().sprite = null;
            }
            for (int i = 0; i < w.propIds.Length; i++)
            {
                w.propIds[i] = -1;
            }
        }
        transform.Find("cuisine").gameObject.SetActive(true);
        if (clothing.acc >= 0)
        {
            acc.Play("walk" + clothing.acc);
        }
        clothes.Play("walk" + clothing.clothes);
        hair.Play("walk" + clothing.hair);
        npc.Play("walk");
        pants.Play("walk" + clothing.pants);
        animator.SetInteger("state", 5);
    }
    public void SetEat()
    {
        dialogText.parent.gameObject.SetActive(false);
        transform.position = new Vector3(12.9f, 9.45f, 9.45f);
        transform.Find("cuisine").gameObject.SetActive(false);
        transform.Find("sCuisine").gameObject.SetActive(true);
        if (clothing == null)
        {
            return;
        }
        if (clothing.acc >= 0)
        {
            acc.Play("eat" + clothing.acc);
        }
        clothes.Play("eat" + clothing.clothes);
        hair.Play("eat" + clothing.hair);
        npc.Play("eat");
        pants.Play("eat" + clothing.pants);
        // Step 8: when this line finishes typing, OnFinish types the "！！！" line, then the praise
        // line, then schedules Pay.
        curtext = 8;
        content = "唔姆唔姆";
        print("-------qqqqqqq---------");
        text.text = "";
        StartCoroutine("WritingString");
    }

    /// <summary>
    /// Reached through Invoke from OnFinish step 10, two seconds after the last eating line.
    /// </summary>
    void Pay()
    {
        transform.Find("sCuisine").gameObject.SetActive(false);
        dialogText.parent.gameObject.SetActive(false);
        if (clothing == null)
        {
            return;
        }
        if (clothing.acc >= 0)
        {
            acc.Play("walk" + clothing.acc);
        }
        clothes.Play("walk" + clothing.clothes);
        hair.Play("walk" + clothing.hair);
        npc.Play("walk");
        pants.Play("walk" + clothing.pants);
        animator.SetInteger("state", 6);
    }
    public void StopFollow()
    {
        isfollow = false;
    }
    public void PayEff()
    {
        // The gold popup shows for 0.5 s, and Leavea runs at 0.7 s, after the popup has hidden.
        goldTime = 0.5f;
        Invoke("Leavea", 0.7f);
        gold.parent.parent.gameObject.SetActive(true);
    }
    public void Leavea()
    {
        dialogText.parent.gameObject.SetActive(false);
        if (clothing == null)
        {
            return;
        }
        if (clothing.acc >= 0)
        {
            acc.Play("walk" + clothing.acc);
        }
        clothes.Play("walk" + clothing.clothes);
        hair.Play("walk" + clothing.hair);
        npc.Play("walk");
        pants.Play("walk" + clothing.pants);
        animator.SetInteger("state", 7);
    }
    public void Dispose()
    {
        // Destroy takes effect at the end of the frame, so the lines below still run on this
        // instance.
        Destroy(gameObject);
        UIPage.CurrentPage.Main.activeSelf = true;
        HText.DirtyAll();
        TaskManagger.Instance.Cmd(505);
    }
    #region 控制台调用

    /// <summary>
    /// Manual stepping for steps 1 to 5 that sets each line at once instead of typing it; step 3
    /// starts the run toward the canteen but, unlike OnFinish, leaves curtext at 3.
    /// </summary>
    public void NextText()
    {
        if (curtext == 1)
        {
            curtext = 2;
            dialogText.GetComponent<Text>().text = "（´Д`）怎么还没找到餐厅？我快饿死了。。";
        }
        else if (curtext == 2)
        {
            curtext = 3;
            dialogText.GetComponent<Text>().text = "诶？这边正好有家食堂，是新开张的吗？";
        }
        else if (curtext == 3)
        {
            dialogText.parent.gameObject.SetActive(false);
            if (clothing == null)
            {
                return;
            }
            if (clothing.acc >= 0)
            {
                acc.Play("run" + clothing.acc);
            }
            clothes.Play("run" + clothing.clothes);
            hair.Play("run" + clothing.hair);
            npc.Play("run");
            pants.Play("run" + clothing.pants);
            animator.SetInteger("state", 3);
        }
        else if (curtext == 4)
        {
            curtext = 5;
            dialogText.GetComponent<Text>().text = "(*′口`) 溜了溜了";
        }
        else if (curtext == 5)
        {
            curtext = 6;
            dialogText.GetComponent<Text>().text = "但……但是我饿到快走不动了……";
        }
    }
    #endregion

    /// <summary>
    /// Typewriter that adds one character every 0.1 s, refits the bubble, and calls OnFinish one
    /// second after the last character; a 7-character line takes 0.7 s plus that second. Callers
    /// clear text.text first, because the loop continues from the current text length.
    /// </summary>
    IEnumerator WritingString()
    {
        // Resets the bubble before the first character so the previous line's size does not
        // linger.
        textbg.rectTransform.sizeDelta = new Vector2(700, 400);
     
        while (text.text.Length < content.Length)
        {
            yield return new WaitForSeconds(0.1f);

            text.text = content.Substring(0, text.text.Length + 1);
            ChanagerDailog(text.text);
        }
        Invoke("OnFinish", 1);
    }
    /// <summary>
    /// Except at step 10, advances curtext by one and starts what follows: steps 1, 2, 4, 5, 8 and
    /// 9 type the next line, 3 walks to the canteen after a second, 6 hands control back to the
    /// main UI, 7 resumes the walk, and 10 schedules Pay.
    /// </summary>
    void OnFinish()
    {
        switch (curtext)
        {
            case 1:
                curtext = 2;
                content = "（´Д`）怎么还没找到餐厅？我快饿死了。。";
                text.text = "";  
                StartCoroutine("WritingString");
                break;
            case 2:
                curtext = 3;
                content = "诶？这边正好有家食堂，是新开张的吗？";
                text.text = "";
                StartCoroutine("WritingString");
                break;
            case 3:
                curtext = 4;
                Invoke("MoveToCanteen", 1);
                break;
            case 4:
                curtext = 5;
                content = "(*′口`) 溜了溜了";
                text.text = "";
                StartCoroutine("WritingString");
                break;
            case 5:
                curtext = 6;
                content = "但……但是我饿到快走不动了……";
                text.text = "";
                StartCoroutine("WritingString");
                break;

            // End of the first pass: following stops, the main page is shown and the camera moves
            // to a fixed view; task command 403 is sent only when that move completes.
            case 6:
                curtext = 7;
                Debug.Log("第一轮动画执行完毕");
                isfollow = false;
                UIPage.CurrentPage.Main.activeSelf = true;
                HText.DirtyAll();
                CameraManager.MainCameraMove(Camera.main.transform.position, new Vector3(16f, 23.1f, -120f), 1.5f, () =>
                {
                    TaskManagger.Instance.Cmd(403);
                });
                dialogText.parent.gameObject.SetActive(false);
                break;
            // Reached after the line Serving starts; re-enables the root animator that Serving
            // disabled.
            case 7:
                curtext = 8;
                isfollow = true;
                animator.enabled = true;
                dialogText.parent.gameObject.SetActive(false);
                if (clothing == null)
                {
                    return;
                }
                if (clothing.acc >= 0)
                {
                    acc.Play("walk"+clothing.acc);
                }
                clothes.Play("walk" + clothing.clothes);
                hair.Play("walk" + clothing.hair);
                npc.Play("walk");
                pants.Play("walk" + clothing.pants);
                animator.SetInteger("state", 4);
                break;
            case 8:
                curtext = 9;
                content = "！！！";
                text.text = "";
                dialogText.parent.gameObject.SetActive(true);
                StartCoroutine("WritingString");
                break;
            case 9:
                curtext = 10;
                content = "好……好好吃！明明只是没配菜的白米饭，为什么这么香！";
                text.text = "";
                dialogText.parent.gameObject.SetActive(true);
                StartCoroutine("WritingString");
                break;
            case 10:
                dialogText.parent.gameObject.SetActive(false);
                Invoke("Pay", 2);
                break;
        }
    }
    void MoveToCanteen()
    {
        dialogText.parent.gameObject.SetActive(false);
        if (clothing == null)
        {
            return;
        }
        if (clothing.acc >= 0)
        {
            acc.Play("walk" + clothing.acc);
        }
        clothes.Play("walk" + clothing.clothes);
        hair.Play("walk" + clothing.hair);
        npc.Play("walk");
        pants.Play("walk" + clothing.pants);
        animator.SetInteger("state", 3);
    }
    public void FindFoodSeat()
    {
        if (clothing == null)
        {
            return;
        }
        if (clothing.acc >= 0)
        {
            acc.Play("idle" + clothing.acc);
        }
        clothes.Play("idle" + clothing.clothes);
        hair.Play("idle" + clothing.hair);
        npc.Play("idle");
        pants.Play("idle" + clothing.pants);
        StartCoroutine("FindFood");
    }

   
    /// <summary>
    /// Waits 0.5 s, then flips the x scale twice, 0.5 s apart, so the character faces both ways and
    /// ends facing as before, 1.5 s in all.
    /// </summary>
    IEnumerator FindFood()
    {
        yield return new WaitForSeconds(0.5f);
        print("左右看");
        int times = 0;
        while (times <= 1)
        {
            yield return new WaitForSeconds(0.5f);
            times++;
            Vector3 sacle =this.transform.localScale;
            sacle.x = -sacle.x;
            this.transform.localScale = sacle;
        }
        content = "好像还没准备好嘛，什么都没有的样子……";
        text.text = "";
        dialogText.parent.gameObject.SetActive(true);
        StartCoroutine("WritingString");
    }

    /// <summary>
    /// Sizes the bubble for 7 characters per line and adds one extra line whenever more than one is
    /// needed. For example, 10 characters gives 2 lines, then 3, so the text is 1000 tall and the
    /// background 2450 by 1260; 5 characters stays at 1 line with a 1950 by 660 background. At
    /// exactly 7 characters the short width, 700 + 250 × 7, equals the 2450 multi-line width.
    /// </summary>
    void ChanagerDailog(string str)
    {
        int length = str.Length;
        int lineAmount = length / 7;
        if (length % 7 != 0)
        {
            lineAmount++;
        }
        if(lineAmount>1) lineAmount++;
        print(lineAmount);
        if (length <= 7)
        {
            textbg.rectTransform.sizeDelta = new Vector2(700+250*length,660) ;
            text.rectTransform.sizeDelta = new Vector2(2200, 100 + lineAmount * 300);
        }
        else
        {
            text.rectTransform.sizeDelta = new Vector2(2200, 100 + lineAmount * 300);
            textbg.rectTransform.sizeDelta = new Vector2(2450, 360 + lineAmount * 300);
        }
    }

    public void Serving()
    {
        // The root animator stays off until OnFinish step 7 turns it back on.
        animator.enabled = false;
        if (clothing.acc >= 0)
        {
            acc.Play("idle" + clothing.acc);
        }
        clothes.Play("idle" + clothing.clothes);
        hair.Play("idle" + clothing.hair);
        npc.Play("idle");
        pants.Play("idle" + clothing.pants);
        // Step 7: when this line finishes, OnFinish resumes walking.
        curtext = 7;
        content = "好饿……终于好了吗?";
        text.text = "";
        transform.position = new Vector3(10f, 3.3f, 3.3f);
        Vector3 end=new Vector3(10, 3.3f, -120);
        CameraManager.MainCameraMove(Camera.main.transform.position, end, 0.5f, null);
        dialogText.parent.gameObject.SetActive(true);
        StartCoroutine("WritingString");
    }       
}

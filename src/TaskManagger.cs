/*
 * A single lazily created manager runs step-by-step guide overlays. StartGuideTask maps a guide ID
 * to a guide window and builds it over the current page. It stores that window as curentWindow and
 * sends it a first "stage" through Cmd. The id field refuses a restart of the guide already
 * running. Update is fed elapsed time to count down the GetItem flag and to tick the active guide.
 * ReSetId disposes the guide and clears id, while CloseCurWindow only hides it.
 */
using huqiang.UIModel;
using UnityEngine;

public class TaskManagger
{
    public static class Tak_Enum { public const int peacePreview = 801; } // 引导ID: the fight guide (801) scales FightPreviewWindow
    /// <summary>
    /// Backing field for Instance, created on its first read without any locking.
    /// </summary>
    private static TaskManagger instance;
    public static TaskManagger Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TaskManagger();
            }
            return instance;
        }
    }
    /// <summary>
    /// Setting either value restarts a countdown of 5 in getTime. Update clears getItem once the
    /// time passed to it adds up to 5; steps of 2, for example, take getTime 5, 3, 1, -1, which is
    /// then clamped to 0.
    /// </summary>
    public bool GetItem
    {
        get { return getItem; }
        set
        {
            getItem = value;
            getTime = 5;
        }
    }
    private System.Collections.Generic.List<PopWindow> popWindows;
    public PopWindow curentWindow;
    /// <summary>
    /// 当前引导的ID
    /// </summary>
    private int id;
    /// <summary>
    /// Zero means no guide is active: id starts at the default 0 and ReSetId sets it back.
    /// StartGuideTask refuses any guide whose ID equals it.
    /// </summary>
    public int ID
    {
        get
        {
            return id;
        }
    }
    /// <summary>
    /// 开始引导
    /// </summary>
    /// <param name="guide">指引ID</param>
    public void StartGuideTask(int guide,bool isover)
    {
        // Every case follows one pattern: the window is built and stored in curentWindow before
        // Cmd runs, because Cmd does nothing while curentWindow is null, and id is set last. An ID
        // matching the running guide only logs, and an ID with no case changes nothing.
        switch (guide)
        {
            // Guide 101 opens at stage 1, or -1 when isover, without looking at the open popup.
            case 101:
              if (id != 101)
                {
                    Debug.Log("----------指引1--------------");
                    Guide_Breeding_line window = new Guide_Breeding_line();
                    window.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                   
                    this.curentWindow = window;
                    if (isover)
                        Cmd(-1);
                    else
                        Cmd(1);
                    id = 101;
                    
                
                }
                else
                    Debug.Log("当前指引正在进行中");
                break;
            case 201:
                if (id != 201)
                {

                    Debug.Log("----------指引2--------------");
                    Guide_Production window = new Guide_Production();
                    window.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                    this.curentWindow = window;
                    
                    // With isover the stage is -1. Otherwise it is 201 when a TaskWindow is the
                    // open popup, else 202. Guides 301 to 801 repeat this with their own ID, or
                    // that ID plus one.
                    if (isover)
                        Cmd(-1);
                    else if (UIPage.CurrentPage.currentPop != null && UIPage.CurrentPage.currentPop.GetType() == typeof(TaskWindow))
                        Cmd(201);
                    else
                        Cmd(202);

                    id = 201;
                    
                }
                else
                    Debug.Log("当前指引正在进行中");
                break;
            case 301:
                if (id != 301)
                {
                    Debug.Log("----------指引3--------------");
                    Guide_Cooker window = new Guide_Cooker();
                    window.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                    this.curentWindow = window;
                    if (isover)
                        Cmd(-1);
                    else if (UIPage.CurrentPage.currentPop != null && UIPage.CurrentPage.currentPop.GetType() == typeof(TaskWindow))
                        Cmd(301);
                    else
                        Cmd(302);
                    id = 301;
                    
                }
                else
                    Debug.Log("当前指引正在进行中");
                break;
            case 401:
                if (id != 401)
                {
                    Debug.Log("----------指引4--------------");
                    Guide_Business window = new Guide_Business();
                    window.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                    this.curentWindow = window;
                    if (isover)
                        Cmd(-1);
                    else if (UIPage.CurrentPage.currentPop != null && UIPage.CurrentPage.currentPop.GetType() == typeof(TaskWindow))
                        Cmd(401);
                    else
                        Cmd(402);
                    id = 401;
                
                }
                else
                    Debug.Log("当前指引正在进行中");
                break;
            case 501:
                if (id != 501)
                {
                    Debug.Log("----------指引5--------------");
                    Guide_Serving window = new Guide_Serving();
                    window.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                    this.curentWindow = window;
                    if (isover)
                        Cmd(-1);
                    else if (UIPage.CurrentPage.currentPop != null && UIPage.CurrentPage.currentPop.GetType() == typeof(TaskWindow))
                        Cmd(501);
                    else
                        Cmd(502);
                    id = 501;
                    
                }
                else
                    Debug.Log("当前指引正在进行中");
                break;
         
            case 601:
                if (id != 601) {
                    Debug.Log("----------指引6--------------");
                    Guide_Rearing window = new Guide_Rearing();
                    window.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                    this.curentWindow = window;
                    if (isover)
                        Cmd(-1);
                    else if (UIPage.CurrentPage.currentPop != null && UIPage.CurrentPage.currentPop.GetType() == typeof(TaskWindow))
                        Cmd(601);
                    else
                        Cmd(602);

                    id = 601;
                    

                }
                else
                    Debug.Log("当前指引正在进行中");
                break;
            case 701:
                if (id != 701)
                {
                    Debug.Log("----------指引7--------------");
                    Guide_Battle window = new Guide_Battle();
                    window.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                    this.curentWindow = window;
                    if (isover)
                        Cmd(-1);
                    else if (UIPage.CurrentPage.currentPop != null && UIPage.CurrentPage.currentPop.GetType() == typeof(TaskWindow))
                        Cmd(701);
                    else
                        Cmd(702);

                    id = 701;
                    

                }
                else
                    Debug.Log("当前指引正在进行中");
                break;
            case 801:
                if (id != 801)
                {
                    Debug.Log("----------指引8--------------");
                    Guide_Fight window = new Guide_Fight();
                    window.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                    this.curentWindow = window;
                    if (isover)
                        Cmd(-1);
                    else if (UIPage.CurrentPage.currentPop != null && UIPage.CurrentPage.currentPop.GetType() == typeof(TaskWindow))
                        Cmd(801);
                    else
                        Cmd(802);

                    id = 801;
                }
                else
                    Debug.Log("当前指引正在进行中");
                break;
        }
    }
    /// <summary>
    /// 关闭当前引导
    /// </summary>
    public void CloseCurWindow()
    {
        // Only hides the guide's root object. curentWindow and id stay set, so Update keeps
        // ticking the guide and its ID is still refused until ReSetId runs.
        if (this.curentWindow != null)
        {
            this.curentWindow.Main.activeSelf = false;
        }
    }
    /// <summary>
    /// 跳到下一步
    /// </summary>
    public void Cmd(int index)
    {
        // Nothing happens while no guide is active. Otherwise index goes out as the "stage"
        // argument, and ReSize is called after the stage change.
        Debug.Log("加载下一步");
        if (this.curentWindow != null)
        {
            this.curentWindow.Cmd("stage", index);
            this.curentWindow.ReSize();
        }
    }

    public void Update(float time)
    {
        // getTime is only positive after GetItem was set. Overshoot below zero is clamped so later
        // calls skip this block.
        if (getTime > 0)
        {
            getTime -= time;
            if (getTime <= 0)
            {
                getTime = 0;
                getItem = false;
            }
        }
        // The guide receives the same elapsed time even while CloseCurWindow has hidden it.
        if (curentWindow != null)
        {
            curentWindow.Update(time);
        }
    }
    public void ReSetId()
    {
        // curentWindow is dereferenced unchecked, so this must only run while a guide is active.
        // Clearing id lets any guide, the same one included, start again.
        curentWindow.Dispose();
        curentWindow = null;
        id = 0;
    }
  
    /// <summary>
    /// Flag behind GetItem, cleared by Update when getTime runs out.
    /// </summary>
    bool getItem;
    float getTime;
}

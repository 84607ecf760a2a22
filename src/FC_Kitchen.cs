using UnityEngine;

/// <summary>
/// A cooker in the canteen. State 0 is idle and 1 is cooking (the Animator's "state" parameter);
/// overTime is the server's finish time in ms, like TimerTools.GetTimeStamp. A cooker whose time
/// has passed goes back to idle by itself.
/// </summary>
public class FC_Kitchen : MonoBehaviour
{
    int aniState;
    long overTime;
    Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void SetAniState(int state)
    {
        aniState = state;
        if (animator != null)
        {
            animator.SetInteger("state", state);
        }
    }

    public void SetOverTime(long time)
    {
        overTime = time;
    }

    /// <summary>Milliseconds until the cooking ends; negative when the cooker is idle or done.</summary>
    public long GetOverTime()
    {
        if (aniState == 0)
        {
            return -1;
        }
        return overTime - TimerTools.GetTimeStamp();
    }

    void Update()
    {
        if (aniState != 0 && overTime > 0 && GetOverTime() < 0)
        {
            SetAniState(0);
        }
    }
}

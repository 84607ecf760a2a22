using HQFSM;
using UnityEngine;

/// <summary>
/// What the customer states share: the customer they drive (owner), and the walk or idle animation
/// depending on whether the customer moved since the last tick.
/// </summary>
public abstract class CustomerStateBase : StateTemplate<Customer>
{
    protected float stillTime;
    Vector3 lastPosition;

    protected CustomerStateBase(int id, Customer customer) : base(id, customer)
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        stillTime = 0;
        lastPosition = owner.transform.position;
    }

    /// <summary>Plays "walk" while the customer moves and "idle" while it stands.</summary>
    protected void Animate()
    {
        Vector3 position = owner.transform.position;
        if (Vector2.Distance(position, lastPosition) > 0.0001f)
        {
            stillTime = 0;
            owner.PlayAnimation("walk");
        }
        else
        {
            stillTime += Time.deltaTime;
            owner.PlayAnimation("idle");
        }
        lastPosition = position;
    }
}

/// <summary>默认: walks along the street; at the door it comes in if the restaurant is open.</summary>
public class DefaultState : CustomerStateBase
{
    public DefaultState(int id, Customer customer) : base(id, customer) { }

    public override void OnStay()
    {
        base.OnStay();
        owner.Move();
        owner.PlayAnimation("walk");
        float door = GridMaster.GridBase.WorldPosition(20, 2).x;
        if (CustomerController.Instance.IsOpen && Mathf.Abs(owner.transform.position.x - door) < 0.5f)
        {
            owner.JoinCanteen();
        }
    }
}

/// <summary>初始化: stands still.</summary>
public class IdleState : CustomerStateBase
{
    public IdleState(int id, Customer customer) : base(id, customer) { }

    public override void OnStay()
    {
        base.OnStay();
        owner.PlayAnimation("idle");
    }
}

/// <summary>到达大门: walks to the gate.</summary>
public class JoinGateState : CustomerStateBase
{
    public JoinGateState(int id, Customer customer) : base(id, customer) { }

    public override void OnStay()
    {
        base.OnStay();
        owner.JoinGateState();
        owner.PlayAnimation("walk");
    }
}

/// <summary>
/// 寻找座位: looks around at the gate, then decides (Customer.FindSeat). Whoever is still
/// undecided a while after (no warm stage, no customer row) walks out again.
/// </summary>
public class FindSeatState : CustomerStateBase
{
    const float GiveUpTime = 5f;
    float time;

    public FindSeatState(int id, Customer customer) : base(id, customer) { }

    public override void OnEnter()
    {
        base.OnEnter();
        time = 0;
    }

    public override void OnStay()
    {
        base.OnStay();
        owner.PlayAnimation("idle");
        owner.FindSeat();
        time += Time.deltaTime;
        if (time > GiveUpTime && owner.ps == CustomerState.FindSeat)
        {
            owner.SetTalk("这里没有吃的");
            owner.LeaveCanteen();
        }
    }
}

/// <summary>
/// 寻找保温台: walks its path to the warm stage, takes a dish there, then on to its table (the
/// customer stays in this state while it looks for the table). A customer that stands still too
/// long, with no table free, pays for what it holds or leaves.
/// </summary>
public class FindWarmStageState : CustomerStateBase
{
    const float GiveUpTime = 8f;

    public FindWarmStageState(int id, Customer customer) : base(id, customer) { }

    public override void OnStay()
    {
        base.OnStay();
        owner.AutoMove();
        Animate();
        if (stillTime > GiveUpTime)
        {
            stillTime = 0;
            if (owner.cuisine.sprite != null)
            {
                owner.GotoPay();
            }
            else
            {
                owner.LeaveCanteen();
            }
        }
    }
}

/// <summary>吃饭: sits at the table; Customer.EatFood has it get up to pay after eatTime.</summary>
public class EatState : CustomerStateBase
{
    public EatState(int id, Customer customer) : base(id, customer) { }

    public override void OnStay()
    {
        base.OnStay();
        owner.PlayAnimation("eat");
    }
}

/// <summary>支付: walks to the cashier and pays there.</summary>
public class PayState : CustomerStateBase
{
    public PayState(int id, Customer customer) : base(id, customer) { }

    public override void OnStay()
    {
        base.OnStay();
        owner.AutoMove();
        Animate();
    }
}

/// <summary>离开: walks out of the door and off along the street.</summary>
public class LeaveState : CustomerStateBase
{
    public LeaveState(int id, Customer customer) : base(id, customer) { }

    public override void OnStay()
    {
        base.OnStay();
        owner.AutoMove();
        owner.PlayAnimation("walk");
    }
}

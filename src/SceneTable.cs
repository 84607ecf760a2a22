/// <summary>
/// One dungeon row. firstPreview and firstDropId are first-completion rewards, separate from the
/// repeat preview and the all-sections dropId. number only affects the tree layout.
/// </summary>
public class SceneTable
{
    /// <summary>
    /// 副本id
    /// </summary>
    public int sceneId;
    
    /// <summary>
    /// 副本类型
    /// </summary>
    public int type;
    /// <summary>
    /// 服务器类型
    /// </summary>
    public int serverType;
    /// <summary>
    /// 副本名
    /// </summary>
    public string name;
    /// <summary>
    /// 额度进入类型
    /// </summary>
    public int enterType;
    /// <summary>
    /// 进入金额
    /// </summary>
    public int enterValue;
    /// <summary>
    /// 进入副本需要的门票数量
    /// </summary>
    public int admTicket;
    /// <summary>
    /// 调整左侧树形高度是，一行显示的副本数量
    /// </summary>
    public int number;
    /// <summary>
    /// 第一次完成一关得到的奖励物品
    /// </summary>
    public int firstPreview;
    /// <summary>
    /// 每次完成本关可以得到的奖励物品
    /// </summary>
    public int preview;
    /// <summary>
    ///  第一次完成本副本，额外得到的奖励
    /// </summary>
    public int firstDropId;
    /// <summary>
    /// 需要品阶
    /// </summary>
    public int grade;
    /// <summary>
    /// 第一次完成所有小节得到的奖励
    /// </summary>
    public int dropId;
}

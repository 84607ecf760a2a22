/*
 * Holds the login response for the whole app. UserInfo is a lazily created singleton whose
 * userData is a LogingData. That wraps a code, an id and a LogingDatas payload of account, token
 * and device fields, which in turn carries an AccountData with the player's levels, currencies,
 * fossils and timestamps.
 */
using huqiang.Data;
using LitJson;

public class UserInfo
{
    /// <summary>
    /// Created empty by userData below, so data stays null until a response is assigned.
    /// </summary>
    public class LogingData
    {
        public int code { get; set; }
    
        public LogingDatas data { get; set; }

        public int id { get; set; }
     
    }
    public class LogingDatas
    {
        public long createTime { get; set; }
        public string nickName { get; set; }
        public string telephone { get; set; }
        public long updateTime { get; set; }
        public string token;
        public int validity;
        public int id { get; set; }
        public string regIp { get; set; }
        public string phoneModel;
        public string phoneVer;
        public string imei;
        public string driverId;
        public string platform;
        /// <summary>
        /// Keeps this default unless it is overwritten.
        /// </summary>
        public string appVersion = "0.01";
        public string userName;
       
        public AccountData accountData { get; set; }
    }
    public class AccountData
    {
        public int id;
        //声望等级
        public int wLevel { get; set; }

        //声望经验度
        public int wVolume { get; set; }

        //冰箱等级
        public int iceLevel { get; set; }

        public int level { get; set; }
        public int onlineNum { get; set; }
        public int version { get; set; }

        //冰箱进度
        public int iceVolume { get; set; }

        //经验
        public int totalExp { get; set; }
        //金币
        public int gold { get; set; }
        public int accountId { get; set; }
        //钻石
        public int diamond { get; set; }
        public long loginTime { get; set; }
        //进度
        public int plotLevel { get; set; }

        public long rewardTime { get; set; }
        public long offlineTime { get; set; }
        public int tag { get; set; }
        public double credit { get; set; }
        //距离下一等级进度
        public float exp { get; set; }

        //厨房等级
        public string kitchen { get; set; }

        public int status;
        public int offlineNum { get; set; }
        //普通化石数量
        public int commonFossils { get; set; }
        //稀有化石数量
        public int rareFossils { get; set; }
        //珍稀化石数量
        public int ancientFossils { get; set; }

        //食堂等级
        public int canteenLvl { get; set; }
        //农场等级
        public int farmLvl { get; set; }
        //体力
        public int spirit { get; set; }
        public long flushTime { get; set; }
    }
    private static UserInfo instance;
    /// <summary>
    /// Created on first read and then returned each time; the private setter lets only this class
    /// replace it.
    /// </summary>
    public static UserInfo Instance
    {
        get
        {
            if (instance == null) { instance = new UserInfo(); }
            return instance;
        }
        private set { instance = value; }
    }
    /// <summary>
    /// Starts as an empty LogingData, so Instance.userData is not null on first access, though its
    /// data is.
    /// </summary>
    public LogingData userData = new LogingData();
}

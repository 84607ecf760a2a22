namespace Fantamal.Data
{
    /// <summary>
    /// 仓库与摆放的回复号, as the shop window (CultivationWindow) receives them through Cmd(int, object).
    /// </summary>
    public enum ResCode
    {
        /// <summary>家具仓库 (WAREHOUSE_FURNITURE 1005)</summary>
        RECEIVE_ASK_WAREHOUSE_RES = 2005,
        /// <summary>摆放/购买家具 (PUT_FURNITURE 1007)</summary>
        RECEIVE_BUY_UPDATE_LAYOUT_RES = 2007,
        /// <summary>仓库数据 (GET_WAREHOUSE 1009)</summary>
        RECEIVE_WAREHOUSE_UPDATE_RES = 2009,
    }
}

namespace Adventure.Client.Logic.Controller.Recharge
{
    /// <summary>
    /// Packet ids of the recharge and VIP messages (22xx); a request id is followed by the id of
    /// its reply.
    /// </summary>
    public enum PacketDefine : ushort
    {
        ReceiveFirstRecharge = 2200,
        ReceiveFirstRechargeResult = 2201,
        GetRechargeParam = 2202,
        GetRechargeParamResult = 2203,
        GetVipReward = 2204,
        SyncVipRewardResult = 2205,
        RechargeResult = 2206,
        SyncRechargeRecords = 2207,
        SyncFirstRechargeStatus = 2208,
        SyncVipLevelRewardStatus = 2209,
        SyncVipLevel = 2210,
    }
}

namespace Adventure.Client.Logic.Controller.Recharge
{
    /// <summary>
    /// Packet ids of the recharge and VIP messages (33xx); a request id is followed by the id of
    /// its reply.
    /// </summary>
    public enum PacketDefine : ushort
    {
        ReceiveFirstRecharge = 3300,
        ReceiveFirstRechargeResult = 3301,
        GetRechargeParam = 3302,
        GetRechargeParamResult = 3303,
        GetVipReward = 3304,
        SyncVipRewardResult = 3305,
        RechargeResult = 3306,
        SyncRechargeRecords = 3307,
        SyncFirstRechargeStatus = 3308,
        SyncVipLevelRewardStatus = 3309,
        SyncVipLevel = 3310,
    }
}

/*
 * Abstract callbacks a recharge controller implements for recharge results, recharge records,
 * first-recharge status and rewards, and VIP level and VIP reward state. They are internal, so
 * only code in the same assembly, such as a packet handler holding this base type, can invoke
 * them.
 */
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Recharge;
namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseRechargeController
    {
        internal abstract void OnRechargeResult(int rechargeTemplateId, RechargeResultTypes result);
        internal abstract void OnSyncRechargeRecords(RechargeItem[] rechares);
        internal abstract void OnReceiveFirstRechargeResult(ReceiveFirstRechargeResult result);
        internal abstract void OnSyncFirstRechargeStatus(FirstRechargeStatus status, ViewReward[] rewards);
        internal abstract void OnSyncVipLevelRewardStatus(VipLevelReward[] rewardStatus);
        internal abstract void OnSyncVipLevel(int vipLevel, int totalRechargeIngot);
        internal abstract void OnGetRechargeParamResult(string pararmInfo, int templateId, float price);
        internal abstract void OnGetVipLevelRewardResult(GetVipLevelRewardResult result, int vipLevel);
    }
}

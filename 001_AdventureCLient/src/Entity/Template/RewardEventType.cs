/*
 * Reward event kinds with explicit values from 0 to 20 and no gaps, so each member keeps its
 * number if lines are moved.
 */
namespace Adventure.Client.Entity.Template
{
    public enum RewardEventType
    {
        /// <summary>
        /// Property is 0, so an unset reward event kind defaults to it.
        /// </summary>
        Property = 0,
        RandProperty=1,
        HP = 2,
        Item = 3,
        Exp = 4,
        UnlockGameLevel = 5,
        Hero = 6,
        UnlockMenu=7,
        AddHeroWorkTop = 8,
        AddMiningPickNumTop = 9,
        AddMiningPickLevel = 10,
        AddMiningPickNum = 11,
        UnlockArtifact=12,
        AddGetGiftDayNum = 13,
        AddSendGiftDayNum = 14,
        TradeTaskReset = 15,
        //扩大宝箱的上限数量
        AddGameBoxNumTop = 16,
        //剧情
        Story = 17,
        //战斗经验
        BattleExp = 18,
        //平分经验
        AverageExp = 19,
        //图标直接给出 (Param1 为图标 id)
        Icon = 20,
    }
}

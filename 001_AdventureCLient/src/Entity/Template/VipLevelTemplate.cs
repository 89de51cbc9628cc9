/*
 * Describes the perks of one VIP level read from CSV: the cumulative recharge needed to reach it,
 * extra daily allowances for adventure speed-ups, ranking challenge purchases, temple hero trades,
 * gold cheats and rift resets, raised chest and mining caps, a description, a reward image and the
 * number of fighters sent out.
 */
using DogSE.Library.Serialize;
using System.Xml.Serialization;
using System.IO.Compression;
using DogSE.Library.Log;

namespace Adventure.Client.Entity.Template
{
    public class VipLevelTemplate
    {
        [CSVColumn("VIP等级")]
        public int VipLevel { get; set; } //VIP等级

        /// <summary>
        /// A cumulative total recharged, not a single payment, as the 累计 column name states.
        /// </summary>
        [CSVColumn("累计充值血钻")]
        public int RechargeIngot { get; set; } //需要血钻

        [CSVColumn("每天可加速冒险次数")]
        public int DayofSpeedAdventure { get; set; } //每天可冒险加速次数

        [CSVColumn("额外宝箱上限")]
        public int AddGameBoxCount { get; set; } //额外宝箱上限

        [CSVColumn("额外的挖矿次数上限")]
        public int AddMiningDigCount { get; set; }    //额外的挖矿次数上限
        
        [CSVColumn("描述")]
        public string Describes { get; set; }   //描述


        [CSVColumn("每天可购买封神之阶挑战次数")]
        public int DayofAddFSChallengeCount { get; set; } //每天可购买封神之阶挑战次数

        [CSVColumn("每天可兑换神殿英雄次数")]
        public int DayofTradeTempleHero { get; set; } //每天可兑换神殿英雄次数

        [CSVColumn("每天可使用加钱秘籍次数")]
        public int DayofIncreaseGoldCheats { get; set; } //每天可使用加钱秘籍次数

        [CSVColumn("可额外重置秘境次数")]
        public int ExtraResetRiftNum { get; set; } //可额外重置秘境次数

        [CSVColumn("VIP奖励图片")]
        public string VipRewardImage { get; set; } //VIP奖励图片

        [CSVColumn("出战人数")]
        public int AddWorker { get; set; } //出战人数


    }
}

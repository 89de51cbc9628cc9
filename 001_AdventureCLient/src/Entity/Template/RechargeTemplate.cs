using DogSE.Library.Log;
using DogSE.Library.Serialize;
using Adventure.Client.Entity.Common;

namespace Adventure.Client.Entity.Template
{
    /// <summary>
    /// Describes one recharge offer read from CSV. It covers the offer's group and sort order, its
    /// display and payment SDK titles, price, purchase limits, the premium currency granted and
    /// gift rewards given on purchase. It also links to an activity template, a follow-on offer and
    /// an App Store product id.
    /// </summary>
    public class RechargeTemplate
    {
        [CSVColumn("id")]
        public int Id { get; set; }

        [CSVColumn("分组id")]
        public int GroupId { get; set; }

        [CSVColumn("排序索引")]
        public int OrderId { get; set; }

        [CSVColumn("标题")]
        public string Title { get; set; }

        [CSVColumn("充值SDK标题")]
        public string SdkTitle { get; set; }

        [CSVColumn("说明")]
        public string Describes { get; set; }

        /// <summary>
        /// A float, so prices with a fractional part are kept as read.
        /// </summary>
        [CSVColumn("价格")]
        public float Price { get; set; }    

        [CSVColumn("是否推荐")]
        public bool IsRecommend { get; set; }

        [CSVColumn("限购次数")]
        public int LimitBuyTimes { get; set; }

        [CSVColumn("低于该次数方可购买")]
        public int MinLeftDayTimesForBuy { get; set; }    

        [CSVColumn("充值元宝")]
        public int BuyReward { get; set; }

        /// <summary>
        /// Unlike the List&lt;int&gt; columns in other templates, this cell is read into an int
        /// array.
        /// </summary>
        [CSVColumn("购买立即送礼奖励id列表")]
        public int[] BuyRewardIds { get; set; }

        [CSVColumn("关联的活动模板id")]
        public int ActiveTemplateId { get; set; }

        [CSVColumn("后置的充值模板id")]
        public int NextRechargeId { get; set; }  

        [CSVColumn("苹果商店购买产品id")]
        public string AppstoreProductId { get; set; }
    }

}

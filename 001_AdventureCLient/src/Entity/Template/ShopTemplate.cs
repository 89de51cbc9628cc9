using DogSE.Library.Serialize;
using Adventure.Client.Entity.Common;

namespace Adventure.Client.Entity.Template
{
    /// <summary>
    /// One shop item row from CSV, holding its id, name, quantity, price, icon and description. It
    /// also holds flags and values for selling it: whether it is listed in the shop, a purchase
    /// limit, a special-price flag, the VIP level required, a gift-package flag and a flash-gold
    /// effect value.
    /// </summary>
    public class ShopTemplate
    {
        [CSVColumn("ID")]
        public int Id { get; set; }//ID
        //名称
        [CSVColumn("名称")]
        public string Name { get; set; }
        //数量
        [CSVColumn("数量")]
        public int Num { get; set; }
        //价格
        [CSVColumn("价格")]
        public int ShopPrice { get; set; }

        [CSVColumn("图标")]
        public string IconId { get; set; }

        [CSVColumn("描述")]
        public string Describes { get; set; }

        [CSVColumn("商城出售")]
        public bool IsInShop { get; set; }

        [CSVColumn("限购数量")]
        public int LimitBuyNum { get; set; }

        [CSVColumn("是否特价")]
        public bool IsSpecialPrice { get; set; }

        [CSVColumn("需要的Vip等级")]
        public int VipLevel { get; set; }

        [CSVColumn("是否礼包")]
        public bool IsRewardPackage { get; set; }

        [CSVColumn("闪金效果")]
        public int FlashGold { get; set; }

    }
}

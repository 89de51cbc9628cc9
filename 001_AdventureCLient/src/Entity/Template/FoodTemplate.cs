/*
 * Extends the resource row with food-only columns: stamina restored, power added, shop price, a
 * once-per-day flag and a minimum fullness level for eating.
 */
using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template
{
    public class FoodTemplate : ResouceTemplate
    {
        [CSVColumn("恢复体力")]
        public int AddActive { get; set; }

        [CSVColumn("增加战力")]
        public int AddHP { get; set; }

        [CSVColumn("商城价格")]
        public int ShopPrice { get; set; }

        [CSVColumn("是否每天只能使用一次")]
        public bool IsOnceEveryday { get; set; }  

        [CSVColumn("最低食用饱足度")]
        public int MinEatLimit { get; set; }    
    }

}

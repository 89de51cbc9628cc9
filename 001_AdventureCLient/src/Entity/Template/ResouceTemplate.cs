using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template
{
    /// <summary>
    /// Base CSV row for a resource, holding id, name, icon, description, shop id and a forging cost
    /// as a float. It implements IResouceTemplate, and FoodTemplate extends it with food columns.
    /// </summary>
    public class ResouceTemplate:IResouceTemplate
    {
        //ID
        [CSVColumn("ID")]
        public int Id { get; set; }
        //名字
        [CSVColumn("名字")]
        public string Name { get; set; }

        [CSVColumn("图标")]
        public int IconId { get; set; }

        [CSVColumn("描述")]
        public string Description { get; set; }

        [CSVColumn("商城id")]
        public int ShopId { get; set; }

        [CSVColumn("锻造元宝价格")]
        public float UpgradeWeaponCost { get; set; }//锻造元宝价格
        
    }
}

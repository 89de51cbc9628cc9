/*
 * Exposes hero recruitment settings, random name parts and an item id. Each property calls into
 * its KeyValueItem on every read. Names are built from four string arrays: a surname part and a
 * given name part, split by male and female.
 */
namespace Adventure.Client.Entity.Template.Global
{
    public class GlobalHero
    {
        /// <summary>
        /// 招募英雄初始支出
        /// </summary>
        public int[] InitialEmployCost { get { return InitialEmployCostItem.GetIntArray(); } }

        /// <summary>
        /// The four name part properties each return the whole array from their own key. Picking
        /// one entry from it is left to the caller.
        /// </summary>
        public string[] RandomFirstNameMale { get { return randomFirstNameMaleItem.GetStringArray(); } }

        public string[] RandomFirstNameFemale { get { return randomFirstNameFemaleItem.GetStringArray(); } }

        public string[] RandomSecondNameMale { get { return randomSecondNameMaleItem.GetStringArray(); } }

        public string[] RandomSecondNameFemale { get { return randomSecondNameFemaleItem.GetStringArray(); } }

        /// <summary>
        /// 英雄志道具的ID
        /// </summary>
        public int HeroBiographyId { get { return HeroBiographyIdItem.GetInt(); } }

        /// <summary>
        /// 和英雄一起出现的道具
        /// </summary>
        public int[] EmployGetCost { get { return EmployGetCostItem.GetIntArray(); } }

        /// <summary>
        /// 招募英雄初始支出
        /// </summary>
        private readonly KeyValueItem InitialEmployCostItem = new KeyValueItem("英雄.招募英雄初始支出", new int[] { 3000, 1, 1, 1, 60, 580 });

        /// <summary>
        /// The female lists are built with the same three entries as the male lists, but each list
        /// has its own key, so they can differ once set.
        /// </summary>
        private readonly KeyValueItem randomFirstNameMaleItem = new KeyValueItem("英雄.随机名字.姓.男", new string[] { "张", "李", "王" });

        private readonly KeyValueItem randomFirstNameFemaleItem = new KeyValueItem("英雄.随机名字.姓.女", new string[] { "张", "李", "王" });

        private readonly KeyValueItem randomSecondNameMaleItem = new KeyValueItem("英雄.随机名字.名.男", new string[] { "飞", "腾", "亮" });

        private readonly KeyValueItem randomSecondNameFemaleItem = new KeyValueItem("英雄.随机名字.名.女", new string[] { "飞", "腾", "亮" });

        /// <summary>
        /// Read with GetInt, built with 9 in code.
        /// </summary>
        private readonly KeyValueItem HeroBiographyIdItem = new KeyValueItem("英雄.英雄志道具的ID", 9);

        /// <summary>
        /// EmployGetCost is built with six entries of 1. InitialEmployCost is also built with six
        /// entries.
        /// </summary>
        private readonly KeyValueItem EmployGetCostItem = new KeyValueItem("英雄.招募英雄获得荣誉碎片", new int[] { 1, 1, 1, 1, 1, 1 });

    }
}

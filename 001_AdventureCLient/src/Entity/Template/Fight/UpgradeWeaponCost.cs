using DogSE.Library.Serialize;
using System.Collections.Generic;

namespace Adventure.CLient.Entity.Template.Fight
{
    /// <summary>
    /// 武具升级价格
    /// </summary>
    public class UpgradeWeaponCost
    {
        /// <summary>
        /// Each property maps to the CSV column named in its attribute, so renaming the property is
        /// harmless but changing the header text breaks loading.
        /// </summary>
        [CSVColumn("武具等级")]
        /// <summary>
        /// 武具等级
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Read together with NeedResourceCountList by position: the id at index i costs the count
        /// at index i.
        /// </summary>
        [CSVColumn("需要消耗的资源id列表")]
        /// <summary>
        /// 需要消耗的资源id列表
        /// </summary>
        public List<int> NeedResourceIdList { get; set; }

        [CSVColumn("需要消耗的资源数量列表")]
        /// <summary>
        /// 需要消耗的资源数量列表
        /// </summary>
        public List<int> NeedResourceCountList { get; set; }

        [CSVColumn("武具系数")]
        /// <summary>
        /// 武具系数
        /// </summary>
        public int WeaponParam { get; set; }

        [CSVColumn("成功率")]
        /// <summary>
        /// 成功率
        /// </summary>
        public int SuccessRate { get; set; }

        [CSVColumn("增加的锻造点")]
        /// <summary>
        /// 增加的锻造点
        /// </summary>
        public int AddForgePoint { get; set; }
    }
}

/*
 * Maps one row of the artifact upgrade cost table from CSV by artifact level. The needed resources
 * come as two separate lists, one of ids and one of counts, and WeaponParam holds an integer
 * factor.
 */
using DogSE.Library.Serialize;

// <summary>
// 升级神器需要的材料和材料数量
// </summary>
namespace Adventure.Client.Entity.Template.Fight
{
    public class UpgradeArtifactCost
    {
        [CSVColumn("神器等级")]
        public int Level { get; set; }

        [CSVColumn("需要消耗的资源id列表")]
        public System.Collections.Generic.List<int> NeedResourceIdList { get; set; }

        [CSVColumn("需要消耗的资源数量列表")]
        public System.Collections.Generic.List<int> NeedResourceCountList { get; set; }

        [CSVColumn("神器系数")]
        public int WeaponParam { get; set; }

    }
}

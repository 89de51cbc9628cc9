/*
 * Holds one row of the awakening cost table per level: the gold and statue counts, plus a float
 * multiplier, all read from CSV.
 */
using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template.Fight
{
    public class AwakeCost
    {
        [CSVColumn("等级")]
        public int Level { get; set; }

        [CSVColumn("金币")]
        public int Money { get; set; }

        [CSVColumn("雕像")]
        public int Statue { get; set; }

        [CSVColumn("觉醒系数")]
        public float Param { get; set; }

    }
}

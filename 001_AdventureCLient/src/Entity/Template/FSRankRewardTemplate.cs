/*
 * Maps one row of a ranking reward table: a rank range from MinRank to MaxRank, the text shown for
 * it, and lists of reward icon ids and counts.
 */
using System.Collections.Generic;
using DogSE.Library.Serialize;
using Adventure.Client.Entity.Common;

namespace Adventure.Client.Entity.Template
{
    public class FSRankRewardTemplate
    {
        [CSVColumn("排名起点")]
        public int MinRank { get; set; }    //排名起点

        [CSVColumn("排名终点")]
        public int  MaxRank { get; set; }    //排名 终点

        [CSVColumn("排名文本")]
        public string RankTitle { get; set; }  //排名文本

        [CSVColumn("奖励图标Id")]
        public List<int> IconIds { get; set; }    //奖励的Id

        [CSVColumn("奖励数量")]
        public List<int> Num { get; set; }    //奖励的数量

    }
}

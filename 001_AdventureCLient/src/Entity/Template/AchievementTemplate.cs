/*
 * Holds one achievement definition read from a CSV table, where each CSVColumn attribute names the
 * column header its property is filled from. The class has no logic. Its reward ids, follow-on
 * achievement id and linked activity template id are plain integers that point at rows in other
 * tables.
 */
using System.Collections.Generic;
using DogSE.Library.Serialize;
using Adventure.Client.Entity.Common;
using DogSE.Library.Log;
using Adventure.Client.Entity.Achievements;

namespace Adventure.Client.Entity.Template
{
    public class AchievementTemplate
    {
        [CSVColumn("id")]
        public int Id { get; set; }

        [CSVColumn("名称")]
        public string Name { get; set; }

        [CSVColumn("成就类型")]
        public AchievementTypes AchievementType	{ get; set; }    

        [CSVColumn("初始类型")]
        public ActiveTypes ActiveType { get; set; }     

        [CSVColumn("初始类型参数1")]
        public int ActiveParam1 { get; set; }     

        [CSVColumn("描述")]
        public string Describe { get; set; }

        [CSVColumn("奖励描述")]
        public string RewardDescribe { get; set; }     

        [CSVColumn("条件类型")]
        public ConditionTypes ConditionType { get; set; }    

        [CSVColumn("目标id")]
        public int ConditionId { get; set; }    

        [CSVColumn("条件阈值")]
        public int ConditionCount { get; set; }       

        /// <summary>
        /// One cell holds several reward ids, so the column is read into a list rather than a
        /// single int.
        /// </summary>
        [CSVColumn("奖励id列表")]
        public List<int> RewardIds { get; set; }
        
        /// <summary>
        /// Id of the achievement that follows this one; nothing here checks that such a row exists.
        /// </summary>
        [CSVColumn("后置成就id")]
        public int NextId { get; set; } 

        [CSVColumn("状态")]
        public AchievementStatus Status { get; set; }

        [CSVColumn("图标id")]
        public int IconId { get; set; }

        [CSVColumn("图标类型")]
        public int IconType { get; set; } //0 item 1 rescouse

        [CSVColumn("排序id")]
        public int OrderId { get; set; }

        [CSVColumn("关联的活动模板id")]
        public int ActiveTemplateId { get; set; }

    }
}

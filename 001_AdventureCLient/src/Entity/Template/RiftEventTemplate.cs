/*
 * Describes one rift event from CSV and reuses GameLevelEventType for its kind. Its columns mirror
 * GameLevelEvent, but Title is read from a column here and Num comes from a target-value column.
 * It has no duration or monster HP columns.
 */
using System;
using DogSE.Library.Serialize;
using Adventure.Client.Entity.Common;

namespace Adventure.Client.Entity.Template
{
    //秘境事件
    public class RiftEventTemplate
    {
        [CSVColumn("事件ID")]
        public int Id { get; set; }   //下钻事件ID 

        [CSVColumn("类型")]
        public GameLevelEventType Type { get; set; }

        [CSVColumn("标题")]
        public string Title { get; set; }  //标题

        [CSVColumn("描述")]
        public string Context { get; set; }        //事件描述

        [CSVColumn("NPC模型")]
        public int HeroTemplateId { get; set; }    //该事件的怪物模型ID

        [CSVColumn("饱足度消耗")]
        public int CostFood { get; set; }  //饱足度消耗

        [CSVColumn("消耗物品")]
        public int ItemId { get; set; }   //消耗道具

        [CSVColumn("消耗资源")]
        public int ResId { get; set; }    //消耗资源

        [CSVColumn("目标值")]
        public int Num { get; set; }         //消耗数量
    }
}

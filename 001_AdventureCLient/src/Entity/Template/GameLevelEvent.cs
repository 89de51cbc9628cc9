/*
 * Describes one event inside a game level read from CSV: its type, duration in seconds, text, the
 * monster model and its HP, and what it costs in fullness, an item or a resource.
 */
using System;
using DogSE.Library.Serialize;
using Adventure.Client.Entity.Common;
using DogSE.Library.Log;

namespace Adventure.Client.Entity.Template
{
    public class GameLevelEvent
    {
        [CSVColumn("事件ID")]
        public int Id { get; set; }   //下钻事件ID 


        [CSVColumn("Type")]
        public GameLevelEventType Type { get; set; }


        /// <summary>
        /// Title has no CSVColumn attribute, unlike its neighbours, so the column binding does not
        /// name it and it is not read from the table.
        /// </summary>
        public string Title { get; set; }


        [CSVColumn("事件需要时间")]
        public int ActiveEventSec { get; set; }     //事件时间  


        [CSVColumn("描述")]
        public string Context { get; set; }        //事件描述


        [CSVColumn("NPC模型")]
        public int HeroTemplateId { get; set; }    //该事件的怪物模型ID


        [CSVColumn("怪物血量")]
        public int HP { get; set; }    //怪物血量


        [CSVColumn("饱足度消耗")]
        public int CostFood { get; set; }  //饱足度消耗


        [CSVColumn("消耗物品")]
        public int ItemId { get; set; }   //消耗道具


        [CSVColumn("消耗资源")]
        public int ResId { get; set; }    //消耗资源


        [CSVColumn("消耗数量")]
        public int Num { get; set; }         //消耗数量



    }

}

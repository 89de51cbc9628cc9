/*
 * One reward definition from CSV: an id, a RewardEventType, a description, and three generic
 * parameters read from the 子类型, 数据1 and 数据2 columns, two as ints and one as a string.
 */
using System;
using DogSE.Library.Serialize;
using DogSE.Library.Log;
using System.Xml.Serialization;
using System.IO.Compression;

namespace Adventure.Client.Entity.Template
{
    //奖励
    public class Reward
    {
        [CSVColumn("奖励ID")]
        public int Id { get; set; }

        [CSVColumn("类型")]
        public RewardEventType Type { get; set; }

        [CSVColumn("奖励描述")]
        public string Context { get; set; }

        [CSVColumn("子类型")]
        public int Param1 { get; set; }

        [CSVColumn("数据1")]
        public int Param2 { get; set; }

        [CSVColumn("数据2")]
        public string Param3 { get; set; }
    }
}

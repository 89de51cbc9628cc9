/*
 * One activity record for a player: template id, status, join count and a triggered flag, with
 * start, end and last-reward dates stored as long values.
 */
using System;
using Adventure.Client.Entity.Common;

namespace Adventure.Client.Entity.GameActive
{
    public class ActiveRecord
    {
        public int Id { get; set; }

        public int TemplateId { get; set; }

        public ActiveStatus Status { get; set; }

        public long StartDate { get; set; }

        /// <summary>
        /// XmlIgnore leaves the DateTime twins out of XML serialization, so only the long fields
        /// are written; nothing here keeps the two forms in step.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime StartDateEx { get; set; }

        public long EndDate { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public DateTime EndDateEx { get; set; }

        public long LastGetRewardDate { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public DateTime LastGetRewardDateEx { get; set; }

        public int HasJoinTimes { get; set; }

        /// <summary>
        /// 标记活动已经触发一次
        /// </summary>
        public bool HasTrigged { get; set; }
    }
}

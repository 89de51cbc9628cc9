/*
 * Holds one achievement's server-sent progress (template id, running count, status) plus its
 * looked-up template, from which the condition and order values are read.
 */
using Adventure.Client.Entity.Template;

namespace Adventure.Client.Entity.Achievements
{
    public class AchievementLog
    {
        public int TemplateId { get; set; }
        /// <summary>
        /// These read through Template, so they throw a NullReferenceException while Template is
        /// still null.
        /// </summary>
        public ConditionTypes ConditionType
        {
            get { return Template.ConditionType;}
        }

        public int ConditionId
        {
            get { return Template.ConditionId; }
        }

        public int ConditionCount
        {
            get { return Template.ConditionCount; }
        }

        public int TotalCount { get; set; }

        public AchievementStatus Status { get; set; }

        public int OrderId
        {
            get { return Template.OrderId; }
        }

        public AchievementTemplate Template { get; set; }
    }
}

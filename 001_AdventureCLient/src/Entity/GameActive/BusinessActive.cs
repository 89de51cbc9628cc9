/*
 * Plain data holders for business activities that the client fills in and reads. Each activity
 * class implements IBusinessActive with the same Id, IconName, Title, Content and
 * StartTime/EndTime window. They differ mainly in their reward entries: OnceRecharge,
 * TotalRecharge, DailyLogin and TotalConsume hold BusinessActiveItem arrays, SpecificTimeOnline
 * and LinkCallback hold their own item arrays, and LimiteBuyActive holds a single item. Every
 * activity class except InviteFriendsBusinessActive also has a PlayerBusinessActiveStatus for the
 * player's state, and none of them build their arrays or Status themselves, so these stay null
 * until assigned.
 */
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Template;

namespace Adventure.Client.Entity.GameActive
{
    /// <summary>
    /// Has the same shape as TotalRecharge, DailyLogin and TotalConsume, so code that handles these
    /// activities tells them apart by class, not by members.
    /// </summary>
    public class OnceRechargeBusinessActive:IBusinessActive
    {
        public int Id { get; set; }
        public string IconName { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public BusinessActiveItem[] Items { get; set; }

        /// <summary>
        /// Not created here, so it is null until something assigns it.
        /// </summary>
        public PlayerBusinessActiveStatus Status { get; set; }
    }

    /// <summary>
    /// Marked for runtime serialization, unlike the activity classes that hold it.
    /// </summary>
    [Serializable]
    public class BusinessActiveItem
    {
        public int Id { get; set; }
        public int Num { get; set; }
        public Reward[] Rewards { get; set; }
    }

    public class TotalRechargeBusinessActive : IBusinessActive
    {
        public int Id { get; set; }
        public string IconName { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public BusinessActiveItem[] Items { get; set; }

        public PlayerBusinessActiveStatus Status { get; set; }
    }

    public class DailyLoginBusinessActive : IBusinessActive
    {
        public int Id { get; set; }
        public string IconName { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public BusinessActiveItem[] Items { get; set; }

        public PlayerBusinessActiveStatus Status { get; set; }
    }

    public class TotalConsumeBusinessActive : IBusinessActive
    {
        public int Id { get; set; }
        public string IconName { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public BusinessActiveItem[] Items { get; set; }

        public PlayerBusinessActiveStatus Status { get; set; }
    }

    /// <summary>
    /// Each item carries its own second-based window and rewards inside the activity's overall
    /// DateTime window.
    /// </summary>
    public class SpecificTimeOnlineBusinessActive : IBusinessActive
    {
        public int Id { get; set; }
        public string IconName { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public SpecificTimeOnlineItem[] Items { get; set; }

        public PlayerBusinessActiveStatus Status { get; set; }
    }

    [Serializable]
    public class SpecificTimeOnlineItem
    {
        public int Id { get; set; }
        public string IconName { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// Kept as plain int second counts rather than DateTime, so they must be converted before
        /// comparing with StartTime or EndTime of the owning activity.
        /// </summary>
        public int StartTimeSec { get; set; }
        public int EndTimeSec { get; set; }
        public Reward[] Rewards { get; set; }
    }

    /// <summary>
    /// Holds one Item rather than an array, so code that loops over Items on other activities needs
    /// a separate path here.
    /// </summary>
    public class LimiteBuyActive : IBusinessActive 
    {
        public int Id { get; set; }
        public string IconName { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        public LimiteBuyActivityItem Item { get; set; }

        public PlayerBusinessActiveStatus Status { get; set; }
    }


    [Serializable]
    public class LimiteBuyActivityItem
    {
        public int Id { get; set; }
        /// <summary>
        /// Limited-sale window kept apart from the activity's own StartTime/EndTime, and the two
        /// are not tied together in this code.
        /// </summary>
        public DateTime LimitedStartTime { get; set; }
        public DateTime LimitedEndTime { get; set; }
        public Reward[] Rewards { get; set; }
        public int PersonalNum { get; set; }
        public int TotalNum { get; set; }
        public int OriPrice { get; set; }
        public int LimitedPrice { get; set; }
        public int SurplusGoodsNum { get; set; }
    }

    [Serializable]
    public class LinkCallbackBusinessActiveItem
    {
        public int Id { get; set; }
        public string LinkUrl { get; set; }
        public string Title { get; set; }
        public string CallBackType { get; set; }
        public string LinkButtonFileName { get; set; }
        public Reward[] Rewards { get; set; }
    }

    public class LinkCallbackBusinessActive : IBusinessActive
    {
        public int Id { get; set; }
        public string IconName { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public LinkCallbackBusinessActiveItem[] Items { get; set; }

        public PlayerBusinessActiveStatus Status { get; set; }
    }

    /// <summary>
    /// Has only the shared header members, with no Items and no Status property.
    /// </summary>
    public class InviteFriendsBusinessActive : IBusinessActive
    {
        public int Id { get; set; }
        public string IconName { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }

    public class PlayerBusinessActiveStatus
    {
        /// <summary>
        /// Starts Items as an empty list so callers can add entries without a null check, although
        /// the public setter can still replace it with null.
        /// </summary>
        public PlayerBusinessActiveStatus()
        {
            Items = new List<PlayerBusinessActiveItemStatus>();
        }

        public int BusinessActiveId { get; set; }
        public int Progress { get; set; }
        public BusinessActiveType Type { get; set; }
        public DateTime NextRefreshTime { get; set; }
        public List<PlayerBusinessActiveItemStatus> Items { get; set; }
    }
}

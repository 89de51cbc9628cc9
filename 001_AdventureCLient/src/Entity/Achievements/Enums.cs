/*
 * Enumerations for achievements: their status, their type, how they become active, which kind of
 * collected points and which condition they track, and the result codes returned when a player
 * claims one.
 */
using DogSE.Client.Core.Protocol;
using Adventure.Client.Entity.Common;


namespace Adventure.Client.Entity.Achievements
{
    /// <summary>
    /// 成就状态
    /// </summary>
    public enum AchievementStatus { UnActive, Active, Finish, Receive };

    /// <summary>
    /// 成就类型
    /// </summary>
    public enum AchievementTypes
    {
        /// <summary>
        /// 一次性任务
        /// </summary>
        Once, //一次性任务

        /// <summary>
        /// Artifact sits between Once and DayCircle, so it takes the implicit value 1 and pushes
        /// the later members up by one; any stored number depends on this order.
        /// </summary>
        Artifact, //神器任务
        /// <summary>
        /// 日循环任务
        /// </summary>
        DayCircle, //每轮一次，每天刷新记录（每天可以多次轮回）
        /// <summary>
        /// 周循环
        /// </summary>
        ManyDayCircle1 // //每轮一次，按天刷新重新开始，如果玩家这天没有完成，直接刷新记录，重新开始 
    }

    public enum ActiveTypes 
    { 
        CreatePlayer, 
        OpenByOtherAchievement,
        OpenMenu,
        OpenGameLevel,
    }

    /// <summary>
    /// 积累点类型
    /// </summary>
    public enum CollectPointTypes
    { 
        Courage,
        Champion,
        Strength,
        Friends,
        Forge,
    }

    /// <summary>
    /// 条件类型
    /// </summary>
    public enum ConditionTypes
    {
        Collect,
        KillStatue,
        KillLevelStatue,
        KillBoss,//击杀BOSS
        ChallengePlayer,
        WinPlayer,
        CollectHero,
        CollectPoint,
        MasterHeroLevel,//英雄升级
        RecruitHeros,
        RecruitHeroIngot,
        InvitationFriends,//邀请好友次数
        OpenGate,//开启魔兽之门宝箱
        FatalismWeapon //天命武器
    }


    public enum RecieveAchievementsResult
    {
        Success,
        Fail,
        NoActive,
        NoFinish,
        NoFind,
        HasRecieve,

        /// <summary>
        /// The attribute attaches the bag-full display text to this result value; members without
        /// it, such as Success, carry no text here.
        /// </summary>
        [NetReturnDescription("背包已满")]
        BagFull
    }
}

using DogSE.Client.Core.Protocol;
namespace Adventure.Client.Entity.FS
{
    
    
    /// <summary>
    /// 刷新封神之结果
    /// </summary>
    public enum RefreshFSResult
    {
        
        /// <summary>
        /// 刷新成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 刷新失败
        /// </summary>
        [NetReturnDescription("刷新失败")]
        Fail,
        
        /// <summary>
        /// 元宝不足
        /// </summary>
        [NetReturnDescription("元宝不足")]
        NoIngot,
    }
    
    /// <summary>
    /// 挑战封神之阶结果
    /// </summary>
    public enum ChallengeResult
    {
        
        /// <summary>
        /// 挑战成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 挑战失败
        /// </summary>
        [NetReturnDescription("挑战失败")]
        Fail,
        
        /// <summary>
        /// 没有挑战次数
        /// </summary>
        [NetReturnDescription("没有挑战次数")]
        NoChallengeCount = 3,
        
        /// <summary>
        /// 没有找到被挑战的玩家
        /// </summary>
        [NetReturnDescription("没有找到被挑战的玩家")]
        NoFindPlayer,
    }
    
    /// <summary>
    /// 增加挑战次数结果
    /// </summary>
    public enum AddChallengeNumResult
    {
        
        /// <summary>
        /// 添加成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 刷新失败
        /// </summary>
        [NetReturnDescription("刷新失败")]
        Fail,
        
        /// <summary>
        /// 元宝不足
        /// </summary>
        [NetReturnDescription("元宝不足")]
        NoIngot,
        
        /// <summary>
        /// 封神之阶挑战次数未用完
        /// </summary>
        [NetReturnDescription("封神之阶挑战次数未用完")]
        HasChallengeCount,
        
        /// <summary>
        /// 当前vip等级已经不能再购买封神之阶次数
        /// </summary>
        [NetReturnDescription("当前vip等级已经不能再购买封神之阶次数")]
        NotEnoughVipLevel,
    }
    
    /// <summary>
    /// 领取封神战报奖励结果
    /// </summary>
    public enum GetChallengeLogRewardResultType
    {
        
        /// <summary>
        /// 领取成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 领取失败
        /// </summary>
        [NetReturnDescription("领取失败")]
        Fail,
        
        /// <summary>
        /// 战报过期
        /// </summary>
        [NetReturnDescription("战报过期")]
        LogExpire,
        
        /// <summary>
        /// 已经领取过奖励
        /// </summary>
        [NetReturnDescription("已经领取过奖励")]
        IsReward,
    }
    
    /// <summary>
    /// 领取封神排行奖励结果
    /// </summary>
    public enum RecieveFSRankRewardResultType
    {
        
        /// <summary>
        /// 领取成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 领取失败
        /// </summary>
        [NetReturnDescription("领取失败")]
        Fail,
        
        /// <summary>
        /// 已经领取过奖励
        /// </summary>
        [NetReturnDescription("已经领取过奖励")]
        IsReward = 3,
    }
}
namespace Adventure.Client.Entity.Fight
{
    
    
    /// <summary>
    /// 战斗类型
    /// </summary>
    public enum FightType
    {
        
        /// <summary>
        /// 事件战斗
        /// </summary>
        EventFight,
        
        /// <summary>
        /// 竞技场PK
        /// </summary>
        AreanPK,
        
        /// <summary>
        /// 矿野怪战斗
        /// </summary>
        MiningMonster,
        
        /// <summary>
        /// 矿场Boss战斗
        /// </summary>
        MiningBoss,
        
        /// <summary>
        /// 开发者测试战斗
        /// </summary>
        TestFight,
    }
}
namespace Adventure.Client.Entity.Friends
{
    
    
    /// <summary>
    /// 接受好友请求结果
    /// </summary>
    public enum AcceptFriendInvitResult
    {
        
        /// <summary>
        /// 添加好友成功
        /// </summary>
        [NetReturnDescriptionAttribute("好友添加成功")]
        Success = 0,
        
        /// <summary>
        /// 接受好友失败
        /// </summary>
        [NetReturnDescriptionAttribute("接受好友邀请失败")]
        Fail = 1,
        
        /// <summary>
        /// 自己的好友数量超过好友上限.
        /// </summary>
        [NetReturnDescriptionAttribute("自己好友数量已达上限")]
        SelfOverTop = 2,
        
        /// <summary>
        /// 对方的好友数量超过好友上限.
        /// </summary>
        [NetReturnDescriptionAttribute("对方好友数量已达上限")]
        OverTop = 3,
    }
    
    /// <summary>
    /// 找朋友结果
    /// </summary>
    public enum FightWithFriendResult
    {
        
        /// <summary>
        /// 邀请成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 邀请失败
        /// </summary>
        [NetReturnDescriptionAttribute("切磋失败")]
        Fail,
        
        /// <summary>
        /// 已经邀请过
        /// </summary>
        [NetReturnDescriptionAttribute("已经切磋过了")]
        HaveFight,
    }
    
    /// <summary>
    /// 收礼状态
    /// </summary>
    public enum GetGiftResult
    {
        
        /// <summary>
        /// 收礼成功.
        /// </summary>
        Success = 0,
        
        /// <summary>
        /// 收礼失败.
        /// </summary>
        [NetReturnDescriptionAttribute("收礼失败")]
        Fail = 1,
        
        /// <summary>
        /// 礼物没找到.
        /// </summary>
        [NetReturnDescriptionAttribute("没找到礼物")]
        NotFind = 2,
        
        /// <summary>
        /// 今天收礼次数到上限.
        /// </summary>
        [NetReturnDescriptionAttribute("已达今日收礼次数上限")]
        OverTop = 3,
        
        /// <summary>
        /// 背包已满.
        /// </summary>
        [NetReturnDescriptionAttribute("背包已满")]
        OverBag = 4,
    }
    
    /// <summary>
    /// 领取邀请结果
    /// </summary>
    public enum GetInviteRewardResultTypes
    {
        
        /// <summary>
        /// 领取成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 领取失败
        /// </summary>
        [NetReturnDescriptionAttribute("领取失败")]
        Fail,
        
        /// <summary>
        /// 没有达到领取条件
        /// </summary>
        [NetReturnDescriptionAttribute("没有达到领取条件")]
        NoActive,
        
        /// <summary>
        /// 已经领取过了
        /// </summary>
        [NetReturnDescriptionAttribute("已经领取过了")]
        IsGet,
    }
    
    /// <summary>
    /// 礼物状态
    /// </summary>
    public enum GiftStatus
    {
        
        /// <summary>
        /// 既不送礼也不收礼
        /// </summary>
        None,
        
        /// <summary>
        /// 收下了礼物
        /// </summary>
        Recieve,
    }
    
    /// <summary>
    /// 好友邀请结果
    /// </summary>
    public enum InviteFriendResult
    {
        
        /// <summary>
        /// 邀请成功
        /// </summary>
        Success = 0,
        
        /// <summary>
        /// 邀请失败
        /// </summary>
        [NetReturnDescriptionAttribute("邀请失败")]
        Fail = 1,
        
        /// <summary>
        /// 已经邀请过
        /// </summary>
        [NetReturnDescriptionAttribute("已经邀请过")]
        HaveInvited = 2,
        
        /// <summary>
        /// 已经是好友的
        /// </summary>
        [NetReturnDescriptionAttribute("已经是好友")]
        AlreadyFriend = 3,
        
        /// <summary>
        /// 被拒绝的
        /// </summary>
        [NetReturnDescriptionAttribute("邀请被被拒绝")]
        Refuse = 4,
        
        /// <summary>
        /// 没找到玩家
        /// </summary>
        [NetReturnDescriptionAttribute("没找到玩家")]
        NotFind = 5,
        
        /// <summary>
        /// 变成好友了
        /// </summary>
        [NetReturnDescriptionAttribute("成为好友")]
        NowFriends = 6,
        
        /// <summary>
        /// 自己的好友数量超过好友上限.
        /// </summary>
        [NetReturnDescriptionAttribute("自己好友数量已达上限")]
        SelfOverTop = 7,
        
        /// <summary>
        /// 对方的好友数量超过好友上限.
        /// </summary>
        [NetReturnDescriptionAttribute("对方好友数量已达上限")]
        OverTop = 8,
        
        /// <summary>
        /// 自己不能给自己发送好友邀请
        /// </summary>
        [NetReturnDescriptionAttribute("自己不能给自己发邀请")]
        Self = 9,
    }
    
    /// <summary>
    /// 好友状态
    /// </summary>
    public enum InviteFriendStatus
    {
        
        /// <summary>
        /// 没态度
        /// </summary>
        None,
        
        /// <summary>
        /// 同意了
        /// </summary>
        Friend,
        
        /// <summary>
        /// 拒绝了
        /// </summary>
        Deny,
    }
    
    /// <summary>
    /// 送礼结果
    /// </summary>
    public enum SendGiftResults
    {
        
        /// <summary>
        /// 赠送成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 赠送失败
        /// </summary>
        [NetReturnDescriptionAttribute("送礼失败")]
        Fail,
        
        /// <summary>
        /// 今天已经赠送过了
        /// </summary>
        [NetReturnDescriptionAttribute("今天已经送过了")]
        HaveSend,
        
        /// <summary>
        /// 非好友关系赠送
        /// </summary>
        [NetReturnDescriptionAttribute("非好友不可赠送礼物")]
        NotFriend,
        
        /// <summary>
        /// 送礼次数超过限制
        /// </summary>
        [NetReturnDescriptionAttribute("已达今日送礼上限")]
        OverSendTop,
    }
}
namespace Adventure.Client.Entity.GameActive
{
    
    
    /// <summary>
    /// 条件类型
    /// </summary>
    public enum ActiveConditionTypes
    {
        
        /// <summary>
        /// 没条件
        /// </summary>
        None,
        
        /// <summary>
        /// 每天一次
        /// </summary>
        EveryDay,
        
        /// <summary>
        /// 到达时间
        /// </summary>
        Time,
        
        /// <summary>
        /// 到达资源数量
        /// </summary>
        Resources,
        
        /// <summary>
        /// 每天的资源数量 
        /// </summary>
        EveryDayAndResource,
        
        /// <summary>
        /// 时间+资源数量
        /// </summary>
        TimeAndResources,
    }
    
    /// <summary>
    /// 活动状态
    /// </summary>
    public enum ActiveStatus
    {
        
        /// <summary>
        /// 无
        /// </summary>
        None,
        
        /// <summary>
        /// 完成任务
        /// </summary>
        Finish,
        
        /// <summary>
        /// 已经领取
        /// </summary>
        HasGot,
    }
    
    /// <summary>
    /// 运营活动状态
    /// </summary>
    public enum BusinessActiveStatus
    {
        
        /// <summary>
        /// 开启
        /// </summary>
        Opening,
        
        /// <summary>
        /// 关闭
        /// </summary>
        Closed,
    }
    
    /// <summary>
    /// 运营活动类型
    /// </summary>
    public enum BusinessActiveType
    {
        
        /// <summary>
        /// 单笔充值活动
        /// </summary>
        OnceRecharge = 1,
        
        /// <summary>
        /// 累计充值活动
        /// </summary>
        TotalRecharge,
        
        /// <summary>
        /// 定时在线奖励活动
        /// </summary>
        SpecificTimeOnline,
        
        /// <summary>
        /// 每日首登奖励活动
        /// </summary>
        DailyLogin,
        
        /// <summary>
        /// 消费送元宝
        /// </summary>
        TotalConsume,
        /// <summary>
        /// This member has no explicit value, so it is 6. The enum starts at OnceRecharge = 1 and
        /// counts up through TotalConsume = 5. Inserting a member anywhere above it shifts this
        /// value and every one after it.
        /// </summary>
        LimitedBuyActivity,
        /// <summary>
        /// LinkCallback is 7, the last member. New types appended after it leave the existing
        /// values unchanged. No member is 0, so default(BusinessActiveType) names no activity type.
        /// </summary>
        LinkCallback,
    }
    
    /// <summary>
    /// 领取激活礼包奖励结果
    /// </summary>
    public enum GetActiveCodeRewardResults
    {
        
        /// <summary>
        /// 领取成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 领取失败
        /// </summary>
        [NetReturnDescriptionAttribute("领取激活码礼包失败")]
        Fail,
        
        /// <summary>
        /// 激活码不存在
        /// </summary>
        [NetReturnDescriptionAttribute("激活码无效")]
        CodeError,
        
        /// <summary>
        /// 激活码已使用
        /// </summary>
        [NetReturnDescriptionAttribute("激活码已经使用过")]
        IsUsed,
        
        /// <summary>
        /// 激活码对应的奖励已经领取
        /// </summary>
        [NetReturnDescriptionAttribute("激活码对应奖励已领取")]
        IsRecive,
        
        /// <summary>
        /// 该激活码礼包已被领取过了
        /// </summary>
        [NetReturnDescriptionAttribute("激活码礼包已领取")]
        IsGetReward,
    }
    
    /// <summary>
    /// 领取每日奖励结果
    /// </summary>
    public enum GetActiveRewardResults
    {
        
        /// <summary>
        /// 领取成功.
        /// </summary>
        Success,
        
        /// <summary>
        /// 领取失败.
        /// </summary>
        Fail,
        
        /// <summary>
        /// 服务器端没有找到对应活动.
        /// </summary>
        NotFind,
        
        /// <summary>
        /// 奖励已经领取
        /// </summary>
        HasGot,
        
        /// <summary>
        /// 没有满足条件
        /// </summary>
        NotEnough,
    }
    
    /// <summary>
    /// 领取运营相关活动奖励的结果
    /// </summary>
    public enum GetBusinessActiveRewardResults
    {
        
        /// <summary>
        /// 领取成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 领取失败
        /// </summary>
        Fail,
        
        /// <summary>
        /// 活动过期
        /// </summary>
        [NetReturnDescriptionAttribute("活动超时过期")]
        TimeOut,
        
        /// <summary>
        /// 已经领取过活动奖励
        /// </summary>
        [NetReturnDescriptionAttribute("已经领取过活动奖励")]
        ReciveReward,
        
        /// <summary>
        /// 未达到领取活动奖励的条件
        /// </summary>
        [NetReturnDescriptionAttribute("未达到领取活动奖励的条件")]
        ConditionsNotMet,
        
        /// <summary>
        /// 定时在线活动还未到领取时间
        /// </summary>
        [NetReturnDescriptionAttribute("不在定时在线领取时间范围内")]
        NotInActiveTime = 4,
        
        /// <summary>
        /// 背包已满
        /// </summary>
        [NetReturnDescriptionAttribute("背包已满")]
        BagFull,
        
        /// <summary>
        /// 血钻不足
        /// </summary>
        [NetReturnDescriptionAttribute("血钻不足")]
        LessIngot,
        
        /// <summary>
        /// 购买次数上限
        /// </summary>
        [NetReturnDescriptionAttribute("超过个人购买次数上限")]
        ExceedTheUpperBound,
        
        /// <summary>
        /// 商品已售罄
        /// </summary>
        [NetReturnDescriptionAttribute("商品已售罄")]
        SellOut,
        
        /// <summary>
        /// 限时抢购还未开始
        /// </summary>
        [NetReturnDescriptionAttribute("不在抢购时间范围内")]
        NotInLimitedBuyActiveTime,
        
        /// <summary>
        /// 限时抢购已抢购
        /// </summary>
        [NetReturnDescriptionAttribute("运营活动.限时抢购.已抢购")]
        HasAlreadyBuy,
        
        /// <summary>
        /// 未完成外链任务
        /// </summary>
        [NetReturnDescriptionAttribute("运营活动.外链回调.没有完成活动任务")]
        LinkError1 = 1,
    }
    
    /// <summary>
    /// 运营活动
    /// </summary>
    public interface IBusinessActive
    {
        
        /// <summary>
        /// 活动ID
        /// </summary>
        int Id
        {
            // Id is an int, so an unset Id reads 0. The interface also exposes a setter, so any
            // holder of an IBusinessActive can change it.
            get;
            set;
        }
        
        /// <summary>
        /// 活动图标
        /// </summary>
        string IconName
        {
            // This is a string with no default in the interface, so an implementation may return
            // null.
            get;
            set;
        }
        
        /// <summary>
        /// 活动名称/标题
        /// </summary>
        string Title
        {
            // This may be null for the same reason as IconName.
            get;
            set;
        }
        
        /// <summary>
        /// 活动内容描述
        /// </summary>
        string Content
        {
            // This may be null for the same reason as IconName.
            get;
            set;
        }
        
        /// <summary>
        /// 活动开启时间
        /// </summary>
        System.DateTime StartTime
        {
            // DateTime is a value type, so this is never null, and an unassigned value is
            // DateTime.MinValue. The interface does not fix a DateTimeKind. Comparing against
            // EndTime or the current time is only meaningful when both sides use the same kind.
            get;
            set;
        }
        
        /// <summary>
        /// 活动结束时间
        /// </summary>
        System.DateTime EndTime
        {
            // The interface does not require EndTime to be later than StartTime, so each
            // implementation keeps that order itself. The DateTimeKind note on StartTime applies
            // here too.
            get;
            set;
        }
    }
    
    /// <summary>
    /// 签到返回码
    /// </summary>
    public enum SignInResult
    {
        
        /// <summary>
        /// 签到成功
        /// </summary>
        Success = 0,
        
        /// <summary>
        /// 签到失败
        /// </summary>
        [NetReturnDescriptionAttribute("签到失败")]
        Fail = 1,
        
        /// <summary>
        /// 今天已签到过
        /// </summary>
        [NetReturnDescriptionAttribute("今天已经签到过了")]
        IsSignInOfDay = 2,
        
        /// <summary>
        /// 背包满了
        /// </summary>
        [NetReturnDescriptionAttribute("背包已满")]
        BagFull = 3,
    }
}
namespace Adventure.Client.Entity.GameStores
{
    
    
    /// <summary>
    /// 购物结果
    /// </summary>
    public enum ShopResult
    {
        
        /// <summary>
        /// 购物成功
        /// </summary>
        Success = 0,
        
        /// <summary>
        /// 购物失败
        /// </summary>
        [NetReturnDescriptionAttribute("购买失败！")]
        Fail = 1,
        
        /// <summary>
        /// 没找到物品
        /// </summary>
        [NetReturnDescriptionAttribute("没找到物品！")]
        NoFindItem = 2,
        
        /// <summary>
        /// 元宝不足
        /// </summary>
        [NetReturnDescriptionAttribute("元宝不足！")]
        LessIngot = 3,
        
        /// <summary>
        /// 购买数量已经达到上限
        /// </summary>
        [NetReturnDescriptionAttribute("今日已达购买上限！")]
        OverTop = 4,
        
        /// <summary>
        /// VIP等级不够
        /// </summary>
        [NetReturnDescriptionAttribute("vip等级不够！")]
        LessVip = 5,
        
        /// <summary>
        /// 符合条件购买.物品成功，背包找满
        /// </summary>
        [NetReturnDescriptionAttribute("商城.背包已满")]
        BugFull = 6,
    }
}
namespace Adventure.Client.Entity.Hero
{
    
    
    /// <summary>
    /// 增加生命值的方式
    /// </summary>
    public enum AddHpType
    {
        
        /// <summary>
        /// 物品增加
        /// </summary>
        Item,
        
        /// <summary>
        /// 事件增加
        /// </summary>
        Event,
        
        /// <summary>
        /// 成就
        /// </summary>
        Achievement,
        
        /// <summary>
        /// 吃食物
        /// </summary>
        Food,
        
        /// <summary>
        /// 战场增加
        /// </summary>
        WinBattlefiled,
    }
    
    /// <summary>
    /// 进阶结果
    /// </summary>
    public enum AdvanceWeaponResult
    {
        
        /// <summary>
        /// 进阶成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 进阶失败
        /// </summary>
        [NetReturnDescriptionAttribute("装备进阶失败")]
        Fail,
        
        /// <summary>
        /// 资源不够
        /// </summary>
        [NetReturnDescriptionAttribute("缺少升级装备的资源")]
        LessRes,
        
        /// <summary>
        /// 元宝不足
        /// </summary>
        [NetReturnDescriptionAttribute("元宝不足")]
        LessIngot = 4,
        
        /// <summary>
        /// 没找到英雄
        /// </summary>
        [NetReturnDescriptionAttribute("没有找到升级装备的英雄")]
        NoFindHero,
        
        /// <summary>
        /// 装备到达最大等级不可进阶
        /// </summary>
        [NetReturnDescriptionAttribute("装备等级未满")]
        HasNotFullLevel,
    }
    
    /// <summary>
    /// 神器模块激活类型
    /// </summary>
    public enum ArtifactModuleTypes
    {
        
        /// <summary>
        /// 竞技场
        /// </summary>
        Arena,
        
        /// <summary>
        /// 矿场
        /// </summary>
        Mining,
        
        /// <summary>
        /// 好友
        /// </summary>
        Friends,
        
        /// <summary>
        /// 装备升级
        /// </summary>
        UpgradeWeapon,
        
        /// <summary>
        /// 竞技场
        /// </summary>
        Arena1,
        
        /// <summary>
        /// 竞技场
        /// </summary>
        Arena2,
    }
    
    /// <summary>
    /// 英雄装备的神器所处状态
    /// </summary>
    public enum ArtifactStatusType
    {
        
        /// <summary>
        /// 已解锁
        /// </summary>
        UnLock,
        
        /// <summary>
        /// 未解锁
        /// </summary>
        Lock,
        
        /// <summary>
        /// 使用中
        /// </summary>
        Use,
        
        /// <summary>
        /// 未看到
        /// </summary>
        New,
    }
    
    /// <summary>
    /// 英雄进入觉醒状态的结果
    /// </summary>
    public enum AwakeResult
    {
        
        /// <summary>
        /// 升级成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 升级失败
        /// </summary>
        [NetReturnDescriptionAttribute("觉醒失败")]
        Fail,
        
        /// <summary>
        /// 没有找到该英雄
        /// </summary>
        [NetReturnDescriptionAttribute("没找到要觉醒的英雄")]
        NoFindHero,
        
        /// <summary>
        /// 觉醒资源不足
        /// </summary>
        [NetReturnDescriptionAttribute("觉醒需要的资源不足")]
        NoEnough,
        
        /// <summary>
        /// 英雄级别不足
        /// </summary>
        [NetReturnDescriptionAttribute("英雄没有达到觉醒需要的等级")]
        LessLevel,
        
        /// <summary>
        /// 英雄已经达到最大觉醒等级
        /// </summary>
        [NetReturnDescriptionAttribute("英雄已经达到觉醒等级上限")]
        MaxAwake,
    }
    
    /// <summary>
    /// 英雄招聘结果
    /// </summary>
    public enum EmployResult
    {
        
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 失败
        /// </summary>
        [NetReturnDescriptionAttribute("招募失败")]
        Fail,
        
        /// <summary>
        /// 资源不够
        /// </summary>
        [NetReturnDescriptionAttribute("招募资源不足")]
        NoEnough,
        
        /// <summary>
        /// 免费返回时间未到
        /// </summary>
        [NetReturnDescriptionAttribute("还没到免费招募的时间")]
        NotFreeIngotEmployTime,
    }
    
    /// <summary>
    /// 招聘结果
    /// </summary>
    public enum EmployType
    {
        
        /// <summary>
        /// 金币
        /// </summary>
        Money,
        
        /// <summary>
        /// 混乱
        /// </summary>
        HunLuan,
        
        /// <summary>
        /// 灰黄
        /// </summary>
        HuiHuang,
        
        /// <summary>
        /// 绿洞
        /// </summary>
        LvDong,
        
        /// <summary>
        /// 钻石一次
        /// </summary>
        Diamond,
        
        /// <summary>
        /// 钻石10次
        /// </summary>
        ManyDiamond,
        
        /// <summary>
        /// 钻石10次2
        /// </summary>
        ManyDiamond2,
        
        /// <summary>
        /// 交换招聘
        /// </summary>
        Exchange,
        
        /// <summary>
        /// 跑图奖励
        /// </summary>
        Reward,
        
        /// <summary>
        /// 血钻免费招雇
        /// </summary>
        FreeIngotEmploy,
    }
    
    /// <summary>
    /// 神器装备结果
    /// </summary>
    public enum EquipArtifactResult
    {
        
        /// <summary>
        /// 装备神器成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 装备神器失败
        /// </summary>
        [NetReturnDescriptionAttribute("神器装备失败")]
        Fail,
        
        /// <summary>
        /// 神器未解锁
        /// </summary>
        [NetReturnDescriptionAttribute("神器未解锁")]
        Unlock,
    }
    
    /// <summary>
    /// 英雄休息
    /// </summary>
    public enum RestResult
    {
        
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 失败
        /// </summary>
        [NetReturnDescriptionAttribute("休息失败")]
        Fail,
        
        /// <summary>
        /// 没找到英雄
        /// </summary>
        [NetReturnDescriptionAttribute("没找到要休息的英雄")]
        NoFindHero,
        
        /// <summary>
        /// 已经在休息
        /// </summary>
        [NetReturnDescriptionAttribute("英雄已经休息")]
        HasRest,
        
        /// <summary>
        /// 必须要有一个英雄处于出战状态
        /// </summary>
        [NetReturnDescriptionAttribute("你必须要有一个英雄处于出战状态")]
        NeedLessOne,
    }
    
    /// <summary>
    /// 同步数据类型
    /// </summary>
    public enum SyncHeroType
    {
        
        /// <summary>
        /// 添加
        /// </summary>
        Add,
        
        /// <summary>
        /// 更新资料
        /// </summary>
        Update,
        
        /// <summary>
        /// 登陆后
        /// </summary>
        First,
    }
    
    /// <summary>
    /// 解雇英雄结果
    /// </summary>
    public enum UnEmployResult
    {
        
        /// <summary>
        /// 解雇成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 解雇失败
        /// </summary>
        [NetReturnDescriptionAttribute("解雇失败")]
        Fail,
        
        /// <summary>
        /// 没有找到要解雇的英雄
        /// </summary>
        [NetReturnDescriptionAttribute("没找到要解雇的英雄")]
        NoFindHero,
        
        /// <summary>
        /// 玩家主要英雄是不可以解雇的
        /// </summary>
        [NetReturnDescriptionAttribute("玩家的英雄是不能解雇的")]
        IsPlayer,
        
        /// <summary>
        /// 出战中英雄不可以解雇
        /// </summary>
        [NetReturnDescriptionAttribute("出战中的英雄不能解雇")]
        IsOutFight,
        
        /// <summary>
        /// 背包满了
        /// </summary>
        [NetReturnDescriptionAttribute("背包已满，请清理背包再来解雇")]
        BagFull,
    }
    
    /// <summary>
    /// 解锁神器结果
    /// </summary>
    public enum UnlockArtifactSealResult
    {
        
        /// <summary>
        /// 领取成功.
        /// </summary>
        Success,
        
        /// <summary>
        /// 解锁失败，或许没达到解锁条件.
        /// </summary>
        Fail,
        
        /// <summary>
        /// 神器碎片数量不够解锁
        /// </summary>
        CountNotEnought,
        
        /// <summary>
        /// 已经解锁了
        /// </summary>
        IsUnlock,
    }
    
    /// <summary>
    /// 神器升级结果
    /// </summary>
    public enum UpgradeArtifactResult
    {
        
        /// <summary>
        /// 神器升级成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 神器升级失败
        /// </summary>
        [NetReturnDescriptionAttribute("神器升级失败")]
        Fail,
        
        /// <summary>
        /// 神器升级资源不足
        /// </summary>
        [NetReturnDescriptionAttribute("神器升级资源不足")]
        NoResouce,
        
        /// <summary>
        /// 神器无法升级，神器解锁不够
        /// </summary>
        [NetReturnDescriptionAttribute("神器无法升级，神器解锁不够")]
        NoUnlockArtifact,
        
        /// <summary>
        /// 元宝不足
        /// </summary>
        [NetReturnDescriptionAttribute("元宝不足")]
        NoIngot,
    }
    
    /// <summary>
    /// 升级结果.
    /// </summary>
    public enum UpgradeWeaponResult
    {
        
        /// <summary>
        /// 升级成功.
        /// </summary>
        Success,
        
        /// <summary>
        /// 升级失败.
        /// </summary>
        [NetReturnDescriptionAttribute("装备升级失败")]
        Fail,
        
        /// <summary>
        /// 资源不够
        /// </summary>
        [NetReturnDescriptionAttribute("缺少升级装备的资源")]
        LessRes,
        
        /// <summary>
        /// 元宝不足
        /// </summary>
        [NetReturnDescriptionAttribute("元宝不足")]
        LessIngot = 4,
        
        /// <summary>
        /// 没有找到英雄.
        /// </summary>
        [NetReturnDescriptionAttribute("没有找到升级装备的英雄")]
        NoFindHero,
        
        /// <summary>
        /// 装备到达最大等级不可升级
        /// </summary>
        [NetReturnDescriptionAttribute("装备等级已满")]
        HasFullLevel,
    }
    
    /// <summary>
    /// 出战结果
    /// </summary>
    public enum WorkResult
    {
        
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 失败
        /// </summary>
        [NetReturnDescriptionAttribute("出战失败")]
        Fail,
        
        /// <summary>
        /// 没找到英雄
        /// </summary>
        [NetReturnDescriptionAttribute("没找到要出战的英雄")]
        NoFindHero,
        
        /// <summary>
        /// 已经出战
        /// </summary>
        [NetReturnDescriptionAttribute("英雄已经出战")]
        HasWork,
        
        /// <summary>
        /// 达到最大值
        /// </summary>
        [NetReturnDescriptionAttribute("出战英雄已经达到最大数量")]
        ToMuchWorker,
    }
}
namespace Adventure.Client.Entity.Item
{
    
    
    /// <summary>
    /// 购买食物结果
    /// </summary>
    public enum BuyFoodResult
    {
        
        /// <summary>
        /// 成功.
        /// </summary>
        Success,
        
        /// <summary>
        /// 失败.
        /// </summary>
        [NetReturnDescriptionAttribute("失败")]
        Fail,
        
        /// <summary>
        /// 没有找到合适的食物.
        /// </summary>
        [NetReturnDescriptionAttribute("没有找到合适的食物")]
        NotFindFood,
        
        /// <summary>
        /// 没有足够的金钱购买食物
        /// </summary>
        [NetReturnDescriptionAttribute("没有足够的金钱购买食物")]
        LessIngot,
        
        /// <summary>
        /// 背包查过上限，放不下
        /// </summary>
        [NetReturnDescriptionAttribute("背包查过上限，放不下")]
        CanNotBuy,
    }
    
    /// <summary>
    /// 吃食物结果
    /// </summary>
    public enum EatFoodResult
    {
        
        /// <summary>
        /// 成功.
        /// </summary>
        Success,
        
        /// <summary>
        /// 失败.
        /// </summary>
        [NetReturnDescriptionAttribute("失败")]
        Fail,
        
        /// <summary>
        /// 没有找到食物.
        /// </summary>
        [NetReturnDescriptionAttribute("没有找到食物")]
        NotFindItem,
        
        /// <summary>
        /// 今天已经吃过了.
        /// </summary>
        [NetReturnDescriptionAttribute("今天已经吃过了")]
        HasEatToday,
        
        /// <summary>
        /// 背包吃不下去了
        /// </summary>
        [NetReturnDescriptionAttribute("背包吃不下去了")]
        CanNotEat,
        /// <summary>
        /// The explicit 9 sets None apart from Success (0) through CanNotEat (4), leaving 5 to 8
        /// unassigned. A member added after CanNotEat gets 5 and does not move None. None is not
        /// the default value here; default(EatFoodResult) is Success.
        /// </summary>
        None = 9,
    }
    
    /// <summary>
    /// 加速挖矿结果
    /// </summary>
    public enum IncreaseGoldCheatsResult
    {
        
        /// <summary>
        /// 增加金币成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 加速金币成功
        /// </summary>
        Success_GoldGrit,
        
        /// <summary>
        /// 增加金币失败
        /// </summary>
        [NetReturnDescriptionAttribute("失败")]
        Fail,
        
        /// <summary>
        /// 血钻不足
        /// </summary>
        [NetReturnDescriptionAttribute("血钻不足")]
        NoIngot,
        
        /// <summary>
        /// 已达使用上限
        /// </summary>
        [NetReturnDescriptionAttribute("使用次数达到上限")]
        BuyNumIsUpperLimite,
        
        /// <summary>
        /// 金币已达上限
        /// </summary>
        [NetReturnDescriptionAttribute("金币数量达到上限")]
        GoldNumIsUpperLimite,
    }
    
    /// <summary>
    /// 是否吃过的结果类型
    /// </summary>
    public enum IsHaveEatFoodStatus
    {
        
        /// <summary>
        /// 已吃
        /// </summary>
        Yes,
        
        /// <summary>
        /// 没吃
        /// </summary>
        No,
        
        /// <summary>
        /// 没食物.
        /// </summary>
        NoFindFood,
    }
    
    /// <summary>
    /// 商城物品ID对应物品库的ID枚举
    /// </summary>
    public enum ShopEnum
    {
        
        /// <summary>
        /// 挖掘队列2
        /// </summary>
        DigQueue2 = 1001,
        
        /// <summary>
        /// 挖掘队列3
        /// </summary>
        DigQueue3 = 1002,
        
        /// <summary>
        /// 挖掘队列4
        /// </summary>
        DigQueue4 = 1003,
        
        /// <summary>
        /// 挖掘队列5
        /// </summary>
        DigQueue5 = 1004,
        
        /// <summary>
        /// 商队任务
        /// </summary>
        TradeTaskReset = 1005,
        
        /// <summary>
        /// 增加开采工具包上限6
        /// </summary>
        MiningToolkitEx = 1006,
        
        /// <summary>
        /// By the enum's summary each value is an item-library ID, so the number itself must match,
        /// not the member's position. This entry continues the 1001 to 1007 run after
        /// MiningToolkitEx. The 5001 and later entries below set their own values and do not depend
        /// on it.
        /// </summary>
        MiningMapReset = 1007,
        
        /// <summary>
        /// 雷管
        /// </summary>
        Chocolate = 5001,
        
        /// <summary>
        /// 炒饭
        /// </summary>
        FriedRice = 5002,
        
        /// <summary>
        /// 矿镐
        /// </summary>
        Detonator = 5003,
        
        /// <summary>
        /// 开采工具包
        /// </summary>
        MiningToolkit = 5004,
        
        /// <summary>
        /// 矿镐上限
        /// </summary>
        MiningPickTop = 5005,
        
        /// <summary>
        /// 增加游戏背包上限
        /// </summary>
        AddGameBoxTop = 5006,
    }
    
    /// <summary>
    /// 使用道具结果
    /// </summary>
    public enum UseItemResult
    {
        
        /// <summary>
        /// 使用成功.
        /// </summary>
        Success,
        
        /// <summary>
        /// 使用失败.
        /// </summary>
        [NetReturnDescriptionAttribute("物品使用失败")]
        Fail,
        
        /// <summary>
        /// 没有找到物品.
        /// </summary>
        [NetReturnDescriptionAttribute("没有找到物品")]
        NotFindItem,
        
        /// <summary>
        /// 该物品当天已经赠礼过
        /// </summary>
        [NetReturnDescriptionAttribute("每天只能使用一次")]
        HasUseToday,
        
        /// <summary>
        /// 碎片数量不够
        /// </summary>
        [NetReturnDescriptionAttribute("碎片不足")]
        NotEnoughFragment,
    }
}
namespace Adventure.Client.Entity.Login
{
    
    
    /// <summary>
    /// 创建角色返回码
    /// </summary>
    public enum CraetePlayerResult
    {
        
        /// <summary>
        /// 成功.
        /// </summary>
        Success = 0,
        
        /// <summary>
        /// 不知道啥情况.
        /// </summary>
        [NetReturnDescriptionAttribute("创建角色失败")]
        Fail = 1,
        
        /// <summary>
        /// 角色名已存在.
        /// </summary>
        [NetReturnDescriptionAttribute("角色名已存在")]
        NameExists = 2,
        
        /// <summary>
        /// 角色名不能为空.
        /// </summary>
        [NetReturnDescriptionAttribute("角色名不能为空")]
        NameNotNull = 3,
        
        /// <summary>
        /// 角色名不能超过12个字.
        /// </summary>
        [NetReturnDescriptionAttribute("角色名不能超过12个字")]
        NameToLong = 4,
        
        /// <summary>
        /// 角色名包含非法字符.
        /// </summary>
        [NetReturnDescriptionAttribute("角色名包含非法字符")]
        NameIllegal = 5,
    }
    
    /// <summary>
    /// 登陆返回码.
    /// </summary>
    public enum LoginServerResult
    {
        
        /// <summary>
        /// 登陆成功.
        /// </summary>
        Success = 0,
        
        /// <summary>
        /// 登陆失败.
        /// </summary>
        [NetReturnDescriptionAttribute("登陆失败")]
        Fail = 1,
        
        /// <summary>
        /// 账号密码错误.
        /// </summary>
        [NetReturnDescriptionAttribute("密码或者账号错误")]
        PassOrAccountError = 2,
        
        /// <summary>
        /// 维护.
        /// </summary>
        [NetReturnDescriptionAttribute("维护中")]
        Maintain = 3,
        
        /// <summary>
        /// 版本号不一致
        /// </summary>
        [NetReturnDescriptionAttribute("程序版本不一致，无法登陆")]
        Version = 4,
        
        /// <summary>
        /// 账号被冻结.
        /// </summary>
        [NetReturnDescriptionAttribute("账号已冻结")]
        IsFrozen = 5,
        
        /// <summary>
        /// 达到最大在线人数
        /// </summary>
        [NetReturnDescriptionAttribute("已经达到最大在线用户")]
        MaxOnline = 6,
        
        /// <summary>
        /// 限制激活新玩家
        /// </summary>
        [NetReturnDescriptionAttribute("游戏服务器暂停激活新玩家")]
        LimitActive = 7,
        
        /// <summary>
        /// Like every member of this enum, this one carries an explicit value (8), so its code
        /// stays fixed if members are reordered. Its message is LimitActive's text plus a trailing
        /// ".渠道" segment, so the two outcomes are told apart by this text.
        /// </summary>
        [NetReturnDescriptionAttribute("游戏服务器暂停激活新玩家.渠道")]
        LimitChannelActive = 8,
        
        /// <summary>
        /// 合服，需要重新下载客户端
        /// </summary>
        [NetReturnDescriptionAttribute("系统.合服重新下载")]
        NeedDownApk = 9,
    }
    
    /// <summary>
    /// 玩家走在线的模式
    /// </summary>
    public enum OfflineType
    {
        
        /// <summary>
        /// 客户端断开连接.
        /// </summary>
        [NetReturnDescriptionAttribute("客户端断开连接")]
        None = 0,
        
        /// <summary>
        /// LoginServer 抢登 LoginServer.
        /// </summary>
        [NetReturnDescriptionAttribute("您的账号在其它地方登陆")]
        LoginOther = 1,
        
        /// <summary>
        /// Server维护.
        /// </summary>
        [NetReturnDescriptionAttribute("服务器进行维护中，请稍后重连")]
        ServerMaintain = 2,
        
        /// <summary>
        /// 被GM踢下线
        /// </summary>
        [NetReturnDescriptionAttribute("您的账号涉嫌违规禁止登陆服务器")]
        GMKick = 3,
        
        /// <summary>
        /// 账号切换
        /// </summary>
        SwitchAccount,
    }
}
namespace Adventure.Client.Entity.Mining
{
    
    
    /// <summary>
    /// 添加开采代理结果
    /// </summary>
    public enum AddDiggingProxyResult
    {
        
        /// <summary>
        /// 提交成功！
        /// </summary>
        [NetReturnDescriptionAttribute("添加开采代理成功！")]
        Success,
        
        /// <summary>
        /// 失败！
        /// </summary>
        [NetReturnDescriptionAttribute("失败！")]
        Fail,
        
        /// <summary>
        /// 缺少资源！
        /// </summary>
        [NetReturnDescriptionAttribute("缺少资源！")]
        LessRes,
        
        /// <summary>
        /// 缺少雷管！
        /// </summary>
        [NetReturnDescriptionAttribute("缺少雷管！")]
        LessDetonator,
        
        /// <summary>
        /// 矿镐没数量！
        /// </summary>
        [NetReturnDescriptionAttribute("矿镐耐久度不足！")]
        LessMiningPickNum,
        
        /// <summary>
        /// 缺少开采代理空闲队列！
        /// </summary>
        [NetReturnDescriptionAttribute("没有空闲代理！")]
        LessDiggingQueue,
        
        /// <summary>
        /// 矿镐等级太高，先去解锁更高级的开采地块吧！
        /// </summary>
        [NetReturnDescriptionAttribute("开采深度不够！")]
        LessDigDepth,
    }
    
    /// <summary>
    /// Boss状态
    /// </summary>
    public enum BossStatus
    {
        
        /// <summary>
        /// 没出现
        /// </summary>
        [NetReturnDescriptionAttribute("没出现！")]
        NoOccur,
        
        /// <summary>
        /// 出现了
        /// </summary>
        [NetReturnDescriptionAttribute("出现了！")]
        Occur,
        
        /// <summary>
        /// 被秒杀了
        /// </summary>
        [NetReturnDescriptionAttribute("被秒杀了！")]
        Killed,
        
        /// <summary>
        /// 超过可战斗时间啦
        /// </summary>
        [NetReturnDescriptionAttribute("超出存续时间了！")]
        OverTime,
    }
    
    /// <summary>
    /// 购买开采队列结果
    /// </summary>
    public enum BuyDigQueueResult
    {
        
        /// <summary>
        /// 提交成功！
        /// </summary>
        [NetReturnDescriptionAttribute("成功")]
        Success,
        
        /// <summary>
        /// 失败！
        /// </summary>
        [NetReturnDescriptionAttribute("失败")]
        Fail,
        
        /// <summary>
        /// 缺少资源！
        /// </summary>
        [NetReturnDescriptionAttribute("缺少资源")]
        LessRes,
        
        /// <summary>
        /// 已经达到最大开采队列数量！
        /// </summary>
        [NetReturnDescriptionAttribute("已达开采队列上限")]
        HasOverTop,
    }
    
    /// <summary>
    /// 购买辅助工具结果
    /// </summary>
    public enum BuyDigToolsResult
    {
        
        /// <summary>
        /// 成功！
        /// </summary>
        [NetReturnDescriptionAttribute("成功！")]
        Success,
        
        /// <summary>
        /// 失败！
        /// </summary>
        [NetReturnDescriptionAttribute("失败！")]
        Fail,
        
        /// <summary>
        /// 没找该辅助工具
        /// </summary>
        [NetReturnDescriptionAttribute("没找到该辅助工具！")]
        NotFindTools,
        
        /// <summary>
        /// 元宝不足！
        /// </summary>
        [NetReturnDescriptionAttribute("元宝不足！")]
        LessIngot,
        
        /// <summary>
        /// 不可购买
        /// </summary>
        [NetReturnDescriptionAttribute("不可购买！")]
        CanNotBuy,
        
        /// <summary>
        /// 购买数量太大
        /// </summary>
        [NetReturnDescriptionAttribute("购买数量太大！")]
        TooLong,
        
        /// <summary>
        /// 购买物品成功，背包满了
        /// </summary>
        [NetReturnDescriptionAttribute("背包已满")]
        BugFull,
    }
    
    /// <summary>
    /// 购买矿镐结果
    /// </summary>
    public enum BuyMiningPickTopResult
    {
        
        /// <summary>
        /// 提交成功！
        /// </summary>
        [NetReturnDescriptionAttribute("成功")]
        Success,
        
        /// <summary>
        /// 失败！
        /// </summary>
        [NetReturnDescriptionAttribute("失败")]
        Fail,
        
        /// <summary>
        /// 缺少资源！
        /// </summary>
        [NetReturnDescriptionAttribute("缺少元宝")]
        LessIngot,
    }
    
    /// <summary>
    /// 挖掘结果
    /// </summary>
    public enum DigResult
    {
        
        /// <summary>
        /// 东西挖的牢靠！
        /// </summary>
        [NetReturnDescriptionAttribute("通过！")]
        Normal,
        
        /// <summary>
        /// 其实不能重复挖掘的啦！
        /// </summary>
        [NetReturnDescriptionAttribute("目标地块已经联通！")]
        HasDigged,
        
        /// <summary>
        /// 没有相邻联通区域！
        /// </summary>
        [NetReturnDescriptionAttribute("没有相邻联通区域！")]
        HasNoLink,
        
        /// <summary>
        /// 需要查看可挖掘区域！
        /// </summary>
        [NetReturnDescriptionAttribute("需要雷管方可开采！")]
        NeedBump,
        
        /// <summary>
        /// 地核无法挖掘啦！
        /// </summary>
        [NetReturnDescriptionAttribute("无法开采地核，实在是太坚硬了！")]
        CannotDig,
        
        /// <summary>
        /// 某资源正在开采过程中！
        /// </summary>
        [NetReturnDescriptionAttribute("某资源正在开采中...")]
        Digging,
        
        /// <summary>
        /// 矿镐没当前等级够大哟！
        /// </summary>
        [NetReturnDescriptionAttribute("矿镐等级不够！")]
        MiningPickLevelLess,
        
        /// <summary>
        /// 代码已经超出挖掘区域啦！
        /// </summary>
        [NetReturnDescriptionAttribute("有待拾取资源，请先拾取！")]
        WaitPickup,
        
        /// <summary>
        /// 目标资源不存在
        /// </summary>
        [NetReturnDescriptionAttribute("没找到资源地块模板，超出视野范围啦。。。！")]
        NotFind,
        
        /// <summary>
        /// 矿工即将发现boss啦
        /// </summary>
        [NetReturnDescriptionAttribute("即将战斗！")]
        WillFight,
        
        /// <summary>
        /// 缺少挖掘点哟！
        /// </summary>
        [NetReturnDescriptionAttribute("缺少挖掘点！")]
        LessMiningPickNum,
        
        /// <summary>
        /// 这里挖不到东西哦山鸡~
        /// </summary>
        [NetReturnDescriptionAttribute("仅扩展视野之用！")]
        OnlyExpandSight,
    }
    
    /// <summary>
    /// 挖掘野怪结果
    /// </summary>
    public enum FightMonsterResult
    {
        
        /// <summary>
        /// 成功！
        /// </summary>
        [NetReturnDescriptionAttribute("成功")]
        Success,
        
        /// <summary>
        /// 失败！
        /// </summary>
        [NetReturnDescriptionAttribute("失败")]
        Fail,
        
        /// <summary>
        /// 战斗中，吃的东西不足，已经足够饿啦
        /// </summary>
        [NetReturnDescriptionAttribute("吃饱了才力气战斗啊！")]
        LessFood,
        
        /// <summary>
        /// 上一次战斗中
        /// </summary>
        [NetReturnDescriptionAttribute("战斗冷却中！")]
        Cooling,
        
        /// <summary>
        /// Boss超时
        /// </summary>
        [NetReturnDescriptionAttribute("boss已经失效了！")]
        BossOverTime,
    }
    
    /// <summary>
    /// 取回开采代理结果
    /// </summary>
    public enum GetDiggingProxyResult
    {
        
        /// <summary>
        /// 成功！
        /// </summary>
        [NetReturnDescriptionAttribute("成功！")]
        Success,
        
        /// <summary>
        /// 失败！
        /// </summary>
        [NetReturnDescriptionAttribute("失败！")]
        Fail,
        
        /// <summary>
        /// 没找到开采代理
        /// </summary>
        [NetReturnDescriptionAttribute("没找到开采代理！")]
        NotFind,
        
        /// <summary>
        /// 开采未完成
        /// </summary>
        [NetReturnDescriptionAttribute("开采尚未完成！")]
        Digging,
    }
    
    /// <summary>
    /// 节点状态
    /// </summary>
    public enum NodeStatus
    {
        
        /// <summary>
        /// 正常！
        /// </summary>
        [NetReturnDescriptionAttribute("正常！")]
        Normal,
        
        /// <summary>
        /// 开采中！
        /// </summary>
        [NetReturnDescriptionAttribute("开采中！")]
        Digging,
        
        /// <summary>
        /// 待拾取！
        /// </summary>
        [NetReturnDescriptionAttribute("待拾取！")]
        WaitPickup,
        
        /// <summary>
        /// 空无哟！
        /// </summary>
        [NetReturnDescriptionAttribute("已挖空！")]
        Path,
    }
    
    /// <summary>
    /// 拾取资源结果
    /// </summary>
    public enum PickOreResult
    {
        
        /// <summary>
        /// 成功！
        /// </summary>
        [NetReturnDescriptionAttribute("成功！")]
        Success,
        
        /// <summary>
        /// 失败！
        /// </summary>
        [NetReturnDescriptionAttribute("拾取资源失败，请稍后重试！")]
        Fail,
        
        /// <summary>
        /// 开采中！
        /// </summary>
        [NetReturnDescriptionAttribute("资源开采中，请耐心等待！")]
        Digging,
        
        /// <summary>
        /// 没有可拾取资源！
        /// </summary>
        [NetReturnDescriptionAttribute("没有可拾取资源！")]
        NotFind,
    }
    
    /// <summary>
    /// 矿场地块类别.
    /// </summary>
    public enum RelationTypes
    {
        
        /// <summary>
        /// 地块
        /// </summary>
        Chinese,
        
        /// <summary>
        /// 资源
        /// </summary>
        Resource,
        
        /// <summary>
        /// Boss
        /// </summary>
        Boss,
        
        /// <summary>
        /// 大阳雕像
        /// </summary>
        Statue,
    }
    
    /// <summary>
    /// 刷新矿区结果
    /// </summary>
    public enum ResetMiningMapResult
    {
        
        /// <summary>
        /// 提交成功！
        /// </summary>
        [NetReturnDescriptionAttribute("成功！")]
        Success,
        
        /// <summary>
        /// 失败！
        /// </summary>
        [NetReturnDescriptionAttribute("刷新矿区失败...请稍后重试！")]
        Fail,
        
        /// <summary>
        /// 刷新冷却中！
        /// </summary>
        [NetReturnDescriptionAttribute("矿区刷新冷却中，请耐心等待！")]
        Cooling,
        
        /// <summary>
        /// 金币不足！
        /// </summary>
        [NetReturnDescriptionAttribute("元宝不足")]
        NotEnough,
    }
    
    /// <summary>
    /// 矿场地块类别.
    /// </summary>
    public enum SoillayerType
    {
        
        /// <summary>
        /// 经验矿石.
        /// </summary>
        Shallow,
        
        /// <summary>
        /// 食物矿石.
        /// </summary>
        MiddleLevel,
        
        /// <summary>
        /// 金币矿石
        /// </summary>
        Deep,
        
        /// <summary>
        /// 地核采矿（紫矿）！
        /// </summary>
        Geocentric,
    }
    
    /// <summary>
    /// 平铺地块类型枚举
    /// </summary>
    public enum TileTypes
    {
        
        /// <summary>
        /// 紫水晶
        /// </summary>
        AmethystRock = 90,
        
        /// <summary>
        /// 太过于坚硬
        /// </summary>
        HardRock = 91,
        
        /// <summary>
        /// 无依赖
        /// </summary>
        None = 99,
    }
    
    /// <summary>
    /// 使用雷管结果
    /// </summary>
    public enum UseDetonatorResult
    {
        
        /// <summary>
        /// 成功！
        /// </summary>
        [NetReturnDescriptionAttribute("成功！")]
        Success,
        
        /// <summary>
        /// 失败！
        /// </summary>
        [NetReturnDescriptionAttribute("失败！")]
        Fail,
        
        /// <summary>
        /// 缺少雷管！
        /// </summary>
        [NetReturnDescriptionAttribute("缺少雷管！")]
        LessDetonator,
        
        /// <summary>
        /// 未发现可挖掘矿脉！
        /// </summary>
        [NetReturnDescriptionAttribute("没有可炸的矿！")]
        NotFind,
    }
    
    /// <summary>
    /// 使用工具包结果
    /// </summary>
    public enum UseMiningToolkitResult
    {
        
        /// <summary>
        /// 成功！
        /// </summary>
        [NetReturnDescriptionAttribute("成功！")]
        Success,
        
        /// <summary>
        /// 失败！
        /// </summary>
        [NetReturnDescriptionAttribute("失败！")]
        Fail,
        
        /// <summary>
        /// 缺少工具包！
        /// </summary>
        [NetReturnDescriptionAttribute("缺少挖矿工具包！")]
        LessMiningToolkit,
    }
}
namespace Adventure.Client.Entity.Recharge
{
    
    
    /// <summary>
    /// 首充状态
    /// </summary>
    public enum FirstRechargeStatus
    {
        
        /// <summary>
        /// 没充值
        /// </summary>
        NoRecharge,
        
        /// <summary>
        /// 没领取
        /// </summary>
        NoReceiveReward,
        
        /// <summary>
        /// 已经领取
        /// </summary>
        Receive,
    }
    
    /// <summary>
    /// 领取VIP等级奖励结果
    /// </summary>
    public enum GetVipLevelRewardResult
    {
        
        /// <summary>
        /// 领取成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 领取失败
        /// </summary>
        Fail,
        
        /// <summary>
        /// 没有达到充值条件，不可领取
        /// </summary>
        [NetReturnDescriptionAttribute("充值金额不够")]
        NoEnoughRechagrge,
        
        /// <summary>
        /// 当前级别已领取
        /// </summary>
        [NetReturnDescriptionAttribute("已经领取过vip礼包奖励")]
        IsReceive,
    }
    
    /// <summary>
    /// 领取首冲结果
    /// </summary>
    public enum ReceiveFirstRechargeResult
    {
        
        /// <summary>
        /// 领取成功
        /// </summary>
        Success,
        
        /// <summary>
        /// 领取失败
        /// </summary>
        Fail,
        
        /// <summary>
        /// 尚未充值，不可领取
        /// </summary>
        [NetReturnDescriptionAttribute("尚未充值")]
        NoRechagrge,
        
        /// <summary>
        /// 已经领取过首冲，不可领取
        /// </summary>
        [NetReturnDescriptionAttribute("已经领取过首冲奖励")]
        IsReceive,
        
        /// <summary>
        /// 背包已满，不可领取
        /// </summary>
        [NetReturnDescriptionAttribute("背包已满")]
        BagFull,
    }
    
    /// <summary>
    /// 充值结果.
    /// </summary>
    public enum RechargeResultTypes
    {
        
        /// <summary>
        /// Success has no explicit value, so it is 0. That makes it default(RechargeResultTypes),
        /// and a field that was never assigned reads as Success. Fail, NotFind and Closing follow
        /// as 1, 2 and 3. No member of this enum carries a NetReturnDescription message.
        /// </summary>
        Success,
        
        /// <summary>
        /// 充值失败.
        /// </summary>
        Fail,
        
        /// <summary>
        /// 找不到对应的档次.
        /// </summary>
        NotFind,
        
        /// <summary>
        /// 暂停充值.
        /// </summary>
        Closing,
    }
}

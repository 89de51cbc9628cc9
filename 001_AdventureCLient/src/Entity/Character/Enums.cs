using System;
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.Character
{
    /// <summary>
    /// 激活方式
    /// </summary>
    public enum ActiveType
    {
        /// <summary>
        /// Full 0, Half 1, NoHP 2, stored in Player.ActiveType.
        /// </summary>
        Full,//体力满激活
        Half,//1/2体力激活
        NoHP//不需要体力就激活
    }

    /// <summary>
    /// 菜单状态
    /// </summary>
    public enum MenuStatus
    {
        /// <summary>
        /// 关闭
        /// </summary>
        Close,
        /// <summary>
        /// 新的
        /// </summary>
        New,
        /// <summary>
        /// 普通
        /// </summary>
        Open
    }

    /// <summary>
    /// 菜单类型
    /// </summary>
    public enum MenuTypes
    {
        /// <summary>
        /// 圣殿
        /// </summary>
        Temple = 1,
        /// <summary>
        /// 贸易行
        /// </summary>
        TradeHouse,
        /// <summary>
        /// 掘金工坊
        /// </summary>
        MiningWorkshop,
        /// <summary>
        /// 掘金地图
        /// </summary>
        MiningMap,
        /// <summary>
        /// 招募所
        /// </summary>
        Recruit,
        /// <summary>
        /// 冒险根界面
        /// </summary>
        BaseRoot,
        /// <summary>
        /// 竞技场
        /// </summary>
        Arena,
        /// <summary>
        /// 商店
        /// </summary>
        Shop,
        /// <summary>
        /// 觉醒
        /// </summary>
        Awaken,
        /// <summary>
        /// 武器阁
        /// </summary>
        WeaponUpgrade,
        /// <summary>
        /// 神器
        /// </summary>
        Artifact,
        /// <summary>
        /// 冒险/英雄休息
        /// </summary>
        UnEmploy,
        /// <summary>
        /// 英雄图鉴
        /// </summary>
        HeroIndex,
        /// <summary>
        /// 封神榜
        /// </summary>
        FS,

        /// <summary>
        /// 外引贸易
        /// </summary>
        TradeTroop,

        /// <summary>
        /// Rift is 16; new menus go after it to keep the existing ids.
        /// </summary>
        Rift
    }


    /// <summary>
    /// 开启格子的结果
    /// </summary>
    public enum OpenBagGridResult
    {
        /// <summary>
        /// Success is 0; HasOverTop means the unlock limit has been reached.
        /// </summary>
        Success,
        /// <summary>
        /// 开启格子失败
        /// </summary>
        [NetReturnDescription("背包解锁失败")]
        Fail,
        /// <summary>
        /// 资源不足
        /// </summary>
        [NetReturnDescription("资源不足")]
        LessRes,

        /// <summary>
        /// 已经达到上限
        /// </summary>
        [NetReturnDescription("背包解锁已经达到上限")]
        HasOverTop
    }



    /// <summary>
    /// 邀请游戏外玩家好友的结果
    /// </summary>
    public enum ReceiveIntiveOutGameFrendRewardEesults
    {
        /// <summary>
        /// Success is 0; IsRecive means the reward was already taken.
        /// </summary>
        Success,

        /// <summary>
        /// 领取失败
        /// </summary>
        [NetReturnDescription("领取失败")]
        Fail,
        /// <summary>
        /// 已经领取
        /// </summary>
        [NetReturnDescription("已经领取过")]
        IsRecive,
    }



    /// <summary>
    /// Direct 0, Extra 1, Indirect 2; this differs from the B, extra B, C order of the fields in
    /// PlayerInviteOutGameFriend.
    /// </summary>
    public enum IntiveFriendRewardType
    {
        Direct,
        Extra,
        Indirect,
    }


    /// <summary>
    /// 改名的结果
    /// </summary>
    public enum RenameResultType
    {
        /// <summary>
        /// Success is 0; the name checks return separate codes.
        /// </summary>
        Success,
        /// <summary>
        /// 失败
        /// </summary>
        [NetReturnDescription("失败")]
        Fail,
        /// <summary>
        /// 名字重复
        /// </summary>
        [NetReturnDescription("名字重复")]
        NameIsExists,
        /// <summary>
        /// 名字超长
        /// </summary>
        [NetReturnDescription("名字超长")]
        NameToLong,
        /// <summary>
        /// 名字非法
        /// </summary>
        [NetReturnDescription("名字非法")]
        NameIllegal,
        /// <summary>
        /// 血钻不足
        /// </summary>
        [NetReturnDescription("血钻不足")]
        LessIgnot,
    }



    /// <summary>
    /// 资源类型
    /// </summary>
    public static class ResourceType
    {
        /// <summary>
        /// 矿石开始
        /// </summary>
        public const int OreMin = 100;
        /// <summary>
        /// 矿石结束
        /// </summary>
        public const int OreMax = 150;
        /// <summary>
        /// 食品开始
        /// </summary>
        public const int FoodMin = 200;
        /// <summary>
        /// 食品结束
        /// </summary>
        public const int FoodMax = 250;
        /// <summary>
        /// 徽章开始
        /// </summary>
        public const int BadgesMin = 300;
        /// <summary>
        /// 徽章结束
        /// </summary>
        public const int BadgesMax = 350;
        /// <summary>
        /// 物品开始
        /// </summary>
        public const int MinItemId = 1000;

        /// <summary>
        /// 金钱
        /// </summary>
        public const int Money = 1;

        /// <summary>
        /// 元宝
        /// </summary>
        public const int Ingot = 2;

        /// <summary>
        /// 代金券
        /// </summary>
        public const int Coupon = 9;


        /// <summary>
        /// 灵魂碎片
        /// </summary>
        public const int Fragment = 3;
        /// <summary>
        /// 体力
        /// </summary>
        public const int Strength = 4;
        /// <summary>
        /// 日炎
        /// </summary>
        public const int Statue = 5;
        /// <summary>
        /// 雷和
        /// </summary>
        public const int Detonator = 6;
        /// <summary>
        /// 贝里
        /// </summary>
        public const int MiningToolkit = 7;
        /// <summary>
        /// 斗志
        /// </summary>
        public const int MiningPickTop = 8;

        /// <summary>
        /// 经验
        /// </summary>
        public const int Exp = 15;

        /// <summary>
        /// 贸易队列
        /// </summary>
        public const int TradeTask = 16;

        /// <summary>
        /// VIP礼包可领取数量
        /// </summary>
        public const int GameBoxTop = 17;

        /// <summary>
        /// 拾取率
        /// </summary>
        public const int MiningPickup = 18;

        /// <summary>
        /// 掘金等级
        /// </summary>
        public const int MiningPickLevel = 19;

        /// <summary>
        /// 每日获得好友骰子的数量
        /// </summary>
        public const int FriendGetGiftNum = 20;

        /// <summary>
        /// 每日赠送好友骰子的数量
        /// </summary>
        public const int FriendSendGiftNum = 21;

        /// <summary>
        /// 背包容量
        /// </summary>
        public const int BagLimit = 22;

        //神器
        public const int HunLuanCrest = 301;
        /// <summary>
        /// The crest ids 301-303 fall inside the badge band from BadgesMin to BadgesMax, so a range
        /// check will also match them.
        /// </summary>
        public const int HuiHuangCrest = 302;
        public const int LvDongCrest = 303;
    }
}

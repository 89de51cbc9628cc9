using System.ComponentModel;
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.Common
{
    /// <summary>
    /// 品质
    /// </summary>
    public enum QualityType
    { 
        /// <summary>
        /// None and White are both 0 and cannot be told apart; ToString on 0 returns one of the two
        /// names.
        /// </summary>
        None = 0,
        White = 0,
        Green = 1,
        Blue = 2,
        Purple = 3,
        Gold = 4,
        SplashGold = 5,
    }

    /// <summary>
    /// 界面类型
    /// </summary>
    public enum WimdowsType
    {
        /// <summary>
        /// Values are positional from Adventure (0); inserting a member shifts every later window
        /// value.
        /// </summary>
        Adventure,
        HeroList,
        HeroInfo,
        Arena,
        Employ,
        Awake,
        Weapon,
        Temple,
        TempleHeroView,
        Artfiact,
        ResouceView,
        Food,
        FoodPormpt,
        Bag,
        BagLevelUp,
        BagUseItem,
        Loading,
        CreateCharacher,
        MyBase,
        MiningMap,
        ArenaReward,
        ArenaViewArtifact,
        MiningPreFight,
        MiningBuyPrompt,
        MiningUseDetonator,
        MiningViewArchievement,
        MiningWorkshop,
        MiningWorkshopChooseDigAgent,
        AdventureEventForGiveSomething,
        AdventureEventForFight,
        AdventureEventForDescription,
        RewardForDescription,
        RewardForProperty,
        RewardForUnlock,
        Signin,
        SigninReward,
        MiningRefreshPrompt,
        Trade,
        TradeRefreshPrompt,
        Notice,
        OfflineReward,
        UnlockTemple,
        UnlockTrade,
        PlayerOrder,
        PlayerHeroView,
        SystemSetting,
        Recharge,
        SpeedAdventureReward,
        RebuildHeroIndex,
        ReSetIndex,
        Vips,
        FirstRecharge,
        FrmUnManyEmploy, //同时只能招募1名英雄的提示
        VipReward,
        FengShen,
        FrmHighestRank,
        FrmFSDefendRecord,
        FrmQuest,
        FrmFSRule,
        FrmNewActivity,
        FrmNewsList,
        FrmNewsDetail,
        FrmTempleRefreshNotice,
        FrmBag2,
        FrmBag2BatchUse,
        FrmBox,
        FrmTradeTroop,
        ItemView,
        FrmTradeTroopRefreshNotice,
        FrmTradeTroopHeroView,
        FrmMoneyCheats,
        FrmCrit,
        RewardItemView, //自动的奖励
        PlayerRename, //改名
        LoginSelectHero,
        RiftResetNotice,
        StampAnim,
        HeroDesc,
        RechargeHeroView,
        WindowsEmployManyHero,
    }

    /// <summary>
    /// 同步类型
    /// </summary>
    public enum SyncType
    {
        /// <summary>
        /// 第一次同步
        /// </summary>
        First,
        /// <summary>
        /// 客户端被删除结束，增加
        /// </summary>
        Add,
        /// <summary>
        /// 被客户端删除，结束
        /// </summary>
        Remove,
        /// <summary>
        /// 修改
        /// </summary>
        Update,
    }
    /// <summary>
    /// 没有开放的功能项
    /// </summary>
    public enum NotOpenItem
    {
        /// <summary>
        /// VIP领取
        /// </summary>
        VipReward = 1,
        /// <summary>
        /// 成就
        /// </summary>
        Achievement = 2,
        /// <summary>
        /// 运营活动
        /// </summary>
        OperatingActivities = 3,
    }
    /// <summary>
    /// 手机平台类型
    /// </summary>
    public enum PhonePlatformTypes
    { 
        /// <summary>
        /// 安卓
        /// </summary>
        [Description("安卓")]
        Andriod,
        /// <summary>
        /// 苹果
        /// </summary>
        [Description("苹果")]
        IOS
    }

    /// <summary>
    /// 平台类型
    /// </summary>
    public enum PlatformTypes
    {
        
        /// <summary>
        /// 无视我
        /// </summary>
        [Description("无视我")]
        None = 0,

        /// <summary>
        /// 无视我
        /// </summary>
        [Description("无视我")]
        InGame = 0,

        /// <summary>
        /// 鱼乐
        /// </summary>
        [Description("鱼乐")]
        Dalvatra = 1,

        /// <summary>
        /// QQ
        /// </summary>
        [Description("QQ")]
        QQ = 2,

        /// <summary>
        /// 微信
        /// </summary>
        [Description("微信")]
        Weixin = 3,

        /// <summary>
        /// 九游（UC）
        /// </summary>
        [Description("九游（UC）")]
        UCGame = 4,

        /// <summary>
        /// 百度
        /// </summary>
        [Description("百度")]
        Baidu = 5,

        /// <summary>
        /// 奇虎360
        /// </summary>
        [Description("奇虎360")]
        QiHu360 = 6,

        /// <summary>
        /// 爱思
        /// </summary>
        [Description("爱思")]
        AS = 7,

        /// <summary>
        /// PPS
        /// </summary>
        [Description("PPS")]
        PPS = 8,

        /// <summary>
        /// 人人
        /// </summary>
        [Description("人人")]
        Fentevan = 9,

        /// <summary>
        /// 人人海外
        /// </summary>
        [Description("人人海外")]
        FenteVanHaiwai = 10,

        /// <summary>
        /// AnySdk
        /// </summary>
        [Description("AnySdk")]
        AnySdk = 11,

        /// <summary>
        /// Xiaomi
        /// </summary>
        [Description("Xiaomi")]
        Xiaomi = 12,

        /// <summary>
        /// 4399
        /// </summary>
        [Description("4399")]
        Game4399 = 13,

        /// <summary>
        /// 联想
        /// </summary>
        [Description("联想")]
        Lenovo = 14,

        /// <summary>
        /// oppo
        /// </summary>
        [Description("oppo")]
        Oppo = 15,


        /// <summary>
        /// 优酷
        /// </summary>
        [Description("优酷")]
        Youku = 16,

        /// <summary>
        /// 华为
        /// </summary>
        [Description("华为")]
        Huawei = 17,

        /// <summary>
        /// 搜狗
        /// </summary>
        [Description("搜狗")]
        Sogou = 18,

        /// <summary>
        /// 豌豆荚
        /// </summary>
        [Description("豌豆荚")]
        Wandoujia = 19,

        /// <summary>
        /// 安智
        /// </summary>
        [Description("安智")]
        Anzhi = 20,

        /// <summary>
        /// 当乐
        /// </summary>
        [Description("当乐")]
        Dangle = 21,

        /// <summary>
        /// 应用汇
        /// </summary>
        [Description("应用汇")]
        AppChina = 22,

        /// <summary>
        /// 金立
        /// </summary>
        [Description("金立")]
        JinLi = 23,

        /// <summary>
        /// 爱游戏
        /// </summary>
        [Description("爱游戏")]
        LovePlay = 24,

        /// <summary>
        /// 海马玩
        /// </summary>
        [Description("海马玩")]
        HaiMaWan = 25,

        /// <summary>
        /// PP助手
        /// </summary>
        [Description("PP助手")]
        PP = 26,

        /// <summary>
        /// 快用
        /// </summary>
        [Description("快用")]
        KuaiYong = 27,

        /// <summary>
        /// 乐视
        /// </summary>
        [Description("乐视")]
        LeTV = 28,

        /// <summary>
        /// 人人游戏
        /// </summary>
        [Description("人人游戏")]
        FentevanGame = 29,

        /// <summary>
        /// SDKA
        /// </summary>
        [Description("渠道A")]
        SDKA = 30,

        /// <summary>
        /// SDKB
        /// </summary>
        [Description("渠道B")]
        SDKB = 31,

        /// <summary>
        /// SDKC
        /// </summary>
        [Description("渠道C")]
        SDKC = 32,

        /// <summary>
        /// SDKD
        /// </summary>
        [Description("渠道D")]
        SDKD = 33,
        /// <summary>
        /// SDKE
        /// </summary>
        [Description("渠道E")]
        SDKE = 34,
        /// <summary>
        /// SDKF
        /// </summary>
        [Description("渠道F")]
        SDKF = 35,

        /// <summary>
        /// i苹果
        /// </summary>
        [Description("i苹果")]
        iApple = 36,

        /// <summary>
        /// 叉叉助手
        /// </summary>
        [Description("叉叉助手")]
        XxZhuShou = 37,
        /// <summary>
        /// ND91
        /// </summary>
        [Description("91助手")]
        ND91 = 38,

        /// <summary>
        /// iTools
        /// </summary>
        [Description("iTools")]
        iTools = 39,

        /// <summary>
        /// 小y助手
        /// </summary>
        [Description("XY助手")]
        XY = 40,

        /// <summary>
        /// 同步推
        /// </summary>
        [Description("同步推")]
        TongBuTui = 41,

        /// <summary>
        /// FaceBook
        /// </summary>
        [Description("FaceBook")]
        FaceBook = 42,

        /// <summary>
        /// Values jump from 42 to 50, so 43-49 are unused.
        /// </summary>
        [Description("SY185")]
        SY185 = 50,
        /// <summary>
        /// YIJIE
        /// </summary>
        [Description("易接")]
        YIJIE = 51,
        /// <summary>
        /// 宜搜
        /// </summary>
        [Description("宜搜")]
        Easou = 52,
        /// <summary>
        /// 小核苷
        /// </summary>
        [Description("小核苷")]
        Xiaohegan = 53,
        /// <summary>
        /// 联通快付
        /// </summary>
        [Description("联通快付")]
        LianTongPay = 54,
        /// <summary>
        /// 爱应用
        /// </summary>
        [Description("爱应用")]
        AILumandComV = 55,
 
        /// <summary>
        /// _51WP is 1000, outside the range of the other platform values.
        /// </summary>
        [Description("无视我")]
        _51WP = 1000,
    }

}

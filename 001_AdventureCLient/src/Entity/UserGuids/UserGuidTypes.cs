/*
 * Guide step ids in three bands: 0 to 28, a lone Other at 99, and 100 to 125, with None at 0 as
 * the default value.
 */
namespace Adventure.Client.Entity.UserGuids
{
    /// <summary>
    /// No member falls between 29 and 98, so Other at 99 stands apart from both numbered runs.
    /// </summary>
    public enum UserGuidTypes
    {
        //禁用
        None = 0,
        //剧情
        Plot=1,
        //冒险
        Adventure=2,
        //冒险事件
        AdventureEvent=3,
        //宝箱
        AdventureBox=4,
        //食物
        AdventureFood=5,
        //英雄出战
        HeroOutFight=6,
        //铁匠铺_锻造武器
        HeroWeaponForging =7,
        //酒馆_招募英雄
        HeroRecruit = 8,
        //开发基地_挖
        MiningDig = 9,
        //开发基地_1号镐
        MiningPickOre1 = 10,
        //开发基地_2号镐
        MiningPickOre2=11,
        //开发基地_3号镐
        MiningPickOre3=12,
        //开发基地_4号号镐
        MiningPickOre4=13,
        //英雄出战-4号位置
        HeroOutFight2 =14,
        //英雄出战-1号位置
        HeroOutFight3=15,
        //冒险事件 -冒险事件面板
        AdventureEvent2 =16,
        //冒险事件 -第一个子冒险事件
        AdventureEvent3=17,
        //选择游戏关卡-选择关卡
        SelectGameLevel2=18,
        //选择游戏关卡-开始游戏
        SelectGameLevel3=19,
        //工坊-锻造神器
        HeroArtifactForging=20,
        //完成第一章的所有关卡(新手引导，完成后直接跳到第二章)
        FinishGameLevel=21,
        //完成关卡1-1为止
        FinishGameLevel1=22,
        //完成1-2引导为止
        FinishGameLevel2=23,
        //完成1-3为止
        FinishGameLevel3=24,
        //完成1-4为止
        FinishGameLevel4=25,
        //完成1-5为止
        FinishGameLevel5 = 26,
        //完成1-6章的所有关卡(新手引导，完成后直接跳到第二章1-1，因为解锁了一个秘境)
        FinishGameLevel6=27,

        //签到
        Qiandao=28,

        //其他
        Other = 99,

        //界面上的引导步骤（冒险、英雄、挖矿界面）
        AdvWindowClickPlayer = 100,
        /// <summary>
        /// Values 101 to 125 follow 100 with no gaps, each member given its own explicit number.
        /// </summary>
        AdvWindowClickHero = 101,
        AdvWindowClickGameBoxBtn = 102,
        AdvWindowClickEvent = 103,
        /// <summary>
        /// AfterAdvWindowClickEvent is 104, right after AdvWindowClickEvent at 103.
        /// </summary>
        AfterAdvWindowClickEvent = 104,
        AdvWindowClickEventLeftBtn = 105,
        AdvWindowClickEventRightBtn = 106,
        AdvWindowClickEat = 107,
        ArrowGoToPassCheck1 = 108,
        ArrowGoToPassCheck2 = 109,
        HeroWindowClickEmpty = 110,
        HeroWindowClickWeapon = 111,
        /// <summary>
        /// AdvWindowClickPlayer2 is 112, a separate id from AdvWindowClickPlayer at 100.
        /// </summary>
        AdvWindowClickPlayer2 = 112,
        HeroWindowClickWeaponLeftBtn = 113,
        AdvWindowClickAhead = 114,
        AdvWindowClickRush = 115,
        AdvWindowClickReward = 116,
        AdvWindowClickBattle = 117,
        AdvWindowClickResult = 118,
        AdvWindowClickBoxOpen = 119,
        AdvWindowHideMining = 120,
        ShowMiningWindow = 121,
        MiningWindowClickNewOre = 122,
        AdvBattleWindowClickArtifact = 123,
        /// <summary>
        /// MiningWindowLeftBtn2 is 124, one below MiningWindowLeftBtn at 125, so the suffix does
        /// not follow numeric order.
        /// </summary>
        MiningWindowLeftBtn2 = 124,
        MiningWindowLeftBtn = 125,

    }
}

/*
 * Gives one shared, static access point for each global settings section. The static constructor
 * creates every section once, and C# runs it before any member of the class is first used, so
 * callers never see a null section. The setters are private, so only code in this class can
 * replace a section. If any section's constructor throws, the type initializer fails with
 * TypeInitializationException and GlobalTemplate stays unusable for the rest of the process.
 */
namespace Adventure.Client.Entity.Template.Global {
    public static class GlobalTemplate {
        /// <summary>
        /// 消费宝石上限的金额
        /// </summary>
        public static GlobalIncreaseGoldCheats IncreaseGoldCheats { get; private set; }

        /// <summary>
        /// 交易部队模板
        /// </summary>
        public static GlobalTradeTroop TradeTroop { get; private set; }

        /// <summary>
        /// 装备数据
        /// </summary>
        public static GlobalFS FS { get; private set; }

        /// <summary>
        /// 玩家的全局数据。等级上限，初始属性等等
        /// </summary>
        public static GlobalPlayer Player { get; private set; }

        /// <summary>
        /// 背包的全局数据。上限等等
        /// </summary>
        public static GlobalBag Bag { get; private set; }

        /// <summary>
        /// 竞技场的全局数据
        /// </summary>
        public static GlobalArena Arena { get; private set; }

        /// <summary>
        /// 冒险的全局数据
        /// </summary>
        public static GlobalAdventure Adventure { get; private set; }

        public static GlobalRift Rift { get; private set; }

        /// <summary>
        /// 挖矿的全局数据
        /// </summary>
        public static GlobalMiningMap MiningMap { get; private set; }

        /// <summary>
        /// 好友数据
        /// </summary>
        public static GlobalFriend Friend { get; private set; }

        /// <summary>
        /// 玩家的Guid
        /// </summary>
        public static GlobalUserGuid UserGuid { get; private set; }

        /// <summary>
        /// 英雄相关数据
        /// </summary>
        public static GlobalHero Hero { get; private set; }

        /// <summary>
        /// 游戏活动相关的全局数据
        /// </summary>
        public static GlobalGameActive GameActive { get; private set; }

        /// <summary>
        /// 交易任务数据
        /// </summary>
        public static GlobalTradeTask TradeTask { get; private set; }

        /// <summary>
        /// 战斗数据
        /// </summary>
        public static GlobalFight Fight { get; private set; }

        /// <summary>
        /// 遗迹数据
        /// </summary>
        public static GlobalTemple Temple { get; private set; }

        /// <summary>
        /// 游戏数据
        /// </summary>
        public static GlobalGame Game { get; private set; }

        /// <summary>
        /// 武器强化数据
        /// </summary>
        public static GlobalWeapon WeaponAdvance { get; private set; }

        /// <summary>
        /// Assigns all eighteen properties, one new instance each. Creation order here does not
        /// follow declaration order, so a section added to the list must also get an assignment
        /// here or it stays null.
        /// </summary>
        static GlobalTemplate() {
            // Creating GlobalPlayer runs its KeyValueItem field initializers at this point.
            Player = new GlobalPlayer();
            Bag = new GlobalBag();
            Adventure = new GlobalAdventure();
            Arena = new GlobalArena();
            MiningMap = new GlobalMiningMap();
            Friend = new GlobalFriend();
            UserGuid = new GlobalUserGuid();
            Hero = new GlobalHero();
            GameActive = new GlobalGameActive();
            TradeTask = new GlobalTradeTask();
            Fight = new GlobalFight();
            Temple = new GlobalTemple();
            Game = new GlobalGame();
            FS = new GlobalFS();
            WeaponAdvance = new GlobalWeapon();
            TradeTroop = new GlobalTradeTroop();
            IncreaseGoldCheats = new GlobalIncreaseGoldCheats();
            // Assigned last even though it is declared among the earlier properties, so the static
            // constructor alone guarantees it is set.
            Rift = new GlobalRift();
        }
    }
}

/*
 * Root client model of a player: identity, login and logoff times, VIP data and per-feature
 * records such as achievements, menus, friends, trade tasks, guide records, shop purchases, three
 * order lists, activity records, recharge data and a trade troop. The constructor builds only some
 * of these; EatedFoods, BuyRecords, ActiveRecords and TradeTasks remain null until assigned.
 */
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Friends;
using DogSE.Library.Time;
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Entity.PlayerOrders;
using Adventure.Client.Entity.Recharge;
using Adventure.Client.Entity.TradeTasks;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.TradeTroop;
using Adventure.Client.Entity.UserGuids;
namespace Adventure.Client.Entity.Character
{
    /// <summary>
    /// Holds data only and has no methods, so every change comes from outside through the property
    /// setters.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Creates empty lists for achievements, the three order lists, menus and guide records,
        /// and new PlayerRecharge, PlayerFriend and PlayerTroop objects, so these members can be
        /// read right after construction.
        /// </summary>
        public Player()
        {
            // AchievementRecords starts empty, so looping over it before any data arrives yields
            // nothing rather than throwing.
            AchievementRecords = new List<AchievementLog>();
            PlayerOrdersData1 = new List<PlayerOrderData>(); ;
            PlayerOrdersData2 = new List<PlayerOrderData>();
            PlayerOrdersFS = new List<PlayerOrderData>();
            // RechargeRecords is a single object, not a list, created here so its members can be
            // read directly.
            RechargeRecords = new PlayerRecharge();

            Menus = new List<MenuStatusItem>();

            // PlayerFriend's own constructor prepares its lists and sets a default SnsType.
            Friend = new PlayerFriend();
            UserGuidRecords = new List<GuidRecord>();
            // The trade troop object exists after construction, though its public setter can
            // replace it, including with null.
            this.TradeTroop = new PlayerTroop();
         
        }

        public int Id { get; set; }

        public int GameZoneId { get; set; }

        /// <summary>
        /// 玩家名字
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 上次登录
        /// </summary>
        public DateTime LastLoginTime { get; set; }

        /// <summary>
        /// 上次退出
        /// </summary>
        public DateTime LastLogoffTime { get; set; }

        /// <summary>
        /// 在线时间
        /// </summary>
        public int OnlineTime { get; set; }

        /// <summary>
        /// 英雄激活方式
        /// </summary>
        public ActiveType ActiveType { get; set; }
        
        /// <summary>
        /// 是不是超人
        /// </summary>
        public bool IsSuperMan { get; set; }

        /// <summary>
        /// VIP等级
        /// </summary>
        public int VipLevel { get; set; }

        /// <summary>
        /// Vip配置
        /// </summary>
        public VipLevelTemplate VipLevelTemplate { get; set; }

        /// <summary>
        /// 已经吃过的食物
        /// </summary>
        public List<EatedFood> EatedFoods { get; set; }

        /// <summary>
        /// 玩家成成记录
        /// </summary>
        public List<AchievementLog> AchievementRecords { get; set; }

        /// <summary>
        /// 菜单状状态（返利，属性等)
        /// </summary>
        public List<MenuStatusItem> Menus { get; set; }

        /// <summary>
        /// 好友
        /// </summary>
        public PlayerFriend Friend { get; set; }

        /// <summary>
        /// 贸易任务
        /// </summary>
        public TradeOrders TradeTasks { get; set; }

        /// <summary>
        /// 引导记录
        /// </summary>
        public List<GuidRecord> UserGuidRecords { get; set; }


        /// <summary>
        /// 金箱子，已经兑换的数量
        /// </summary>
        public int AddGameBoxCount { get; set; }

        /// <summary>
        /// 商店购买记录
        /// </summary>
        public List<ShopBuyRecord> BuyRecords { get; set; }

        /// <summary>
        /// 玩家金贸订单
        /// </summary>
        public List<PlayerOrderData> PlayerOrdersData1 { get; set; }

        /// <summary>
        /// 玩家蘑菇订单
        /// </summary>
        public List<PlayerOrderData> PlayerOrdersData2 { get; set; }
        /// <summary>
        /// 封神订单
        /// </summary>
        public List<PlayerOrderData> PlayerOrdersFS { get; set; }

        /// <summary>
        /// 平台类型
        /// </summary>
        public PlatformTypes PlatformType { get; set; }

        /// <summary>
        /// 玩家活动记录
        /// </summary>
        public List<ActiveRecord> ActiveRecords { get; set; }

        /// <summary>
        /// 充值记录
        /// </summary>
        public PlayerRecharge RechargeRecords { get; set; }

        /// <summary>
        /// 下次刷新成就时间，每天0点，周成就每周一0点
        /// </summary>
        public DateTime NextRefreshDayAchievementTime { get; set; }
        /// <summary>
        /// Weekly counterpart of the daily achievement refresh time above.
        /// </summary>
        public DateTime NextRefreshWeekAchievementTime { get; set; }
        
        /// <summary>
        /// 物品表现形式
        /// </summary>
        public PlayerTroop TradeTroop { get; set; }



    }
}

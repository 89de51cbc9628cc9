/*
 * Keeps the client's copy of player state in step with the server and runs the once-a-second idle
 * progress between syncs. ControllerPacketHandler decodes each incoming packet and passes its
 * fields to an On... method, which updates the shared EntityModel and raises the matching event.
 * Request methods write a packet by id and send it; replies come back through those same handlers.
 * RefreshPlayer spends elapsed time and strength on mining picks, level events, game boxes, money
 * and hero experience. Model reads go through the GameController given to the two-argument
 * constructor, so that constructor must be used before any handler or refresh runs.
 */
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Character;
using DogSE.Client.Core.Net;
using DogSE.Library.Log;
using DogSE.Library.Time;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Hero;
using DogSE.Client.Core;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Item;
using Adventure.Client.Entity.UserGuids;
using Adventure.Client.Entity.Common;

namespace Adventure.Client.Logic.Controller.Player
{
    public class PlayerController : BasePlayerController
    {
        #region Player Event

        /// <summary>
        /// Each event below is raised from the handler of the same name, after the model has been
        /// updated, so subscribers read state that is already current.
        /// </summary>
        public event EventHandler<EatFoodResultEventArgs> EatFoodResultEvent;
        public event EventHandler<SyncPlayerStrengthEventArgs> SyncPlayerStrengthEvent;
        public event EventHandler<SyncMaxHeroWorkerEventArgs> SyncMaxHeroWorkerEvent;
        public event EventHandler<BuyFoodResultEventArgs> BuyFoodResultEvent;
        public event EventHandler<IsHaveEatFoodTodayResultEventArgs> IsHaveEatFoodTodayResultEvent;
        public event EventHandler<EventArgs> GetEatedFoodsResultEvent;
        public event EventHandler<SyncUnlockMenusEventArgs> SyncUnlockMenusEvent;
        public event EventHandler<UnlockMenuEventArgs> UnlockMenuEvent;
        public event EventHandler<HeroLevelUpEventArgs> HeroLevelUpEvnet;

        /// <summary>
        /// 更新游戏宝箱上限开启
        /// </summary>
        public event EventHandler<UpdateGameBoxTopNumEventArgs> UpdateGameBoxTopNumEvent;
        /// <summary>
        /// 商店购买记录
        /// </summary>
        public event EventHandler<SyncBuyRecordsEventArgs> SyncBuyRecordsEvent;
        /// <summary>
        /// 使用元宝购买的Event
        /// </summary>
        public event EventHandler<IncreaseGoldCheatsEventEventArgs> IncreaseGoldCheatsEvent;
        /// <summary>
        /// 玩家重命名事件
        /// </summary>
        public event EventHandler<PlayerRenameEventEventArgs> PlayerRenameEvent;

        /// <summary>
        /// Raised by OnGetClickReward with the server's reward, and by Click with a local one-unit
        /// reward for clicks not yet reported.
        /// </summary>
        public event EventHandler<GetClickRewardEventArgs> GetClickReward;
        #endregion

        /// <summary>
        /// Set from the server's reply in OnGetGoldByIngotResult and read back by
        /// GetIncreaseGoldCheatsNum; stays 0 until such a reply is handled.
        /// </summary>
        private int m_IncreaseGoldCheatsNum = 0; // 使用元宝购买金币的次数
        #region Logic

        //用来判断是否内事件是否完成
        public bool IsFirstGameLevelEventOk = false;
        /// <summary>
        /// The three event flags are rewritten on each full refresh from CompleteEvent slots 0, 1
        /// and 2 of the current level; true means that slot is Active.
        /// </summary>
        public bool IsSecondGameLevelEventOk = false;
        public bool IsThreeGameLevelEventOk = false;
        /// <summary>
        /// Reset to false at the start of every UpdateGameBox call; true only if that call produced
        /// a box or found the boxes already at the cap.
        /// </summary>
        public bool IsGameLevelGameBoxOk = false;//判断宝箱
        /// <summary>
        /// Click counting: m_clickCount counts all clicks, m_lastNotifyCount and m_lastNotifyTime
        /// record the last report to the server, and m_nextNofityCount is the server's threshold
        /// for the next report.
        /// </summary>
        int m_clickCount;
        int m_lastNotifyCount;
        DateTime m_lastNotifyTime;
        int m_nextNofityCount;
        /// <summary>
        /// Set only by the two-argument constructor; Model and the mining lookup in RefreshPlayer2
        /// both read through it.
        /// </summary>
        readonly GameController controller;
        #endregion

        private Adventure.Client.Entity.EntityModel Model
        {
            get { return controller.Model; }
        }

        /// <summary>
        /// Server push of current strength; it overwrites the local value that RefreshPlayer2
        /// spends each second.
        /// </summary>
        internal override void OnSyncStrength(int strength)
        {
            Model.Res.Strength = strength;

            if (SyncPlayerStrengthEvent != null)
            {
                SyncPlayerStrengthEvent(this, new SyncPlayerStrengthEventArgs { Strength = strength });
            }
        }

        /// <summary>
        /// The server's strength after eating replaces the local value whatever the result code is.
        /// </summary>
        internal override void OnEatFoodResult(EatFoodResult result, int strength)
        {
            Model.Res.Strength = strength;

            if (EatFoodResultEvent != null)
            {
                EatFoodResultEvent(this, new EatFoodResultEventArgs { Result = result, Strength = strength });
            }
        }

        internal override void OnIsHaveEatFoodTodayResult(IsHaveEatFoodStatus result)
        {
            if (IsHaveEatFoodTodayResultEvent != null)
            {
                IsHaveEatFoodTodayResultEvent(this, new IsHaveEatFoodTodayResultEventArgs { Result = result });
            }
        }

        /// <summary>
        /// Pairs the two arrays by index: food i was last eaten at tick value eatedTimes[i].
        /// eatedTimes must be at least as long as foodIds; extra times are ignored. The model list
        /// is replaced, not merged.
        /// </summary>
        internal override void OnGetEatedFoodsResult(int[] foodIds, long[] eatedTimes)
        {
            var foods = new List<EatedFood>();
            for (int i = 0; i < foodIds.Length; i++)
            {
                foods.Add(new EatedFood { FoodId = foodIds[i], LastEatTime = new DateTime(eatedTimes[i]) });
            }

            Model.Player.EatedFoods = foods;

            if (GetEatedFoodsResultEvent != null)
            {
                GetEatedFoodsResultEvent(this, new EventArgs());
            }
        }

        internal override void OnBuyFoodResult(BuyFoodResult result)
        {
            if (BuyFoodResultEvent != null)
            {
                BuyFoodResultEvent(this, new BuyFoodResultEventArgs { Result = result });
            }
        }

        internal override void OnSyncUnlockMenus(MenuStatusItem[] items)
        {
            // The model gets a fresh list holding the synced items, so earlier local status
            // changes are dropped.
            Model.Player.Menus = new List<MenuStatusItem>();
            Model.Player.Menus.AddRange(items);

            if (SyncUnlockMenusEvent != null)
            {
                SyncUnlockMenusEvent(this, new SyncUnlockMenusEventArgs { MenuItems = items });
            }
        }

        internal override void OnUnLockMenu(int menuId)
        {
            // A menu the last sync listed as closed keeps its entry and becomes new.
            var menu = Model.Player.Menus.FirstOrDefault(o => o.MenuId == menuId);
            if (menu == null)
                Model.Player.Menus.Add(menu = new MenuStatusItem { MenuId = menuId });
            // An unlocked menu is marked New whatever its previous status was, so IsNewMenu turns
            // true until OpenMenu is called.
            menu.Status = MenuStatus.New;


            if (UnlockMenuEvent != null)
            {
                UnlockMenuEvent(this, new UnlockMenuEventArgs { MenuItem = menu });
            }

        }

        /// <summary>
        /// 判断是否该菜单是新的
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsNewMenu(MenuTypes type)
        {
            var item = Model.Player.Menus.FirstOrDefault(o => o.MenuId == (int)type);
            // A menu missing from the list counts as not new.
            return item != null && item.Status == MenuStatus.New;
        }

        /// <summary>
        /// 判断是否开启
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsOpenMenu(MenuTypes type)
        {
            var item = Model.Player.Menus.FirstOrDefault(o => o.MenuId == (int)type);
            // Both New and Open count as open; only a missing entry or Close returns false.
            if (item == null || item.Status == MenuStatus.Close)
                return false;
            return true;
        }

        public void OpenMenu(MenuTypes type)
        {
            var item = Model.Player.Menus.FirstOrDefault(o => o.MenuId == (int)type);
            // Only a New menu changes: the server is told and the local status becomes Open. Open,
            // Close or missing menus are left alone and nothing is sent.
            if (item != null && item.Status == MenuStatus.New)
            {
                UpdatePlayerMenuStatus(type);
                item.Status = MenuStatus.Open;
            }
        }


        #region Logic

        internal override void OnSyncHeroWorkTop(int num)
        {
            Model.HeroTeam.MaxWorker = num;

            if (SyncMaxHeroWorkerEvent != null)
            {
                SyncMaxHeroWorkerEvent(this, new SyncMaxHeroWorkerEventArgs { MaxHeroWorker = num });
            }
        }

        /// <summary>
        /// The existing list is cleared and refilled, so the list instance is kept but its contents
        /// become exactly the synced records.
        /// </summary>
        internal override void OnSyncUserGuidRecords(GuidRecord[] records)
        {
            if (Model.Player.UserGuidRecords == null)
            {
                Model.Player.UserGuidRecords = new List<GuidRecord>();
            }

            Model.Player.UserGuidRecords.Clear();

            for (int i = 0; i < records.Length; i++)
            {
                Model.Player.UserGuidRecords.Add(records[i]);
            }
        }

        internal override void OnSyncGameBoxTopNum(int addNum)
        {
            Model.Player.AddGameBoxCount = addNum;

            if (UpdateGameBoxTopNumEvent != null)
            {
                UpdateGameBoxTopNumEvent(this, new UpdateGameBoxTopNumEventArgs { GameBoxTopNum = addNum });
            }
        }

        internal override void OnSyncShopBuyRecords(ShopBuyRecord[] records)
        {
            // Records are copied in only when the model has no list yet; when a list already
            // exists it is left as it is, and the event always carries the model's list rather
            // than the incoming array.
            if (Model.Player.BuyRecords == null)
            {
                Model.Player.BuyRecords = new List<ShopBuyRecord>();
                for (int i = 0; i < records.Length; i++)
                    Model.Player.BuyRecords.Add(records[i]);
            }

            if (SyncBuyRecordsEvent != null)
            {
                SyncBuyRecordsEvent(this, new SyncBuyRecordsEventArgs { BuyRecords = Model.Player.BuyRecords });
            }
        }

        internal override void OnGetGoldByIngotResult(IncreaseGoldCheatsResult result, int IncreaseGoldCheatsNum, int critTimes, int goldNum)
        {
            if (IncreaseGoldCheatsEvent != null)
            {
                // The count is stored inside the subscriber check, so it only changes when
                // IncreaseGoldCheatsEvent has a handler.
                m_IncreaseGoldCheatsNum = IncreaseGoldCheatsNum;
                IncreaseGoldCheatsEvent(this, new IncreaseGoldCheatsEventEventArgs { Result = result, CritTimes = critTimes, IncreaseGoldNum = goldNum });
            }
        }

        internal override void OnPlayerRenameResult(RenameResultType result, string newName)
        {
            // The name is applied locally only for Success with a non-empty name, to the hero
            // flagged IsPlayer, to Player.Name and to Model.PlayerName; the event fires for every
            // result so the UI can show failures.
            if (result == RenameResultType.Success)
            {
                if (!string.IsNullOrEmpty(newName))
                {
                    //只要改最顶层玩家的就好, 他默认叫第一个角色
                    Model.HeroTeam.Heros.FirstOrDefault(o => o.IsPlayer).Name = newName;
                    Model.Player.Name = newName;
                    Model.PlayerName = newName;
                }
            }

            if (PlayerRenameEvent != null)
            {
                PlayerRenameEvent(this, new PlayerRenameEventEventArgs { Result = result, NewName = newName });
            }
        }

        /// <summary>
        /// 获取用元宝购买金币的次数
        /// </summary>
        /// <returns></returns>
        public int GetIncreaseGoldCheatsNum()
        {
            return m_IncreaseGoldCheatsNum;
        }

        #endregion

        /// <summary>
        /// Ceiling applied to each hero's Expf in CalculateGetExp; it equals Int32.MaxValue minus
        /// 100.
        /// </summary>
        private int MaxExp = 2147483547; // Int32.MaxValue - 100; 最大经验值

        #region GameBox Logic

        /// <summary>
        /// 玩家可以获取最大的游戏宝箱数目
        /// </summary>
        /// <returns></returns>
        public int GetPlayerGameBoxMaxCount()
        {
            int vipAddNum = 0;//Vip增加的游戏宝箱上限

            if (Model.Player.VipLevelTemplate != null)
                vipAddNum = Model.Player.VipLevelTemplate.AddGameBoxCount;

            return Model.Player.AddGameBoxCount + Adventure.Client.Entity.Template.Global.GlobalTemplate.Adventure.MaxBox + vipAddNum;
        }

        #endregion

        #region Notification

        /// <summary>
        /// Registers the packet handlers against this instance, so server packets can reach it as
        /// soon as it is built.
        /// </summary>
        public PlayerController(DogSE.Client.Core.NetController net)
        {
            this.nc = net;

            new ControllerPacketHandler(net, this);
        }

        /// <summary>
        /// Chains to the network constructor first, then sets the GameController that Model depends
        /// on.
        /// </summary>
        public PlayerController(GameController gc, DogSE.Client.Core.NetController nc)
            : this(nc)
        {
            this.controller = gc;
        }

        private NetState NetState
        {
            get { return nc.NetState; }
        }

        /// <summary>
        /// Every request follows the same pattern: take a pooled writer for the packet id, write
        /// the fields in the order the server expects, send, then return the writer to the pool.
        /// </summary>
        public void EatFood(int foodId)
        {
            var pw = PacketWriter.AcquireContent(1401);
            pw.Write(foodId);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public void IsHaveEatFoodToday(int foodId)
        {
            var pw = PacketWriter.AcquireContent(1408);
            pw.Write(foodId);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public void BuyFood(int templateId, int num)
        {
            var pw = PacketWriter.AcquireContent(1406);
            pw.Write(templateId);
            pw.Write(num);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public void GetEatedFoods()
        {
            var pw = PacketWriter.AcquireContent(1410);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }



        public void UpdateUserGuidRecord(UserGuidTypes type)
        {
            var pw = PacketWriter.AcquireContent(1414);
            // The guide type goes on the wire as a single byte, the same width GuidRecordReadProxy
            // reads it back with.
            pw.Write((byte)type);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public void UpdatePlayerMenuStatus(MenuTypes type)
        {
            var pw = PacketWriter.AcquireContent(1424);
            pw.Write((byte)type);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public void GetGoldByIngot()
        {
            var pw = PacketWriter.AcquireContent(1430);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public void PlayerRename(string newName)
        {
            var pw = PacketWriter.AcquireContent(1432);
            pw.WriteUTF8Null(newName);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// Sends the running click total, not the clicks since the last report.
        /// </summary>
        public void NotifyClickCount(int clickCount)
        {
            var pw = PacketWriter.AcquireContent(1434);
            pw.Write(clickCount);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        #endregion

        #region Refresh

        /// <summary>
        /// 每秒更新角色游戏数据
        /// </summary>
        public void RefreshPlayer()
        {
            // Runs the refresh and logs any exception, so a failure in one tick is reported and
            // does not escape to the caller.
            try
            {
                RefreshPlayer2(false);
            }
            catch (Exception e)
            {
                Logs.Error("refresh player fail.", e);
            }
        }

        /// <summary>
        /// Rate-limited to once per second unless isMustRefresh is true, but mining pick recovery
        /// runs on every call before that check. When the current level is missing, or its MinHP is
        /// above the team's MaxHP, the time is recorded as spent with no reward and ActiveType
        /// becomes NoHP.
        /// </summary>
        internal void RefreshPlayer2(bool isMustRefresh)
        {
            Adventure.Client.Entity.Character.Player player = Model.Player;
            Adventure.Client.Entity.Character.Res account = Model.Res;
            Adventure.Client.Entity.Adventure.PlayerGameLevel playerGameLevel = Model.PlayerGameLevel;
            // A LastRefreshTime of 0 means mining has no start time yet, so no picks are
            // recovered.
            if (Model.MiningMap.LastRefreshTime > 0)
            {
                // Elapsed ticks since the last pick refresh, divided by Templates.TenMillion; the
                // whole number of picks earned is that value divided by MiningPickRecoverSpeed.
                int ss = (int)((DogSE.Library.Time.OneServer.NowTime.Ticks - Model.MiningMap.LastRefreshTime) / Templates.TenMillion);

                int x = (int)(ss / Adventure.Client.Entity.Template.Global.GlobalTemplate.MiningMap.MiningPickRecoverSpeed);

                // LastRefreshTime only moves once at least one pick is earned, so shorter gaps add
                // up over calls. When it does move, the leftover below a full pick is dropped: 250
                // units at speed 60 gives 4 picks and 10 units are not carried over.
                if (x > 0)
                {
                    int xnum = controller.MiningMap.GetMaxPickNum();
                    // Picks grow up to the cap from GetMaxPickNum. Example: 8 picks, cap 10, 4
                    // earned gives 10. A count already above the cap is left unchanged, and a
                    // negative count is raised to 0.
                    if (Model.MiningMap.MiningPickNum + x <= xnum)
                    {
                        Model.MiningMap.MiningPickNum += x;
                    }
                    else if (Model.MiningMap.MiningPickNum < xnum)
                    {
                        Model.MiningMap.MiningPickNum = xnum;
                    }
                    if (Model.MiningMap.MiningPickNum < 0)
                        Model.MiningMap.MiningPickNum = 0;
                    Model.MiningMap.LastRefreshTime = DogSE.Library.Time.OneServer.NowTime.Ticks;
                }
            }

            DateTime now = OneServer.NowTime;
            double sec = (now - playerGameLevel.LastRefreshTime).TotalSeconds;
            // Less than one second since the last refresh: nothing happens, and LastRefreshTime is
            // kept so the time keeps adding up.
            if (sec < 1 && !isMustRefresh) return;

            var level = playerGameLevel.GameLevels.FirstOrDefault(o => o.GameLevelId == playerGameLevel.CurrentGameLevelId);
            if (level == null)
            {
                playerGameLevel.LastRefreshTime = now;
                player.ActiveType = ActiveType.NoHP;
                return;
            }

            #region level AdventureEvent判断
            // CompleteEvent must have at least three slots, since indexes 0 to 2 are read
            // directly.
            if (level.CompleteEvent[0] == AdventureEventStatus.Active)
                IsFirstGameLevelEventOk = true;
            else
                IsFirstGameLevelEventOk = false;

            if (level.CompleteEvent[1] == AdventureEventStatus.Active)
                IsSecondGameLevelEventOk = true;
            else
                IsSecondGameLevelEventOk = false;

            if (level.CompleteEvent[2] == AdventureEventStatus.Active)
                IsThreeGameLevelEventOk = true;
            else
                IsThreeGameLevelEventOk = false;
            #endregion

            GameLevelTemplate template = Templates.GetGameLevelTemplate(playerGameLevel.CurrentGameLevelId);

            // When the team's MaxHP is below the level's MinHP, the elapsed time is used up with
            // no money or experience. Events and boxes are still updated with 0 seconds so their
            // progress and flags stay consistent.
            if (template.MinHP > Model.HeroTeam.MaxHP)
            {
                player.ActiveType = ActiveType.NoHP;
                playerGameLevel.LastRefreshTime = now;

                UpdateGameLevel(level, template, 0);
                UpdateGameBox(level, template, 0);
                return;
            }

            // A negative gap, such as a clock that moved backwards, counts as 0 seconds. The
            // fractional part is kept in secFix for the next call: 1.7 s runs 1 s and keeps 0.7;
            // then 1.4 + 0.7 = 2.1 runs 2 s and keeps 0.1.
            if (sec < 0) sec = 0;
            sec += secFix;
            int runSec = (int)sec;
            secFix = sec - runSec;

            int fullRunSec = 0;
            int halfRunSec = 0;
            // Each second costs one strength at full rate. If strength is not strictly greater
            // than runSec, all remaining strength covers full seconds, the rest run at half rate
            // and ActiveType becomes Half; strength equal to runSec also lands here, giving Half
            // with no half-rate seconds.
            if (account.Strength > runSec)
            {
                fullRunSec = runSec;

                account.Strength -= fullRunSec;
                player.ActiveType = ActiveType.Full;
            }
            else
            {
                fullRunSec = account.Strength;
                halfRunSec = runSec - account.Strength;

                account.Strength = 0;
                player.ActiveType = ActiveType.Half;
            }

            UpdateGameLevel(level, template, runSec);
            UpdateGameBox(level, template, runSec);

            // Half-rate seconds earn half, rounded down by integer division. Example: MoneyPer 10,
            // runSec 5, strength 3 gives 3 full and 2 half seconds, so 30 + 10 * 2 / 2 = 40 money.
            int money = 0;
            if (fullRunSec > 0)
                money += template.MoneyPer * fullRunSec;
            if (halfRunSec > 0)
                money += template.MoneyPer * halfRunSec / 2;
            account.Money += money;

            Int64 exp = 0;
            if (fullRunSec > 0)
                exp += template.ExpPer * fullRunSec;
            if (halfRunSec > 0)
                exp += template.ExpPer * halfRunSec / 2;

            // Experience is cast to int before it is shared among the heroes.
            CalculateGetExp((int)exp);

            playerGameLevel.LastRefreshTime = now;
        }

        /// <summary>
        /// 更新游戏宝箱
        /// </summary>
        /// <param name="level"></param>
        /// <param name="template"></param>
        /// <param name="runSec"></param>
        void UpdateGameBox(Adventure.Client.Entity.Adventure.GameLevel level, GameLevelTemplate template, int runSec = 0)
        {
            // Box progress only advances while BoxCount is below GetPlayerGameBoxMaxCount.
            IsGameLevelGameBoxOk = false;

            //没宝箱, 就开始刷游戏宝箱呗
            if (level.BoxCount < GetPlayerGameBoxMaxCount())
            {
                level.GameBoxProgress += runSec;
                // The comparison is strict, so progress exactly equal to ActiveGameBoxSec yields
                // no box. Example: ActiveGameBoxSec 100, progress 90, runSec 250 gives 340, then
                // 240 and 140 with a box each, and stops at 40.
                while (level.GameBoxProgress > template.ActiveGameBoxSec)
                {
                    level.GameBoxProgress -= template.ActiveGameBoxSec;
                    level.BoxCount++;

                    if (level.BoxCount > 0)
                    {
                        IsGameLevelGameBoxOk = true;
                    }
                    else
                    {
                        IsGameLevelGameBoxOk = false;
                    }



                    // When the cap is reached, progress is pinned at one full interval and the
                    // rest of the time is dropped.
                    if (level.BoxCount >= GetPlayerGameBoxMaxCount())
                    {
                        level.GameBoxProgress = template.ActiveGameBoxSec;
                        break;
                    }
                }
            }
            else
            {
                //箱子满了, 但也要置最大值
                level.GameBoxProgress = template.ActiveGameBoxSec;
                IsGameLevelGameBoxOk = true;
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="level"></param>
        /// <param name="template"></param>
        /// <param name="runSec"></param>
        static void UpdateGameLevel(Adventure.Client.Entity.Adventure.GameLevel level, GameLevelTemplate template, int runSec = 0)
        {
            int count = 0;
            for (int i = 0; i < level.CompleteEvent.Length; i++)
            {
                if (level.CompleteEvent[i] == AdventureEventStatus.UnActive)
                {
                    count++;
                }
            }
            // With every event already Active, progress is pinned at the last event's threshold
            // and runSec is not added.
            if (count == 0)
            {
                //没goto事件
                level.EventProgress = template.Events[template.Events.Length - 1].ActiveEventSec;
            }
            else
            {
                //生成goto事件
                level.EventProgress += runSec;
                bool bchang = false;
                for (int i = 0; i < level.CompleteEvent.Length; i++)
                {
                    if (level.CompleteEvent[i] == AdventureEventStatus.UnActive)
                    {
                        if (level.EventProgress > template.Events[i].ActiveEventSec)
                        {
                            level.EventProgress -= template.Events[i].ActiveEventSec;
                            level.CompleteEvent[i] = AdventureEventStatus.Active;
                            bchang = true;
                        }
                    }
                }
                if (bchang && count == 0)
                {
                    level.EventProgress = template.Events[template.Events.Length - 1].ActiveEventSec;
                }
            }
        }

        /// <summary>
        /// Splits the experience evenly among heroes with IsOutFight set; nothing is given when exp
        /// is below 1 or no hero is out fighting. Example: 100 exp and 3 heroes gives each 33.33 in
        /// Expf.
        /// </summary>
        void CalculateGetExp(int exp)
        {
            if (exp < 1) return;

            var activeHeros = Model.HeroTeam.Heros.Where(o => o.IsOutFight).ToArray();

            if (activeHeros.Length <= 0)
                return;

            float eachExp = (float)exp / (float)activeHeros.Length;

            foreach (var hero in activeHeros)
            {
                hero.Expf += eachExp;
                if (hero.Expf > MaxExp)
                    hero.Expf = MaxExp;

                // A hero whose Level is beyond the level table has Exp set to MaxExp and is
                // skipped.
                if (hero.Level > Templates.HeroLevels.Count)
                {
                    hero.Exp = hero.MaxExp;
                    continue;
                }

                // The required experience is read by Level - 1 and AwakeCount - 1, so both must be
                // at least 1.
                int needExp = Templates.HeroLevels[hero.Level - 1].Exps[hero.AwakeCount - 1];

                var result = false;
                var oldLife = hero.HP;
                // The loop allows several level-ups from one grant. Each new level refreshes
                // LevelHP through ReSetHeroLevelProerty and reads the next level's requirement,
                // and it stops at the last table level.
                while (hero.Exp >= needExp)
                {
                    if (hero.Level < Templates.HeroLevels.Count)
                    {
                        hero.Level++;
                        needExp = Templates.HeroLevels[hero.Level - 1].Exps[hero.AwakeCount - 1];
                        result = true;

                        DogSE.Library.Log.Logs.Info("hero {0} levelUp {1}",
                            new object[] { hero.Name, hero.Level });

                        ReSetHeroLevelProerty(hero);
                    }
                    else
                    {
                        break;
                    }
                }

                // The event fires once per hero, with the HP gained across all levels from this
                // grant, not once per level.
                if (result)
                {
                    // Level Up!
                    FireHeroLevelUpEvnet(hero, hero.HP - oldLife);
                }
            }
        }

        /// <summary>
        /// 修改了英雄的经验值
        /// </summary>
        /// <param name="hero"></param>
        internal void FireHeroLevelUpEvnet(Client.Entity.Hero.Hero hero, int addHP)
        {
            if (HeroLevelUpEvnet != null)
            {
                HeroLevelUpEvnet(this, new HeroLevelUpEventArgs { Hero = hero, AddHP = addHP });
            }
        }

        /// <summary>
        /// 计算英雄血量
        /// </summary>
        /// <returns></returns>
        public int GetHeroHP(Client.Entity.Hero.Hero hero, int weaponLevel)
        {
            Adventure.Client.Logic.Entity.Template.Fight.Hero heroTemplates = Templates.GetHeroTemplate(hero.HeroTemplateId);

            float wparaHP = 1.0f;

            // A weaponLevel of 0 or less keeps the multiplier at 1. The IsPlayer hero reads its
            // parameter from the artifact upgrade table, and other heroes read it from the weapon
            // cost table.
            if (weaponLevel > 0)
            {
                if (hero.IsPlayer)
                {
                    Adventure.Client.Entity.Template.Fight.UpgradeArtifactCost cost = Templates.GetUpgradeArtifactCost(weaponLevel);
                    wparaHP = cost.WeaponParam / 100.0f;
                }
                else
                {
                    Adventure.CLient.Entity.Template.Fight.UpgradeWeaponCost cost = Templates.GetWeaponCost(weaponLevel);
                    wparaHP = cost.WeaponParam / 100.0f;
                }
            }

            float awakePara = 1f;
            var awakeCost = Templates.GetAwakeCost(hero.AwakeCount);
            // A missing awake cost entry leaves the awake multiplier at 1.
            if (awakeCost != null) awakePara = awakeCost.Param;

            int hp = (int)(((heroTemplates.BaseHP + hero.Level * heroTemplates.Coefficient) * awakePara + hero.ItemHP) * wparaHP);
            return hp;
        }

        /// <summary>
        /// 升级对英雄属性的影响
        /// </summary>
        /// <param name="hero"></param>
        void ReSetHeroLevelProerty(Client.Entity.Hero.Hero hero)
        {
            hero.LevelHP = GetHeroHP(hero, hero.WeaponLevel);
        }
        #endregion

        #region Hero

        /// <summary>
        /// Server sync sets a new baseline: the synced count counts as already reported at the
        /// current time. The sync type is not used.
        /// </summary>
        internal override void OnSyncClickData(int clickCount, int nextCount, SyncType type)
        {
            m_clickCount = clickCount;
            m_lastNotifyCount = clickCount;
            m_lastNotifyTime = OneServer.NowTime;
            m_nextNofityCount = nextCount;
        }

        internal override void OnGetClickReward(int nextCount, int resId, int num)
        {
            m_nextNofityCount = nextCount;

            // A resource id of 0 means no reward was given: only the next threshold is updated and
            // no event fires.
            if (resId == 0)
                return;

            if (GetClickReward != null)
            {
                GetClickRewardEventArgs result = new GetClickRewardEventArgs();
                result.ResId = resId;
                result.Num = num;
                result.Template = Templates.Resouces.FirstOrDefault(o => o.Id == resId);
                GetClickReward(this, result);
            }
        }

        /// <summary>
        /// Each click adds one money locally at once. When the running count reaches the server's
        /// threshold, the total is reported and the server answers through OnGetClickReward. Below
        /// the threshold, a local reward of resource 1, amount 1 is raised instead.
        /// </summary>
        public void Click()
        {
            m_clickCount++;
            controller.Model.Res.Money++;

            if (m_clickCount >= m_nextNofityCount)
            {
                NotifyClickCount(m_clickCount);
                m_lastNotifyCount = m_clickCount;
                m_lastNotifyTime = OneServer.NowTime;
            }
            else
            {
                if (GetClickReward != null)
                {
                    GetClickRewardEventArgs result = new GetClickRewardEventArgs();
                    result.ResId = 1;
                    result.Num = 1;
                    result.Template = Templates.Resouces.FirstOrDefault(o => o.Id == 1);
                    GetClickReward(this, result);
                }
            }
        }

        public void UpdateClick()
        {
            // Flushes clicks that have not been reported once more than 60 seconds have passed
            // since the last report, so counts below the threshold still reach the server.
            if (m_clickCount > m_lastNotifyCount && OneServer.NowTime.AddSeconds(-60) > m_lastNotifyTime)
            {
                NotifyClickCount(m_clickCount);
                m_lastNotifyCount = m_clickCount;
                m_lastNotifyTime = OneServer.NowTime;
            }
        }
        #endregion

        #region Other

        readonly NetController nc;
        /// <summary>
        /// Fractional seconds carried between RefreshPlayer2 calls, always in the range 0 to 1.
        /// </summary>
        double secFix;

        #endregion

        #region UserGuid

        /// <summary>
        /// 指引是否触发
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool CheckUserGuid(UserGuidTypes type)
        {
            // A missing record is created with TriggerCount 0 and added to the model, so this
            // check also adds an entry. A type outside the GuidTriggersCount table returns false;
            // otherwise the guide triggers while its count is below the configured limit.
            bool result = false;
            var item = Model.Player.UserGuidRecords.FirstOrDefault(o => o.GuidType == type);
            if (item == null)
            {
                item = new GuidRecord { GuidType = type, TriggerCount = 0 };
                Model.Player.UserGuidRecords.Add(item);
            }

            var index = (int)item.GuidType;
            if (index < 0 || index >= Adventure.Client.Entity.Template.Global.GlobalTemplate.UserGuid.GuidTriggersCount.Length)
            {
                return false;
            }

            if (item.TriggerCount < Adventure.Client.Entity.Template.Global.GlobalTemplate.UserGuid.GuidTriggersCount[index])
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 更新角色指引状态
        /// </summary>
        /// <param name="type"></param>
        public void UpdateUserGuidStatus(UserGuidTypes type)
        {
            var item = Model.Player.UserGuidRecords.FirstOrDefault(o => o.GuidType == type);
            if (item == null)
            {
                item = new GuidRecord { GuidType = type, TriggerCount = 0 };
                Model.Player.UserGuidRecords.Add(item);
            }

            var index = (int)type;
            // The count is raised and sent to the server only while it is below its limit, so
            // repeated calls after the limit change nothing and send nothing.
            if (item.TriggerCount < Adventure.Client.Entity.Template.Global.GlobalTemplate.UserGuid.GuidTriggersCount[index])
            {
                item.TriggerCount++;
                UpdateUserGuidRecord(type);
            }
        }

        /// <summary>
        /// 是否完成了所有指引
        /// </summary>
        /// <returns></returns>
        public bool IsAllUserGuidFinish()
        {
            // result is true only when the record count equals the table length minus 5 and every
            // record has reached its trigger limit; the method returns the negation of that.
            var result = Model.Player.UserGuidRecords.Count == Adventure.Client.Entity.Template.Global.GlobalTemplate.UserGuid.GuidTriggersCount.Length - 5;
            if (result)
            {
                result = Model.Player.UserGuidRecords.FirstOrDefault(o => o.TriggerCount < Adventure.Client.Entity.Template.Global.GlobalTemplate.UserGuid.GuidTriggersCount[(int)o.GuidType]) == null;
            }

            return !result;
        }

        #endregion

        #region Artifact

        /// <summary>
        /// 检测是否有新Artifact
        /// </summary>
        /// <returns></returns>
        public bool CheckNewArtifact()
        {
            // True as soon as any artifact status is New; a null status list returns false.
            bool result = false;
            var statusInfos = Model.Artifact.Status;
            if (statusInfos != null)
            {
                foreach (var item in statusInfos)
                {
                    if (item.Status == ArtifactStatusType.New)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }
        #endregion

        #region ControllerPacketHandler

        /// <summary>
        /// Registers 15 packet ids with the network's handler table. Each handler reads its fields
        /// in the exact order the server writes them and forwards them to the controller, so any
        /// change to a layout must be made on both sides.
        /// </summary>
        class ControllerPacketHandler
        {
            BasePlayerController module;

            public ControllerPacketHandler(NetController net, BasePlayerController logic)
            {
                this.PacketHandlerManager = net.PacketHandlers;
                this.module = logic;

                this.PacketHandlerManager.Register(1405, OnSyncHeroWorkTop);
                this.PacketHandlerManager.Register(1403, OnUnLockMenu);
                this.PacketHandlerManager.Register(1412, OnSyncUnlockMenus);
                this.PacketHandlerManager.Register(1402, OnEatFoodResult);
                this.PacketHandlerManager.Register(1409, OnIsHaveEatFoodTodayResult);
                this.PacketHandlerManager.Register(1404, OnSyncStrength);
                this.PacketHandlerManager.Register(1407, OnBuyFoodResult);
                this.PacketHandlerManager.Register(1411, OnGetEatedFoodsResult);
                this.PacketHandlerManager.Register(1413, OnSyncUserGuidRecords);
                this.PacketHandlerManager.Register(1415, OnSyncGameBoxTopNum);
                this.PacketHandlerManager.Register(1416, OnSyncShopBuyRecords);
                this.PacketHandlerManager.Register(1431, OnGetGoldByIngotResult);
                this.PacketHandlerManager.Register(1433, OnPlayerRenameResult);
                this.PacketHandlerManager.Register(1435, OnSyncClickData);
                this.PacketHandlerManager.Register(1436, OnGetClickReward);
            }

            public DogSE.Client.Core.Task.PacketHandlersBase PacketHandlerManager
            { get; set; }

            void OnSyncHeroWorkTop(NetState netstate, PacketReader reader)
            {
                int num = reader.ReadInt32();

                module.OnSyncHeroWorkTop(num);
            }

            void OnUnLockMenu(NetState netstate, PacketReader reader)
            {
                int menuId = reader.ReadInt32();

                module.OnUnLockMenu(menuId);
            }

            void OnSyncUnlockMenus(NetState netstate, PacketReader reader)
            {
                int count = reader.ReadInt32();
                MenuStatusItem[] ls = new MenuStatusItem[count];
                for (int i = 0; i < count; i++)
                {
                    ls[i] = MenuStatusItemReadProxy.Read(reader);
                }

                module.OnSyncUnlockMenus(ls);
            }

            void OnEatFoodResult(NetState netstate, PacketReader reader)
            {
                var result = (EatFoodResult)reader.ReadByte();
                int strength = reader.ReadInt32();

                module.OnEatFoodResult(result, strength);

            }

            void OnIsHaveEatFoodTodayResult(NetState netstate, PacketReader reader)
            {
                var result = (IsHaveEatFoodStatus)reader.ReadByte();

                module.OnIsHaveEatFoodTodayResult(result);
            }

            void OnSyncStrength(NetState netstate, PacketReader reader)
            {
                int strength = reader.ReadInt32();

                module.OnSyncStrength(strength);
            }

            void OnBuyFoodResult(NetState netstate, PacketReader reader)
            {
                var result = (BuyFoodResult)reader.ReadByte();
                module.OnBuyFoodResult(result);
            }

            void OnGetEatedFoodsResult(NetState netstate, PacketReader reader)
            {
                // Two separate length-prefixed arrays follow: food ids as int32, then eaten times
                // as 64-bit tick values.
                int foodCount = reader.ReadInt32();
                var foodIds = new int[foodCount];
                for (int i = 0; i < foodCount; i++)
                {
                    foodIds[i] = reader.ReadInt32();
                }

                int teimsCount = reader.ReadInt32();
                var eatedTimes = new long[teimsCount];
                for (int i = 0; i < teimsCount; i++)
                {
                    eatedTimes[i] = reader.ReadLong64();
                }

                module.OnGetEatedFoodsResult(foodIds, eatedTimes);
            }

            /// <summary>
            /// 得到角色指引的记录
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            void OnSyncUserGuidRecords(NetState netstate, PacketReader reader)
            {
                var count = reader.ReadInt32();
                GuidRecord[] records = new GuidRecord[count];
                for (int i = 0; i < count; i++)
                {
                    records[i] = GuidRecordReadProxy.Read(reader);
                }
                module.OnSyncUserGuidRecords(records);
            }

            /// <summary>
            /// 可以购买游戏宝箱上限
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            void OnSyncGameBoxTopNum(NetState netstate, PacketReader reader)
            {
                int addNum = reader.ReadInt32();
                module.OnSyncGameBoxTopNum(addNum);
            }


            /// <summary>
            /// 商店购买记录
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            void OnSyncShopBuyRecords(NetState netstate, PacketReader reader)
            {
                int count = reader.ReadInt32();
                ShopBuyRecord[] records = new ShopBuyRecord[count];

                for (int i = 0; i < count; i++)
                {
                    records[i] = ShopBuyRecordReadProxy.Read(reader);
                }

                module.OnSyncShopBuyRecords(records);
            }


            /// <summary>
            /// 使用元宝购买金币回执
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            void OnGetGoldByIngotResult(NetState netstate, PacketReader reader)
            {
                var result = (IncreaseGoldCheatsResult)reader.ReadByte();

                int IncreaseGoldCheatsNum = reader.ReadInt32();
                int critTimes = reader.ReadInt32();
                int goldNum = reader.ReadInt32();

                module.OnGetGoldByIngotResult(result, IncreaseGoldCheatsNum, critTimes, goldNum);
            }

            /// <summary>
            /// 重命名玩家回执
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            void OnPlayerRenameResult(NetState netstate, PacketReader reader)
            {
                var result = (RenameResultType)reader.ReadByte();
                // The new name is read even on failure and passed on as received.
                var newName = reader.ReadUTF8String();

                module.OnPlayerRenameResult(result, newName);
            }

            private void OnSyncClickData(NetState netstate, PacketReader reader)
            {
                int count = reader.ReadInt32();
                int nextCount = reader.ReadInt32();
                var type = (SyncType)reader.ReadByte();

                module.OnSyncClickData(count, nextCount, type);
            }

            private void OnGetClickReward(NetState netstate, PacketReader reader)
            {
                int nextCount = reader.ReadInt32();
                int resourceId = reader.ReadInt32();
                int num = reader.ReadInt32();

                module.OnGetClickReward(nextCount, resourceId, num);
            }
            #region Read_Proxy

            /// <summary>
            /// Menu entry layout: int32 menu id followed by a one-byte status.
            /// </summary>
            class MenuStatusItemReadProxy
            {
                public static MenuStatusItem Read(PacketReader reader)
                {
                    MenuStatusItem obj = new MenuStatusItem();

                    obj.MenuId = reader.ReadInt32();
                    obj.Status = (MenuStatus)reader.ReadByte();

                    return obj;
                }
            }

            /// <summary>
            /// Guide record layout: one-byte guide type followed by an int32 trigger count.
            /// </summary>
            class GuidRecordReadProxy
            {
                public static GuidRecord Read(PacketReader reader)
                {
                    GuidRecord obj = new GuidRecord();

                    obj.GuidType = (UserGuidTypes)reader.ReadByte();
                    obj.TriggerCount = reader.ReadInt32();

                    return obj;
                }
            }

            /// <summary>
            /// Shop record layout: int32 shop id, a 64-bit tick value turned into the buy date,
            /// then an int32 count.
            /// </summary>
            class ShopBuyRecordReadProxy
            {
                public static ShopBuyRecord Read(PacketReader reader)
                {
                    var record = new ShopBuyRecord();
                    record.ShopId = reader.ReadInt32();
                    record.BuyDate = new DateTime(reader.ReadLong64());
                    record.BuyCount = reader.ReadInt32();

                    return record;
                }
            }
            #endregion
        }
        #endregion

    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.BarrageChat;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Entity.GameStores;
using Adventure.Client.Entity.Recharge;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.TradeTroop;
using Adventure.Client.Logic.Controller.Recharge;
using GameServer;
using Xunit;

namespace Adventure.Tests.Server.Part2b
{
    /// <summary>The rules and failure results of the promotions, store, recharge, chat, caravans and rift.</summary>
    [Collection("GameServer")]
    public class Part2bRuleTests
    {
        readonly ServerFixture f;

        public Part2bRuleTests(ServerFixture fixture)
        {
            f = fixture;
        }

        /// <summary>Sends each request and waits for one more result each time.</summary>
        static List<T> Ask<T>(List<T> results, params Action[] requests)
        {
            foreach (var request in requests)
            {
                int n = results.Count;
                request();
                ServerFixture.Pump(() => results.Count > n);
            }
            return results;
        }

        [Theory]
        [InlineData(99, 1, 100, ShopResult.NoFindItem)]
        [InlineData(4, 1, 100, ShopResult.NoFindItem)]
        [InlineData(1, 0, 100, ShopResult.Fail)]
        [InlineData(7, 1, 100, ShopResult.LessVip)]
        [InlineData(8, 2, 100, ShopResult.OverTop)]
        [InlineData(2, 1, 5, ShopResult.LessIngot)]
        public void StoreRefusesWhatItsRulesForbid(int shopId, int num, int ingot, ShopResult expected)
        {
            string name;
            var gc = f.NewPlayer(out name);
            f.Change(name, a => a.SetRes(ResourceType.Ingot, ingot));
            var results = new List<ShopResult>();
            gc.GameStore.BuyGoodsResultEvent += (s, e) => results.Add(e.Result);

            Ask(results, () => gc.GameStore.BuyGoodsRequest(shopId, num));

            Assert.Equal(expected, results.Single());
            f.Change(name, a => Assert.Equal(ingot, a.Ingot));
        }

        [Fact]
        public void SignInAndActivesAreOncePerDay()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var signs = new List<SignInResult>();
            var actives = new List<GetActiveRewardResults>();
            var joins = new List<bool>();
            gc.GameActive.SignInReturn += (s, e) => signs.Add(e.Result);
            gc.GameActive.GetActiveRewardResultEvent += (s, e) => actives.Add(e.Result);
            gc.GameActive.JoinActiveResultEvent += (s, e) => joins.Add(e.Result);
            var card = gc.Model.Player.ActiveRecords.Single(o => o.TemplateId == 1);

            Ask(signs, () => gc.GameActive.SignIn(), () => gc.GameActive.SignIn());
            Ask(actives, () => gc.GameActive.GetActiveReward(2), () => gc.GameActive.GetActiveReward(2),
                () => gc.GameActive.GetActiveReward(1), () => gc.GameActive.GetActiveReward(99));
            Ask(joins, () => gc.GameActive.JoinActiveRequest(card.Id, card.TemplateId));

            Assert.Equal(new[] { SignInResult.Success, SignInResult.IsSignInOfDay }, signs);
            Assert.Equal(new[] { GetActiveRewardResults.Success, GetActiveRewardResults.HasGot, GetActiveRewardResults.Fail, GetActiveRewardResults.NotFind }, actives);
            Assert.False(joins.Single());
        }

        [Fact]
        public void CampaignRewardsNeedTheirProgressAndArePaidOnce()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var results = new List<GetBusinessActiveRewardResults>();
            gc.GameActive.GetBusinessActiveRewardReturn += (s, e) => results.Add(e.Result);

            Ask(results, () => gc.GameActive.GetBusinessActiveReward(102, 1), () => gc.GameActive.GetBusinessActiveReward(103, 2),
                () => gc.GameActive.GetBusinessActiveReward(103, 1), () => gc.GameActive.GetBusinessActiveReward(103, 1),
                () => gc.GameActive.GetBusinessActiveReward(999, 1));

            Assert.Equal(new[]
            {
                GetBusinessActiveRewardResults.ConditionsNotMet, GetBusinessActiveRewardResults.ConditionsNotMet,
                GetBusinessActiveRewardResults.Success, GetBusinessActiveRewardResults.ReciveReward, GetBusinessActiveRewardResults.Fail,
            }, results);
        }

        [Fact]
        public void LimitedBuyIsOncePerPlayerAndItsStockIsShownToViewers()
        {
            string buyer, poor;
            var gc = f.NewPlayer(out buyer);
            var other = f.NewPlayer(out poor);
            f.Change(poor, a => a.SetRes(ResourceType.Ingot, 0));
            var stock = new List<int>();
            var results = new List<GetBusinessActiveRewardResults>();
            gc.GameActive.RefreshSurplusGoodsNum += (s, e) => stock.Add(e.Result);
            gc.GameActive.GetBusinessActiveRewardReturn += (s, e) => results.Add(e.Result);
            other.GameActive.GetBusinessActiveRewardReturn += (s, e) => results.Add(e.Result);
            var sale = gc.GameActive.GetLimitedBuyActive().Single();

            Ask(stock, () => gc.GameActive.EnterLimitedBuyPage(sale.Id, sale.Item.Id));
            Ask(results, () => gc.GameActive.GetBusinessActiveReward(sale.Id, sale.Item.Id), () => gc.GameActive.GetBusinessActiveReward(sale.Id, sale.Item.Id),
                () => other.GameActive.GetBusinessActiveReward(sale.Id, sale.Item.Id));
            ServerFixture.Pump(() => stock.Count == 2);

            Assert.Equal(new[] { GetBusinessActiveRewardResults.Success, GetBusinessActiveRewardResults.HasAlreadyBuy, GetBusinessActiveRewardResults.LessIngot }, results);
            Assert.Equal(stock[0] - 1, stock[1]);
            Assert.Contains(gc.Model.Bag.Items, o => o.TemplateId == sale.Item.Rewards[0].Param1);
        }

        [Fact]
        public void GiftCodeServesOnePlayerAndOneCodeOfABatch()
        {
            string first, second;
            var gc = f.NewPlayer(out first);
            var other = f.NewPlayer(out second);
            var results = new List<GetActiveCodeRewardResults>();
            gc.GameActive.GetActiveCodeRewardReturn += (s, e) => results.Add(e.Result);
            other.GameActive.GetActiveCodeRewardReturn += (s, e) => results.Add(e.Result);
            string code = null, sameBatch = null;
            f.Change(first, a =>
            {
                var batch = ServerFixture.UniqueName("batch");
                code = GiftCodes.Issue(batch, new ViewReward { Type = RewardEventType.Property, Param1 = ResourceType.Money, Param2 = 7 });
                sameBatch = GiftCodes.Issue(batch, new ViewReward { Type = RewardEventType.Property, Param1 = ResourceType.Money, Param2 = 7 });
            });
            int money = gc.Model.Res.Money;

            Ask(results, () => gc.GameActive.GetActiveCodeReward("NOSUCHCODE"), () => gc.GameActive.GetActiveCodeReward(code.ToLowerInvariant()),
                () => gc.GameActive.GetActiveCodeReward(code), () => other.GameActive.GetActiveCodeReward(code),
                () => gc.GameActive.GetActiveCodeReward(sameBatch));

            Assert.Equal(new[]
            {
                GetActiveCodeRewardResults.CodeError, GetActiveCodeRewardResults.Success, GetActiveCodeRewardResults.IsRecive,
                GetActiveCodeRewardResults.IsUsed, GetActiveCodeRewardResults.IsGetReward,
            }, results);
            Assert.Equal(money + 7, gc.Model.Res.Money);
        }

        [Theory]
        [InlineData(99, 6f)]
        [InlineData(1, 7f)]
        public void RechargeParametersNeedAKnownTemplateAtItsPrice(int templateId, float price)
        {
            string name;
            var gc = f.NewPlayer(out name);
            GetRechargeParamResultEventARgs param = null;
            gc.Recharge.GetRechargeParamResult += (s, e) => param = e;

            gc.Recharge.GetRechargeParam(templateId, price, "c");
            ServerFixture.Pump(() => param != null);

            Assert.NotNull(param.ErrorMsg);
            Assert.Null(param.Template);
            f.Change(name, a => Assert.Empty(a.RechargeOrders));
        }

        [Fact]
        public void PaidMonthCardRaisesVipAndOpensItsRewards()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var orders = new List<GetRechargeParamResultEventARgs>();
            var paid = new List<RechargeResultTypes>();
            var first = new List<ReceiveFirstRechargeResult>();
            var vip = new List<GetVipLevelRewardResult>();
            var card = new List<GetActiveRewardResults>();
            gc.Recharge.GetRechargeParamResult += (s, e) => orders.Add(e);
            gc.Recharge.RechargeResultEvent += (s, e) => paid.Add(e.Result);
            gc.Recharge.ReceiveFirstRechargeResult += (s, e) => first.Add(e.Result);
            gc.Recharge.GetVipLevelRewardReturn += (s, e) => vip.Add(e.Result);
            gc.GameActive.GetActiveRewardResultEvent += (s, e) => card.Add(e.Result);

            Ask(first, () => gc.Recharge.ReceiveFirstRecharge());
            Ask(orders, () => gc.Recharge.GetRechargeParam(4, 25f, "c"));
            var orderId = orders[0].ParamInfo.Split('&')[0].Substring("orderId=".Length);
            Ask(paid, () => f.Change(name, a => Recharges.Complete(a, orderId)), () => f.Change(name, a => Recharges.Complete(a, orderId)));
            Ask(first, () => gc.Recharge.ReceiveFirstRecharge(), () => gc.Recharge.ReceiveFirstRecharge());
            Ask(vip, () => gc.Recharge.GetVipLevelReward(2), () => gc.Recharge.GetVipLevelReward(1));
            Ask(card, () => gc.GameActive.GetActiveReward(1));
            Ask(orders, () => gc.Recharge.GetRechargeParam(4, 25f, "c"));

            Assert.Equal(new[] { RechargeResultTypes.Success, RechargeResultTypes.NotFind }, paid);
            Assert.Equal(1, gc.Model.Player.VipLevel);
            Assert.Equal(250, gc.Model.Player.RechargeRecords.TotalRecharge);
            Assert.Equal(new[] { ReceiveFirstRechargeResult.NoRechagrge, ReceiveFirstRechargeResult.Success, ReceiveFirstRechargeResult.IsReceive }, first);
            Assert.Equal(new[] { GetVipLevelRewardResult.NoEnoughRechagrge, GetVipLevelRewardResult.Success }, vip);
            Assert.Equal(GetActiveRewardResults.Success, card.Single());
            Assert.NotNull(orders[1].ErrorMsg);
            f.Change(name, a => Assert.Equal(100 + 250 + 100, a.Ingot));
        }

        [Fact]
        public void BarrageNeedsVipOrPowerAndAColourTheVipAllows()
        {
            string sender, open, closed;
            var gc = f.NewPlayer(out sender);
            var reader = f.NewPlayer(out open);
            var quiet = f.NewPlayer(out closed);
            var seen = new List<Message>();
            var quietSeen = new List<Message>();
            reader.BarrageChat.SyncBarrageMessage += (s, e) => seen.AddRange(e.Message.Where(o => o.PlayerName == sender));
            quiet.BarrageChat.SyncBarrageMessage += (s, e) => quietSeen.AddRange(e.Message.Where(o => o.PlayerName == sender));
            bool set = false;
            quiet.BarrageChat.SyncPlayerBarrageSetting += (s, e) => set = true;
            quiet.BarrageChat.SetPlayerBarrageConfig(new PlayerBarrageSet { IsOpen = false, ScreenMessage = 5, MoveSpeed = 10 });
            ServerFixture.Pump(() => set);

            gc.BarrageChat.SendMessage("too weak", MessageColor.White);
            bool echoed = false;
            gc.BarrageChat.SyncPlayerBarrageSetting += (s, e) => echoed = true;
            gc.BarrageChat.SetPlayerBarrageConfig(gc.Model.PlayerBarrageSet);
            ServerFixture.Pump(() => echoed);
            f.Change(sender, a => a.VipLevel = 2);
            gc.BarrageChat.SendMessage("locked colour", MessageColor.Blue);
            gc.BarrageChat.SendMessage(new string('x', 41), MessageColor.White);
            gc.BarrageChat.SendMessage("allowed", MessageColor.Green);
            gc.BarrageChat.SendMessage("too soon", MessageColor.White);
            ServerFixture.Pump(() => seen.Count > 0);
            f.Change(open, a => a.VipLevel = 2);
            bool pinged = false;
            gc.BarrageChat.SyncBarrageMessage += (s, e) => pinged |= e.Message.Any(o => o.PlayerName == open);
            reader.BarrageChat.SendMessage("ping", MessageColor.White);
            ServerFixture.Pump(() => pinged);

            Assert.Equal("allowed", seen.Single().Context);
            Assert.Empty(quietSeen);
        }

        [Fact]
        public void CaravanTradesRefreshesAndUnlocksByItsRules()
        {
            string name;
            var gc = f.NewPlayer(out name);
            f.Change(name, a => { a.UnlockMenu((int)MenuTypes.TradeTroop); a.SetRes(ResourceType.Ingot, 60); });
            var trades = new List<TradeResultTypes>();
            var refreshes = new List<RefreshTradeTroopResultTypes>();
            var unlocks = new List<UnlockTroopResultTypes>();
            bool synced = false;
            gc.TradeTroop.SyncTradeTroopDataEvent += (s, e) => synced = true;
            gc.TradeTroop.TradeResult += (s, e) => trades.Add(e.Result);
            gc.TradeTroop.RefreshTroopResult += (s, e) => refreshes.Add(e.Result);
            gc.TradeTroop.UnlockTroopResult += (s, e) => unlocks.Add(e.Result);
            gc.TradeTroop.Open();
            ServerFixture.Pump(() => synced);
            var general = gc.Model.Player.TradeTroop.Troops.Single(o => o.Type == TroopType.General);

            Ask(trades, () => gc.TradeTroop.Trade(TroopType.General, general.Items[0].Id), () => gc.TradeTroop.Trade(TroopType.General, 99),
                () => gc.TradeTroop.Trade(TroopType.Advanced, 1));
            Ask(refreshes, () => gc.TradeTroop.RefreshTroop(TroopType.General, 5), () => gc.TradeTroop.RefreshTroop(TroopType.General, 0),
                () => gc.TradeTroop.RefreshTroop(TroopType.General, 1));
            Ask(unlocks, () => gc.TradeTroop.UnlockTroop(TroopType.Advanced), () => gc.TradeTroop.UnlockTroop(TroopType.General));
            f.Change(name, a => a.VipLevel = 9);
            Ask(unlocks, () => gc.TradeTroop.UnlockTroop(TroopType.Advanced));

            Assert.Equal(new[] { TradeResultTypes.NotEnoughResouce, TradeResultTypes.NotFindItem, TradeResultTypes.Fail }, trades);
            Assert.Equal(new[] { RefreshTradeTroopResultTypes.RepeatOperation, RefreshTradeTroopResultTypes.Success, RefreshTradeTroopResultTypes.NotEnoughIngot }, refreshes);
            Assert.Equal(1, general.RefreshCount);
            Assert.Equal(new[] { UnlockTroopResultTypes.VipNotEnough, UnlockTroopResultTypes.IsUnlock, UnlockTroopResultTypes.NotEnoughIngot }, unlocks);
        }

        [Fact]
        public void RiftEventsAndResetsFollowTheirRules()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var events = new List<RiftEventResultType>();
            var resets = new List<ResetRiftResultType>();
            var switches = new List<SwitchRiftLevelResultType>();
            gc.GameRift.RiftResultEvent += (s, e) => events.Add(e.Result);
            gc.GameRift.ResetRiftResultEvent += (s, e) => resets.Add(e.Result);
            gc.GameRift.SwitchRiftLevelEvent += (s, e) => switches.Add(e.Result);
            int id = gc.Model.PlayerGameRift.CurrentRiftGameLevel.Id;

            Ask(events, () => gc.GameRift.TriggerRiftEvent(id, 0));
            f.Change(name, a =>
            {
                a.UnlockMenu((int)MenuTypes.Rift);
                a.Rift.EventList[0].EventId = 2;
                a.Rift.EventList[1].EventId = 3;
                a.AddRes(101, 10);
            });
            Ask(events, () => gc.GameRift.TriggerRiftEvent(id, 1), () => gc.GameRift.TriggerRiftEvent(id, 0), () => gc.GameRift.TriggerRiftEvent(id, 0),
                () => gc.GameRift.TriggerRiftEvent(id + 1, 2));
            f.Change(name, a => a.Strength = 0);
            Ask(events, () => gc.GameRift.TriggerRiftEvent(id, 2));
            Ask(switches, () => gc.GameRift.SwitchCurrentRiftLevel(id + 1));
            f.Change(name, a => a.SetRes(ResourceType.Ingot, 0));
            Ask(resets, () => gc.GameRift.ResetGameRiftData(5, 1), () => gc.GameRift.ResetGameRiftData(1, 1));
            f.Change(name, a => a.SetRes(ResourceType.Ingot, 10));
            Ask(resets, () => gc.GameRift.ResetGameRiftData(1, 1), () => gc.GameRift.ResetGameRiftData(2, 2));

            Assert.Equal(new[]
            {
                RiftEventResultType.NotActive, RiftEventResultType.LessItem, RiftEventResultType.Success, RiftEventResultType.IsTouch,
                RiftEventResultType.Fail, RiftEventResultType.LessStrength,
            }, events);
            Assert.Equal(SwitchRiftLevelResultType.CurrentRiftNotFinish, switches.Single());
            Assert.Equal(new[] { ResetRiftResultType.Fail, ResetRiftResultType.LessIgnot, ResetRiftResultType.Success, ResetRiftResultType.LessResetTime }, resets);
        }

        [Fact]
        public void FriendAndLadderRankingsListOnlyTheirPlayers()
        {
            string me, friend, stranger;
            var gc = f.NewPlayer(out me);
            f.NewPlayer(out friend);
            f.NewPlayer(out stranger);
            int friendId = 0;
            f.Change(friend, a => { friendId = a.PlayerId; a.FSHeightRank = 1; });
            f.Change(me, a => { a.Friends[friendId] = new FriendLink { Intimacy = 3 }; a.FSHeightRank = 2; });
            bool friends = false, ladder = false;
            gc.PlayerOrder.FriendOrdersEvent += (s, e) => friends = true;
            gc.PlayerOrder.FSOrdersEvent += (s, e) => ladder = true;

            gc.PlayerOrder.GetFriendOrder();
            gc.PlayerOrder.GetFSOrder();
            ServerFixture.Pump(() => friends && ladder);

            Assert.Equal(new[] { friend, me }.OrderBy(o => o), gc.Model.Player.PlayerOrdersData2.Select(o => o.AlasName).OrderBy(o => o));
            Assert.Equal(3, gc.Model.Player.PlayerOrdersData2.Single(o => o.AlasName == friend).Intimacy);
            Assert.True(gc.Model.Player.PlayerOrdersData2.Single(o => o.AlasName == friend).IsFriend);
            var names = gc.Model.Player.PlayerOrdersFS.Select(o => o.AlasName).ToList();
            Assert.True(names.IndexOf(friend) >= 0 && names.IndexOf(friend) < names.IndexOf(me));
            Assert.DoesNotContain(stranger, names);
        }

        [Fact]
        public void InviteRewardsNeedInvitesAndAreClaimedInTurn()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var results = new List<ReceiveIntiveOutGameFrendRewardEesults>();
            gc.GameActive.ReceiveIntiveOutGameFrendRewardResult += (s, e) => results.Add(e.Result);

            Ask(results, () => gc.GameActive.ReceiveIntiveOutGameFriendReward(0, IntiveFriendRewardType.Direct));
            f.Change(name, a => { a.Invites.InviteNumB = 2; a.SetRes(ResourceType.Ingot, 0); });
            Ask(results, () => gc.GameActive.ReceiveIntiveOutGameFriendReward(0, IntiveFriendRewardType.Direct),
                () => gc.GameActive.ReceiveIntiveOutGameFriendReward(0, IntiveFriendRewardType.Direct),
                () => gc.GameActive.ReceiveIntiveOutGameFriendReward(0, IntiveFriendRewardType.Extra),
                () => gc.GameActive.ReceiveIntiveOutGameFriendReward(0, IntiveFriendRewardType.Indirect));

            Assert.Equal(new[]
            {
                ReceiveIntiveOutGameFrendRewardEesults.Fail, ReceiveIntiveOutGameFrendRewardEesults.Success, ReceiveIntiveOutGameFrendRewardEesults.IsRecive,
                ReceiveIntiveOutGameFrendRewardEesults.Success, ReceiveIntiveOutGameFrendRewardEesults.Fail,
            }, results);
            Assert.Equal(1, gc.Model.InviteOutGameFriend.ReceiveNumB);
            f.Change(name, a => Assert.Equal(100 + 100, a.Ingot));
        }
    }
}

/*
 * Exercises the sign-in and campaign rewards, store, recharge, barrage chat, caravans, rift and
 * test fights through the client's controllers against a running game server. Each test makes a
 * fresh player, seeds server-side state with the fixture's Change where needed, hooks result
 * events and pumps until they fire. Several checks pump on model values as well as events, because
 * the resource updates and the result events come back as separate messages.
 */
using System.Linq;
using Adventure.Client.Entity.BarrageChat;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Entity.GameStores;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.TradeTroop;
using Adventure.Client.Logic.Controller.Recharge;
using Xunit;

namespace Adventure.Tests.Server
{
    /// <summary>One test a job of the promotions, store, rankings, recharge, chat, caravans and rift.</summary>
    [Collection("GameServer")]
    public class PromotionsStoreAndTradeJobTests
    {
        /// <summary>
        /// The shared GameServer collection fixture; each test makes its own players.
        /// </summary>
        readonly ServerFixture f;

        public PromotionsStoreAndTradeJobTests(ServerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void SignInAndDailyLoginCampaignRewardArePaid()
        {
            string name;
            var gc = f.NewPlayer(out name);
            SignInResult? signed = null;
            GetBusinessActiveRewardResults? got = null;
            gc.GameActive.SignInReturn += (s, e) => signed = e.Result;
            gc.GameActive.GetBusinessActiveRewardReturn += (s, e) => got = e.Result;
            int money = gc.Model.Res.Money;

            Assert.True(gc.GameActive.CanSignInToday());
            gc.GameActive.SignIn();
            // Signing in on the first day adds 1000 money.
            ServerFixture.Pump(() => signed != null && gc.Model.Res.Money == money + 1000);
            var login = gc.GameActive.GetDailyLoginBusinessActive().Single();
            // The login campaign already counts the first login as 1 progress.
            Assert.Equal(1, login.Status.Progress);
            gc.GameActive.GetBusinessActiveReward(login.Id, 1);
            // The campaign reward brings the balance to the starting money plus 6000, so with the
            // 1000 from sign-in it adds 5000.
            ServerFixture.Pump(() => got != null && gc.Model.Res.Money == money + 6000);

            Assert.Equal(SignInResult.Success, signed);
            Assert.True(gc.Model.SignIn.SignStatus[0].IsSignIn);
            Assert.False(gc.GameActive.CanSignInToday());
            Assert.Equal(GetBusinessActiveRewardResults.Success, got);
            Assert.True(login.Status.Items.Single(o => o.ItemId == 1).IsReciveReawrd);
        }

        [Fact]
        public void StoreSellsGoodsForIngots()
        {
            string name;
            var gc = f.NewPlayer(out name);
            // 100 ingots; buying one of goods 5 takes them to 50 and brings 10 detonators.
            f.Change(name, a => a.SetRes(ResourceType.Ingot, 100));
            ShopResult? result = null;
            gc.GameStore.BuyGoodsResultEvent += (s, e) => result = e.Result;

            gc.GameStore.BuyGoodsRequest(5, 1);
            ServerFixture.Pump(() => result != null && gc.Model.Res.Detonator == 10);

            Assert.Equal(ShopResult.Success, result);
            Assert.Equal(50, gc.Model.Res.Ingot);
        }

        [Fact]
        public void RechargeParametersAreIssuedWithoutPayment()
        {
            string name;
            var gc = f.NewPlayer(out name);
            GetRechargeParamResultEventARgs param = null;
            bool paid = false;
            gc.Recharge.GetRechargeParamResult += (s, e) => param = e;
            gc.Recharge.RechargeResultEvent += (s, e) => paid = true;

            gc.Recharge.GetRechargeParam(1, 6f, "test");
            ServerFixture.Pump(() => param != null);
            // A sign-in round trip runs after the recharge request, giving any recharge result
            // time to arrive before the test checks that none did.
            SignInResult? signed = null;
            gc.GameActive.SignInReturn += (s, e) => signed = e.Result;
            gc.GameActive.SignIn();
            ServerFixture.Pump(() => signed != null);

            Assert.Null(param.ErrorMsg);
            Assert.Equal(1, param.Template.Id);
            // The order parameters are a query-style string holding the order id and the channel
            // passed in.
            Assert.Contains("orderId=", param.ParamInfo);
            Assert.Contains("channel=test", param.ParamInfo);
            Assert.False(paid);
            // With no payment made, the VIP level stays 0.
            Assert.Equal(0, gc.Model.Player.VipLevel);
        }

        [Fact]
        public void BarrageMessageIsSeenByAnotherAccount()
        {
            string sender, reader;
            var gc = f.NewPlayer(out sender);
            var other = f.NewPlayer(out reader);
            // VIP level 2 is set on the sender before sending.
            f.Change(sender, a => a.VipLevel = 2);
            Message seen = null;
            // Keeps the sender's message from any batch that has it; later batches without it
            // leave the value set earlier, because of the fallback to seen.
            other.BarrageChat.SyncBarrageMessage += (s, e) => seen = e.Message.FirstOrDefault(o => o.PlayerName == sender) ?? seen;

            gc.BarrageChat.SendMessage("hello all", MessageColor.Yellow);
            ServerFixture.Pump(() => seen != null);

            Assert.Equal("hello all", seen.Context);
            Assert.Equal(MessageColor.Yellow, seen.Color);
            Assert.True(other.Model.PlayerBarrageSet.IsOpen);
        }

        [Fact]
        public void CaravanTradesOresForGold()
        {
            string name;
            var gc = f.NewPlayer(out name);
            f.Change(name, a =>
            {
                a.UnlockMenu((int)MenuTypes.TradeTroop);
                // Adds 100 of every ore id from OreMin to OreMax, so whatever the first caravan
                // item asks for is in stock.
                for (int id = ResourceType.OreMin; id <= ResourceType.OreMax; id++)
                    a.AddRes(id, 100);
            });
            TradeResultTypes? result = null;
            bool synced = false;
            gc.TradeTroop.SyncTradeTroopDataEvent += (s, e) => synced = true;
            gc.TradeTroop.TradeResult += (s, e) => result = e.Result;

            gc.TradeTroop.Open();
            ServerFixture.Pump(() => synced);
            // Exactly one caravan is unlocked for a new player; the assertions below expect the
            // General one.
            var troop = gc.Model.Player.TradeTroop.Troops.Single(o => o.IsUnlock);
            var item = troop.Items[0];
            int money = gc.Model.Res.Money;
            gc.TradeTroop.Trade(troop.Type, item.Id);
            // The trade adds the item's Num as money.
            ServerFixture.Pump(() => result != null && gc.Model.Res.Money == money + item.Num);

            Assert.Equal(TradeResultTypes.Success, result);
            Assert.Equal(TroopType.General, troop.Type);
            Assert.True(item.IsTrade);
        }

        [Fact]
        public void CaravanRefreshAlreadyDoneElsewhereTakesTheServersCount()
        {
            string name;
            var gc = f.NewPlayer(out name);
            f.Change(name, a => a.UnlockMenu((int)MenuTypes.TradeTroop));
            bool synced = false;
            RefreshTradeTroopResultTypes? result = null;
            gc.TradeTroop.SyncTradeTroopDataEvent += (s, e) => synced = true;
            gc.TradeTroop.RefreshTroopResult += (s, e) => result = e.Result;
            gc.TradeTroop.Open();
            ServerFixture.Pump(() => synced);
            var general = gc.Model.Player.TradeTroop.Troops.Single(o => o.Type == TroopType.General);
            // Changes the server's refresh count to 2 behind the client's back, so the count the
            // client sends next is stale.
            f.Change(name, a => a.Troops.Single(o => o.Type == TroopType.General).RefreshCount = 2);

            // Sends the client's count from before the change; the server rejects it as a repeat
            // and the client then takes the server's count of 2 into the same troop object.
            gc.TradeTroop.RefreshTroop(TroopType.General, general.RefreshCount);
            ServerFixture.Pump(() => result != null);

            Assert.Equal(RefreshTradeTroopResultTypes.RepeatOperation, result);
            Assert.Equal(2, general.RefreshCount);
        }

        [Fact]
        public void PaidOrderRaisesTheVipLevelTheClientShows()
        {
            string name;
            var gc = f.NewPlayer(out name);
            GetRechargeParamResultEventARgs order = null;
            gc.Recharge.GetRechargeParamResult += (s, e) => order = e;
            gc.Recharge.GetRechargeParam(4, 25f, "c");
            ServerFixture.Pump(() => order != null);

            // The test's own call pays the order (the stand-in leaves every other order unpaid).
            f.Change(name, a => GameServer.Recharges.Complete(a, order.ParamInfo.Split('&')[0].Substring("orderId=".Length)));
            ServerFixture.Pump(() => gc.Model.Player.VipLevel == 1);

            // The total recharge after this one order is 250.
            Assert.Equal(250, gc.Model.Player.RechargeRecords.TotalRecharge);
        }

        [Fact]
        public void RiftEventIsDoneAndTheRiftReset()
        {
            string name;
            var gc = f.NewPlayer(out name);
            f.Change(name, a =>
            {
                a.UnlockMenu((int)MenuTypes.Rift);
                a.AddRes(ResourceType.Ingot, 10);
                a.AddRes(101, 10);
                // Sets the id of the first event on the current level to 2 before it is triggered.
                a.Rift.EventList[0].EventId = 2;
            });
            RiftEventResultType? done = null;
            ResetRiftResultType? reset = null;
            gc.GameRift.RiftResultEvent += (s, e) => done = e.Result;
            gc.GameRift.ResetRiftResultEvent += (s, e) => reset = e.Result;
            // The level object is kept so the pump below can tell when the client has replaced it
            // with a new one.
            var level = gc.Model.PlayerGameRift.CurrentRiftGameLevel;

            gc.GameRift.TriggerRiftEvent(level.Id, 0);
            ServerFixture.Pump(() => done != null && gc.Model.PlayerGameRift.CurrentRiftGameLevel != level);
            Assert.Equal(RiftEventResultType.Success, done);
            Assert.True(gc.Model.PlayerGameRift.CurrentRiftGameLevel.EventList[0].IsFinished);
            gc.GameRift.ResetGameRiftData(1, 1);
            ServerFixture.Pump(() => reset != null);

            Assert.Equal(ResetRiftResultType.Success, reset);
            // A reset counts once, and afterwards every event on the current level is unfinished
            // again.
            Assert.Equal(1, gc.Model.PlayerGameRift.AlreadyResetRiftNum);
            Assert.All(gc.Model.PlayerGameRift.CurrentRiftGameLevel.EventList, o => Assert.False(o.IsFinished));
        }

        [Fact]
        public void TestFightAgainstARankedPlayer()
        {
            string rival, name;
            // The rival is created first, and its id is read from the server side through Change.
            f.NewPlayer(out rival);
            var gc = f.NewPlayer(out name);
            Adventure.Client.Logic.Controller.Fight.FightResultEventArgs fight = null;
            gc.Fight.FightResult += (s, e) => fight = e;
            int rivalId = 0;
            f.Change(rival, a => rivalId = a.PlayerId);

            gc.PlayerOrder.RequestTestFight(rivalId);
            ServerFixture.Pump(() => fight != null);

            Assert.Equal(FightType.TestFight, fight.Type);
            // The rival fights as the right-hand team.
            Assert.Equal(rival, fight.Result.RightTeam.Name);
            Assert.NotEmpty(fight.Result.Rounds);
        }
    }
}

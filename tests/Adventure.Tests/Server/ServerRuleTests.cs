using System;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Item;
using Adventure.Client.Entity.Login;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Temples;
using Adventure.Client.Logic.Controller;
using Adventure.Client.Logic.Controller.Adventure_c;
using Adventure.Client.Logic.Controller.Bag;
using Adventure.Client.Logic.Controller.Fight;
using Adventure.Client.Logic.Controller.Hero;
using Adventure.Client.Logic.Controller.Login;
using Adventure.Client.Logic.Controller.Temple;
using Xunit;

namespace Adventure.Tests.Server
{
    /// <summary>The rules and failure results the server stand-in answers with.</summary>
    [Collection("GameServer")]
    public class ServerRuleTests
    {
        readonly ServerFixture f;

        public ServerRuleTests(ServerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void WrongPasswordAndUnknownTokenAreRefused()
        {
            string name;
            f.NewPlayer(out name);
            var gc = f.Connect();
            var results = new System.Collections.Generic.List<LoginServerResult>();
            gc.Login.LoginServerRet += (s, e) => results.Add(e.Result);
            gc.Login.Login("127.0.0.1", f.Host.Game.Port, name, "wrong", 0);
            ServerFixture.Pump(() => results.Count == 1);
            gc.Login.Login2("127.0.0.1", f.Host.Game.Port, "no-such-token", 1, "c");
            ServerFixture.Pump(() => results.Count == 2);

            Assert.Equal(new[] { LoginServerResult.PassOrAccountError, LoginServerResult.PassOrAccountError }, results);
        }

        [Theory]
        [InlineData("", CraetePlayerResult.NameNotNull)]
        [InlineData("abcdefghijklm", CraetePlayerResult.NameToLong)]
        [InlineData("a b", CraetePlayerResult.NameIllegal)]
        [InlineData("<b>", CraetePlayerResult.NameIllegal)]
        [InlineData(null, CraetePlayerResult.NameExists)]
        public void CreatePlayerChecksTheName(string newName, CraetePlayerResult expected)
        {
            string taken;
            f.NewPlayer(out taken);
            var gc = f.Connect();
            CraetePlayerResult? created = null;
            bool logged = false;
            gc.Login.LoginServerRet += (s, e) => logged = true;
            gc.Login.CreatePlayerRet += (s, e) => created = e.Result;
            gc.Login.Login("127.0.0.1", f.Host.Game.Port, ServerFixture.UniqueName("n"), "pw", 0);
            ServerFixture.Pump(() => logged);
            gc.Login.CreatePlayer(newName ?? taken, 1001);
            ServerFixture.Pump(() => created != null);

            Assert.Equal(expected, created);
        }

        [Fact]
        public void NameCheckOffersAFreeName()
        {
            string taken;
            var gc = f.NewPlayer(out taken);
            CheckNameResultEventArgs check = null;
            gc.Login.CheckNameResult += (s, e) => check = e;
            gc.Login.CheckRandomName(taken);
            ServerFixture.Pump(() => check != null);

            Assert.Equal(taken, check.SourceName);
            Assert.NotEqual(taken, check.NotRepeatName);
            Assert.StartsWith(taken, check.NotRepeatName);
        }

        [Fact]
        public void HiringNeedsResourcesAndFreeHireWaits()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var results = new System.Collections.Generic.List<EmployResult>();
            gc.Hero.EmployResultEvent += (s, e) => results.Add(e.Result);
            f.Change(name, a => a.Money = 100);

            gc.Hero.Employ(EmployType.Money, 1);
            gc.Hero.Employ(EmployType.FreeIngotEmploy, 1);
            gc.Hero.Employ(EmployType.FreeIngotEmploy, 1);
            ServerFixture.Pump(() => results.Count == 3);

            Assert.Equal(new[] { EmployResult.NoEnough, EmployResult.Success, EmployResult.NotFreeIngotEmployTime }, results);
        }

        [Fact]
        public void DismissWorkAndRestRules()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var player = gc.Model.HeroTeam.Heros[0];
            var un = new System.Collections.Generic.List<UnEmployResult>();
            var work = new System.Collections.Generic.List<WorkResult>();
            var rest = new System.Collections.Generic.List<RestResult>();
            gc.Hero.UnEmployResultEvent += (s, e) => un.Add(e.Result);
            gc.Hero.WorkResultEvent += (s, e) => work.Add(e.Result);
            gc.Hero.RestResultEvent += (s, e) => rest.Add(e.Result);
            f.Change(name, a => a.MaxWorker = 1);

            gc.Hero.UnEmploy(player.HeroId);
            gc.Hero.UnEmploy(999);
            gc.Hero.Work(player.HeroId);
            gc.Hero.Rest(player.HeroId);
            gc.Hero.Employ(EmployType.Money, 1);
            ServerFixture.Pump(() => gc.Model.HeroTeam.Heros.Count == 2);
            var hired = gc.Model.HeroTeam.Heros[1];
            gc.Hero.Work(hired.HeroId);
            ServerFixture.Pump(() => un.Count == 2 && work.Count == 2 && rest.Count == 1);

            Assert.Equal(new[] { UnEmployResult.IsPlayer, UnEmployResult.NoFindHero }, un);
            Assert.Equal(new[] { WorkResult.HasWork, WorkResult.ToMuchWorker }, work);
            Assert.Equal(new[] { RestResult.NeedLessOne }, rest);
        }

        [Fact]
        public void EventsWaitForTimeAndRunOnce()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var results = new System.Collections.Generic.List<EventResultType>();
            OpenBoxResult? box = null;
            gc.Adventure.AdventureEventResultEvent += (s, e) => results.Add(e.Result);
            gc.Adventure.OpenGameBoxEvent += (s, e) => box = e.Result;

            gc.Adventure.AdventureEvent(0);
            gc.Adventure.OpenGameBox(1);
            ServerFixture.Pump(() => results.Count == 1 && box != null);
            f.Change(name, a => a.LevelRefresh = DateTime.Now.AddSeconds(-40));
            gc.Adventure.AdventureEvent(0);
            gc.Adventure.AdventureEvent(0);
            gc.Adventure.AdventureEvent(999);
            ServerFixture.Pump(() => results.Count == 4);

            Assert.Equal(OpenBoxResult.WaitTime, box);
            Assert.Equal(new[] { EventResultType.NotActive, EventResultType.Success, EventResultType.IsTouch, EventResultType.Fail }, results);
        }

        [Fact]
        public void TempleAndBagFailures()
        {
            string name;
            var gc = f.NewPlayer(out name);
            RefreshTempleResultEventArgs refresh = null;
            TradeTempleHeroResulArgs trade = null;
            UseItemResult? used = null;
            gc.Temple.RefreshTempleRet += (s, e) => refresh = e;
            gc.Temple.TradeTempleHeroResul += (s, e) => trade = e;
            gc.Bag.UseItemReturn += (s, e) => used = e.Result;
            f.Change(name, a => a.Ingot = 0);

            gc.Temple.SyncTempleHeros();
            ServerFixture.Pump(() => gc.Model.Temple.TempleHeros != null);
            gc.Temple.RefreshTemple(0);
            gc.Temple.TradeTempleHero(gc.Model.Temple.TempleHeros.First(o => o != null).HeroTemplateId);
            gc.Bag.UseItem(12345, 1);
            ServerFixture.Pump(() => refresh != null && trade != null && used != null);

            Assert.Equal(RefreshTempleResult.LessIngot, refresh.Result);
            Assert.Equal(TradeTempleHeroResult.NotTradeNum, trade.Result);
            Assert.Equal(UseItemResult.NotFindItem, used);
        }

        [Fact]
        public void PlayerRequestsPayTheirPriceOrFail()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var results = new System.Collections.Generic.List<object>();
            gc.Player.BuyFoodResultEvent += (s, e) => results.Add(e.Result);
            gc.Player.EatFoodResultEvent += (s, e) => results.Add(e.Result);
            gc.Bag.UnlockBagResultEvent += (s, e) => results.Add(e.Result);
            gc.Player.PlayerRenameEvent += (s, e) => results.Add(e.Result);
            gc.Player.IncreaseGoldCheatsEvent += (s, e) => results.Add(e.Result == IncreaseGoldCheatsResult.Success_GoldGrit ? IncreaseGoldCheatsResult.Success : e.Result);
            f.Change(name, a => a.Strength = 0);

            gc.Player.BuyFood(200, 2);
            gc.Player.BuyFood(999, 1);
            gc.Player.EatFood(200);
            gc.Bag.UnlockBag();
            gc.Player.PlayerRename("a b");
            gc.Player.PlayerRename(ServerFixture.UniqueName("r"));
            gc.Player.GetGoldByIngot();
            gc.Player.GetGoldByIngot();
            ServerFixture.Pump(() => results.Count == 8);

            Assert.Equal(new object[] { BuyFoodResult.Success, BuyFoodResult.NotFindFood, EatFoodResult.Success, Adventure.Client.Entity.Character.OpenBagGridResult.Success,
                Adventure.Client.Entity.Character.RenameResultType.NameIllegal, Adventure.Client.Entity.Character.RenameResultType.LessIgnot,
                IncreaseGoldCheatsResult.Success, IncreaseGoldCheatsResult.BuyNumIsUpperLimite }, results);
            Assert.Equal(100 - 12 - 20, gc.Model.Res.Ingot);
            Assert.Equal(3600, gc.Model.Res.Strength);
            Assert.Equal(20, gc.Model.Bag.MaxCount);
        }

        [Fact]
        public void SpeedAdventureFollowsTheVipDailyCount()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var results = new System.Collections.Generic.List<SpeedAdventureResult>();
            SpeedAdventureReward reward = null;
            gc.Adventure.SpeedAdventureResult += (s, e) => results.Add(e.Result);
            gc.Adventure.SpeedAdventureReward += (s, e) => reward = e.Reward;

            gc.Adventure.SpeedAdventure();
            ServerFixture.Pump(() => results.Count == 1);
            f.Change(name, a => a.VipLevel = 1);
            gc.Adventure.SpeedAdventure();
            ServerFixture.Pump(() => reward != null);

            Assert.Equal(new[] { SpeedAdventureResult.CountNotEnougch, SpeedAdventureResult.Success }, results);
            Assert.Equal(1, gc.Model.PlayerGameLevel.SpeedAdventureCont);
            Assert.Equal(10 * 7200, reward.Money);
        }
    }
}

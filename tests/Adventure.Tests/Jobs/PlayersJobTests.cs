/*
 * Tests hiring, awakening, what login delivers, viewing another player's heroes, and the
 * achievements that arena wins advance, all through the client controllers. The class runs against
 * the GameServer collection's shared server. Server accounts are seeded in f.Change with exact
 * gold, ingots or arena opponents, so expected values follow from the templates. When several
 * requests are sent back to back, results are gathered in arrival order and checked once Pump has
 * seen them all.
 */
using System;
using System.Linq;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Arean;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller.Friend;
using Adventure.Client.Logic.Controller.Adventure_c;
using Adventure.Client.Logic.Controller.Hero;
using Adventure.Tests.Server;
using GameServer;
using Xunit;

namespace Adventure.Tests.Jobs
{
    /// <summary>
    /// Hiring as FrmEmploy sends it, what reaches the client at login, another player's heroes,
    /// and the achievements the arena advances.
    /// </summary>
    [Collection("GameServer")]
    public class PlayersJobTests
    {
        readonly ServerFixture f;

        public PlayersJobTests(ServerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void HireOneWithTheShownPriceAndTenAtOnce()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var results = new System.Collections.Generic.List<EmployResultEventArgs>();
            gc.Hero.EmployResultEvent += (s, e) => results.Add(e);
            // 5000 gold and 600 ingots: by the asserts, enough for one gold hire and one ten-hire,
            // but not a second gold hire.
            f.Change(name, a => { a.Money = 5000; a.Ingot = 600; });
            // InitialEmployCost is indexed by the EmployType value; the same entries give the
            // expected balances below.
            var costs = Adventure.Client.Entity.Template.Global.GlobalTemplate.Hero.InitialEmployCost;

            // FrmEmploy writes the price it shows after the type, and 0 for 十连抽.
            gc.Hero.Employ(EmployType.Money, costs[(int)EmployType.Money]);
            gc.Hero.Employ(EmployType.ManyDiamond, 0);
            gc.Hero.Employ(EmployType.Money, costs[(int)EmployType.Money]);
            ServerFixture.Pump(() => results.Count == 3);

            // The third request fails with NoEnough because the gold left after the first hire is
            // below the price.
            Assert.Equal(new[] { EmployResult.Success, EmployResult.Success, EmployResult.NoEnough }, results.Select(o => o.Result));
            Assert.Single(results[0].NewHeros);
            Assert.Equal(10, results[1].NewHeros.Length);
            // 12 heroes: the starting hero, plus 1 from the single hire and 10 from the ten-hire.
            Assert.Equal(12, gc.Model.HeroTeam.Heros.Count);
            Assert.Equal(5000 - costs[(int)EmployType.Money], gc.Model.Res.Money);
            Assert.Equal(600 - costs[(int)EmployType.ManyDiamond], gc.Model.Res.Ingot);
        }

        [Fact]
        public void AwakenTakesTheCostFrmAwakeShows()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var results = new System.Collections.Generic.List<AwakeEventArgs>();
            gc.Hero.AwakeReturn += (s, e) => results.Add(e);
            // The level has paid 100 s of gold (10 a second at 1-1) since the server last counted it.
            f.Change(name, a => { a.Money = 5000; a.Statue = 3; a.LevelRefresh = DateTime.Now.AddSeconds(-100); });
            // The new player has exactly one hero; Single would throw otherwise.
            var hero = gc.Model.HeroTeam.Heros.Single();
            // FrmAwake shows the row whose Level is the hero's awake count.
            var cost = Templates.AwakeCosts.Single(o => o.Level == hero.AwakeCount);

            gc.Hero.Awake(hero.HeroId);
            ServerFixture.Pump(() => results.Count == 1);

            Assert.Equal(AwakeResult.Success, results[0].Result);
            // 5000 gold, plus the 1000 the level paid over 100 s, up to 20 more for the seconds
            // the request takes, minus the awake cost. For example, a cost of 2000 gives a range
            // of 4000 to 4020.
            Assert.InRange(gc.Model.Res.Money, 5000 + 1000 - cost.Money, 5000 + 1020 - cost.Money);
            // Starts from 3 statues, so the awake cost must be at most 3 for this check.
            Assert.Equal(3 - cost.Statue, gc.Model.Res.Statue);
        }

        [Fact]
        public void LoginBringsAchievementsAndFriendsWithoutAsking()
        {
            string name;
            var gc = f.NewPlayer(out name);

            // Achievement records arrive with login; at least one must be a KillBoss achievement.
            Assert.Contains(gc.Model.Player.AchievementRecords, o => o.Template.ConditionType == ConditionTypes.KillBoss);
            // The Arena1 artifact has four achievements in the templates.
            Assert.Equal(4, gc.Achievement.GetAchievementsForArtifact2(ArtifactModuleTypes.Arena1).Count);
            Assert.True(gc.Model.Player.Friend.MaxSendGiftTop > 0);
            Assert.True(gc.Model.Player.Friend.MaxGetGiftTop > 0);
        }

        [Fact]
        public void FriendsCardAndRankingsShowHeroTemplatesAndIcons()
        {
            string me, other;
            var gc = f.NewPlayer(out me);
            f.NewPlayer(out other);
            int otherId = 0;
            // The other player's id is read on the server, since the client knows only its own.
            f.Change(other, b => otherId = b.PlayerId);
            // Both accounts are linked as friends inside one change, the second found directly
            // from Accounts, so neither side sees a one-way link.
            f.Change(me, a =>
            {
                var b = f.Host.Game.Accounts.Find(other);
                a.Friends[b.PlayerId] = new FriendLink();
                b.Friends[a.PlayerId] = new FriendLink();
            });
            QueryFriendInfoResultEventArgs card = null;
            Adventure.Client.Entity.PlayerOrders.PlayerOrderData[] orders = null;
            gc.Friend.QueryFriendInfoResult += (s, e) => card = e;
            gc.PlayerOrder.PlayerOrdersEvent += (s, e) => orders = e.PlayerOrders;

            gc.Friend.QueryFriendInfo(otherId);
            gc.PlayerOrder.GetPlayersLastOrder();
            // Waits for both replies, because the friend card and the rankings come back as
            // separate events.
            ServerFixture.Pump(() => card != null && orders != null);

            var hero = Assert.Single(card.Player.HeroIds);
            Assert.Equal(1001, hero.HeroId);
            // The card's hero model id must be the icon id of hero template 1001.
            Assert.Equal(Templates.GetHeroTemplate(1001).IconId, hero.HeroModelId);
            var row = orders.Single(o => o.PlayerId == otherId);
            Assert.Equal(Templates.GetHeroTemplate(1001).IconId, row.PlayerIconId);
            // Every ranking hero must carry a model id, not 0.
            Assert.All(row.HeroIds, o => Assert.NotEqual(0, o.HeroModelId));
        }

        [Fact]
        public void ArenaWinsPayTheirPointsToOnlyTheirOwnArtifactAchievements()
        {
            string name;
            var gc = f.NewPlayer(out name);
            int synced = 0;
            gc.Arena.SyncArena += (s, e) => synced++;
            gc.Arena.OpenArena();
            ServerFixture.Pump(() => synced == 1);
            // machine opponents of 1 HP, as many as the second win milestone
            var arena = Adventure.Client.Entity.Template.Global.GlobalTemplate.Arena;
            // The second entry of TotalWinCount is the second win milestone; that many opponents
            // are made.
            int wins = arena.TotalWinCount[1];
            f.Change(name, a =>
            {
                // The server's own opponent list is replaced, so each Challenge below reaches
                // exactly one of these targets.
                a.ArenaTargets.Clear();
                for (int i = 1; i <= wins; i++)
                    a.ArenaTargets.Add(new FightTarget { PlayerId = -i, PlayerName = "m" + i, IconId = 1001, HP = 1 });
            });
            // Both lists are taken before the fights and read afterwards, relying on their
            // TotalCount being updated in place.
            var courage = gc.Achievement.GetAchievementsForArtifact2(ArtifactModuleTypes.Arena1);
            var champion = gc.Achievement.GetAchievementsForArtifact2(ArtifactModuleTypes.Arena2);

            // Challenges ids -1, -2 and so on, matching the negative PlayerIds given to the
            // made-up opponents.
            for (int i = 1; i <= wins; i++)
                gc.Arena.Challenge(-i);
            // Waits until the Arena2 achievements have counted something and the second
            // milestone's reward has been received.
            ServerFixture.Pump(() => champion[0].TotalCount > 0 && gc.Model.Arena.RewardRecords[1] == ArenaRewardStatus.Recieve);

            // an achievement stops counting once its count is reached
            Assert.All(courage, o => Assert.Equal(Math.Min(arena.CourageAward[0] + arena.CourageAward[1], o.ConditionCount), o.TotalCount));
            // Arena2 achievements reach the sum of the first two ChampionAward entries, each
            // capped at its own ConditionCount. For example, awards 10 and 20 with a condition of
            // 25 give 25.
            Assert.All(champion, o => Assert.Equal(Math.Min(arena.ChampionAward[0] + arena.ChampionAward[1], o.ConditionCount), o.TotalCount));
            // The third milestone is beyond the wins made, so it stays UnActive.
            Assert.Equal(ArenaRewardStatus.UnActive, gc.Model.Arena.RewardRecords[2]);
        }
    }
}

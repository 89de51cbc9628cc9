/*
 * Runs whole player journeys against the game server that ServerFixture shares across the
 * GameServer collection. A fresh player plays through every level template, and after each request
 * the test waits on client events or model state with ServerFixture.Pump. Event results, fight
 * results and reward windows are collected through controller events that are subscribed before
 * the first request. The guide tests check PlayerController's guide state for fresh accounts,
 * including a second account logged in on the same GameController. The last test steps the private
 * UpdateGameLevel directly through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.UserGuids;
using Adventure.Client.Logic.Controller.Adventure_c;
using Adventure.Client.Logic.Controller.Fight;
using Adventure.Tests.Server;
using Xunit;

namespace Adventure.Tests.Jobs
{
    /// <summary>The adventure of a new player: level events, the level cleared, the menu it unlocks, the guide.</summary>
    [Collection("GameServer")]
    public class AdventureJobTests
    {
        readonly ServerFixture f;

        /// <summary>
        /// xUnit passes in the ServerFixture shared by the GameServer collection, a single server
        /// for every test in it, so each test creates its own new player.
        /// </summary>
        public AdventureJobTests(ServerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void NewPlayerClearsTheFirstChapterWithWhatTheGameGave()
        {
            string name;
            // NewPlayer returns a logged-in client and outputs the account name, which f.Change
            // uses to edit the server's copy of that account.
            var gc = f.NewPlayer(out name);
            var results = new List<AdventureEventResultEventArgs>();
            var fights = new List<FightResultEventArgs>();
            var rewards = new List<Adventure.Client.Logic.Controller.Rewards.RewardResultEventArgs>();
            // All handlers are added before any request is sent, so no answer can arrive unseen.
            gc.Rewards.RewardResultsEvent += (s, e) => rewards.Add(e);
            gc.Adventure.AdventureEventResultEvent += (s, e) => results.Add(e);
            gc.Fight.FightResult += (s, e) => fights.Add(e);
            // The Temple menu starts closed, and clearing the first level must open it.
            Assert.False(gc.Player.IsOpenMenu(MenuTypes.Temple));

            foreach (var level in Templates.GameLevels)
            {
                gc.Adventure.SelectGameLevel(level.Id);
                // Waits until the server's answer has made the chosen level the current one in the
                // client model.
                ServerFixture.Pump(() => gc.Model.PlayerGameLevel.CurrentGameLevelId == level.Id);
                f.Change(name, a => a.LevelRefresh = DateTime.Now.AddSeconds(-300));
                // The prompts send the event's place in the level, the first unfinished one first.
                for (int i = 0; i < level.Events.Length; i++)
                {
                    // Taking the count first lets the pump wait for exactly this event's answer
                    // rather than an earlier one.
                    int count = results.Count;
                    gc.Adventure.AdventureEvent(i);
                    ServerFixture.Pump(() => results.Count == count + 1);
                    Assert.Equal(i, results.Last().EventId);
                    Assert.Equal(EventResultType.Success, results.Last().Result);
                    // A completed event pays its time at the level's rates: the event reward window's rows.
                    ServerFixture.Pump(() => rewards.Any(o => o.Context == level.Events[i].Context));
                    // For example, a level with MoneyPer 3 and an event with ActiveEventSec 20
                    // must give a first reward row of 60 under that event's Context.
                    Assert.Equal(level.MoneyPer * level.Events[i].ActiveEventSec, rewards.Last(o => o.Context == level.Events[i].Context).ViewRewards[0].Param2);
                }
                // This is a reference comparison, so only the first level template is checked for
                // the Temple menu and for achievement 1 reaching Finish.
                if (level == Templates.GameLevels[0])
                {
                    ServerFixture.Pump(() => gc.Player.IsOpenMenu(MenuTypes.Temple));
                    // 初次冒险 (完成第一关) counts the first level's boss.
                    ServerFixture.Pump(() => gc.Model.Player.AchievementRecords.Any(o => o.TemplateId == 1 && o.Status == Adventure.Client.Entity.Achievements.AchievementStatus.Finish));
                }
                // Clearing level index i makes i + 2 levels known to the client, capped at the
                // template count. With 5 levels, clearing index 0 shows 2, and clearing index 4
                // stays at 5.
                ServerFixture.Pump(() => gc.Model.PlayerGameLevel.GameLevels.Count == Math.Min(Templates.GameLevels.IndexOf(level) + 2, Templates.GameLevels.Count));
            }

            // Every fight during the run must have carried a background id.
            Assert.All(fights, o => Assert.False(string.IsNullOrEmpty(o.Result.BackgroundId)));
            // Once every level is cleared, the TradeHouse menu must be open.
            Assert.True(gc.Player.IsOpenMenu(MenuTypes.TradeHouse));
        }

        [Fact]
        public void EveryGuideTypeCountsAndTheScreensGuidesHaveSteps()
        {
            string name;
            var gc = f.NewPlayer(out name);

            // Marks every guide type as done, going through each UserGuidTypes value.
            foreach (UserGuidTypes t in Enum.GetValues(typeof(UserGuidTypes)))
                gc.Player.UpdateUserGuidStatus(t);

            // Relies on the enum's order: every value from AdvWindowClickPlayer through
            // MiningWindowLeftBtn must have a guide template.
            for (var t = UserGuidTypes.AdvWindowClickPlayer; t <= UserGuidTypes.MiningWindowLeftBtn; t++)
                Assert.Contains(Templates.UserGuidTemplate, o => o.Type == t);
            // The mining guide goes on to the dig's step, whose tile FrmGuidBase reads (矿区 and the mine list's index).
            var dig = Templates.UserGuidTemplate.First(o => o.Type == UserGuidTypes.MiningDig);
            Assert.Equal(dig.Id, Templates.UserGuidTemplate.First(o => o.Type == UserGuidTypes.AdvWindowHideMining).NextGuidId);
            Assert.StartsWith("矿区", dig.TouchAreaName);
            // With every guide marked done, the adventure-event guide must no longer trigger.
            Assert.False(gc.Player.CheckUserGuid(UserGuidTypes.AdventureEvent));
        }

        [Fact]
        public void TheFoodHireAndMiningGuidesTriggerForANewPlayer()
        {
            string name;
            var gc = f.NewPlayer(out name);

            // A fresh account must trigger each of these guides, and the failing guide's name
            // becomes the assert message.
            var guides = new[] { UserGuidTypes.AdvWindowClickEat, UserGuidTypes.HeroWindowClickEmpty, UserGuidTypes.AdvWindowHideMining, UserGuidTypes.ShowMiningWindow };
            foreach (var t in guides)
                Assert.True(gc.Player.CheckUserGuid(t), t.ToString());
        }

        /// <summary>A new account logged in after another in one game: the guides read its own level events, not the last account's.</summary>
        [Fact]
        public void SecondAccountsGuidesReadItsOwnEvents()
        {
            string name;
            var gc = f.NewPlayer(out name);
            gc.Player.IsFirstGameLevelEventOk = true; // the first event of the last account is up

            // The same GameController is reused, so the flag set above stays in its player state
            // until the second login resets it.
            gc.Login.LogOutServer();
            bool finished = false;
            // Both handlers are added before the login starts, so neither answer can be missed.
            gc.Login.SyncLoginDataFinish += (s, e) => finished = true;
            bool answered = false;
            gc.Login.LoginServerRet += (s, e) => answered = true;
            string second = ServerFixture.UniqueName("p");
            // A new unique name on the same game server creates a second, fresh account.
            gc.Login.Login("127.0.0.1", f.Host.Game.Port, second, "pw", 0);
            ServerFixture.Pump(() => answered);
            gc.Login.CreatePlayer(second, 1001);
            ServerFixture.Pump(() => finished);

            // The fresh account has finished no level event, so the flag must be false again.
            Assert.False(gc.Player.IsFirstGameLevelEventOk);
        }

        [Fact]
        public void EachLevelsEventsComeUpInTheOrderListed()
        {
            // UpdateGameLevel is private and static, so it is fetched through reflection and
            // called with a level, its template and a step of 1.
            var update = typeof(Adventure.Client.Logic.Controller.Player.PlayerController).GetMethod("UpdateGameLevel", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            foreach (var t in Templates.GameLevels)
            {
                // Builds a fresh level whose event array holds one default status for each event
                // in the template.
                var level = new Adventure.Client.Entity.Adventure.GameLevel { CompleteEvent = new Adventure.Client.Entity.Adventure.AdventureEventStatus[t.Events.Length] };
                // The client's second-by-second step: each event comes up after the one before it.
                for (int up = 0; up < t.Events.Length; up++)
                {
                    // Steps one at a time until exactly one more event has left UnActive, so only
                    // the next event to come up is checked.
                    while (level.CompleteEvent.Count(o => o != Adventure.Client.Entity.Adventure.AdventureEventStatus.UnActive) == up)
                        update.Invoke(null, new object[] { level, t, 1 });
                    // The event that came up must be the one at index up, following the order the
                    // template lists them in; the message names the level and the event.
                    Assert.True(level.CompleteEvent[up] == Adventure.Client.Entity.Adventure.AdventureEventStatus.Active, t.Title + " event " + up);
                }
            }
        }
    }
}

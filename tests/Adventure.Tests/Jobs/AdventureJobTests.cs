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

        public AdventureJobTests(ServerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void NewPlayerClearsTheFirstLevelWithWhatTheGameGave()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var results = new List<AdventureEventResultEventArgs>();
            var fights = new List<FightResultEventArgs>();
            gc.Adventure.AdventureEventResultEvent += (s, e) => results.Add(e);
            gc.Fight.FightResult += (s, e) => fights.Add(e);
            Assert.False(gc.Player.IsOpenMenu(MenuTypes.Temple));
            f.Change(name, a => a.LevelRefresh = DateTime.Now.AddSeconds(-120));

            // The prompts send the event's place in the level, the first unfinished one first.
            for (int i = 0; i < Templates.GetGameLevelTemplate(1).Events.Length; i++)
            {
                gc.Adventure.AdventureEvent(i);
                ServerFixture.Pump(() => results.Count == i + 1);
            }
            ServerFixture.Pump(() => gc.Model.PlayerGameLevel.GameLevels.Count == 2);

            Assert.Equal(new[] { 0, 1, 2 }, results.Select(o => o.EventId));
            Assert.All(results, o => Assert.Equal(EventResultType.Success, o.Result));
            Assert.All(fights, o => Assert.False(string.IsNullOrEmpty(o.Result.BackgroundId)));
            Assert.True(gc.Player.IsOpenMenu(MenuTypes.Temple));
        }

        [Fact]
        public void EveryGuideTypeCountsAndTheScreensGuidesHaveSteps()
        {
            string name;
            var gc = f.NewPlayer(out name);

            foreach (UserGuidTypes t in Enum.GetValues(typeof(UserGuidTypes)))
                gc.Player.UpdateUserGuidStatus(t);

            for (var t = UserGuidTypes.AdvWindowClickPlayer; t <= UserGuidTypes.MiningWindowLeftBtn; t++)
                Assert.Contains(Templates.UserGuidTemplate, o => o.Type == t);
            Assert.False(gc.Player.CheckUserGuid(UserGuidTypes.AdventureEvent));
        }
    }
}

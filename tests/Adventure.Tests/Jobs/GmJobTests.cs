/*
 * Exercises super-user GM commands, gift-code redemption, speed-adventure boxes and the hero level
 * cap, each on a server kept apart from the other test classes. Super-user rights are granted by
 * adding a name to Host.Game.SuperUsers under the game's Sync lock. Other server-side state is
 * read or set through f.Change, and every test waits on client events or model values with
 * ServerFixture.Pump before asserting.
 */
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Entity.Template;
using Adventure.Tests.Server;
using GameServer;
using Xunit;

namespace Adventure.Tests.Jobs
{
    /// <summary>
    /// The GM screen's commands (a super user's), pending rewards claimed from the gift button,
    /// operator gift codes and the boxes of a speed adventure, through the client's own controllers.
    /// Its own server, so its players stay out of the other tests' rankings.
    /// </summary>
    public class GmJobTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture f;

        public GmJobTests(ServerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void SuperUserRunsGmCommandsAndClaimsThePendingReward()
        {
            // This test logs in by hand instead of through NewPlayer, so the name is already a
            // super user when the login runs; IsSuperMan is checked at the end.
            var name = ServerFixture.UniqueName("gm");
            // SuperUsers is shared with the server's threads, so it is changed only while holding
            // Game.Sync.
            lock (f.Host.Game.Sync)
                f.Host.Game.SuperUsers.Add(name);
            var gc = f.Connect();
            bool logged = false, finished = false;
            gc.Login.LoginServerRet += (s, e) => logged = true;
            gc.Login.SyncLoginDataFinish += (s, e) => finished = true;
            // Logs into the fixture's local game port with a fixed password; the trailing 0 is
            // passed as the controller takes it.
            gc.Login.Login("127.0.0.1", f.Host.Game.Port, name, "pw", 0);
            ServerFixture.Pump(() => logged);
            gc.Login.CreatePlayer(name, 1001);
            ServerFixture.Pump(() => finished);
            // -1 marks that no count has been reported yet, so the wait for 3 cannot be met by a
            // default value.
            int pending = -1;
            gc.Rewards.SyncGeneralReward += (s, e) => pending = e.Count;
            // Both balances are read after login, so the later checks measure only what the
            // commands and rewards add.
            int ingot = gc.Model.Res.Ingot, money = gc.Model.Res.Money;

            // The asserts split the totals as 50 ingots from this command, plus 100 ingots, 5000
            // gold and two of item 1001 from the three rewards queued next.
            gc.System.RunGMCommand("addresource 2,50");
            gc.System.RunGMCommand("getreward 60001,50221,50222");
            // Three reward ids queue three pending rewards; claiming them all must bring the
            // reported count back to 0.
            ServerFixture.Pump(() => pending == 3);
            gc.Rewards.GetGeneralReward();
            ServerFixture.Pump(() => pending == 0);

            Assert.True(gc.Model.Player.IsSuperMan);
            Assert.Equal(ingot + 50 + 100, gc.Model.Res.Ingot);
            Assert.Equal(money + 5000, gc.Model.Res.Money);
            Assert.Equal(2, gc.Model.Bag.Items.Single(o => o.TemplateId == 1001).Num);
        }

        [Fact]
        public void GiftCodeFromTheCommandLineIsRedeemedOnce()
        {
            var code = ServerFixture.UniqueName("CODE");
            // Feeds a --giftcode option through the server's own option parser and registers each
            // parsed code. The value code=1:500;1001:2 is what the asserts read as 500 gold and
            // two of item 1001.
            foreach (var spec in ServerOptions.Parse(new[] { "--giftcode", code + "=1:500;1001:2" }).GiftCodes)
                GiftCodes.Add(spec);
            string name;
            var gc = f.NewPlayer(out name);
            var results = new System.Collections.Generic.List<GetActiveCodeRewardResults>();
            gc.GameActive.GetActiveCodeRewardReturn += (s, e) => results.Add(e.Result);
            int money = gc.Model.Res.Money;

            // A wrong code, then the right code twice, sent without waiting in between. The
            // results are expected in that order: CodeError, Success, then IsRecive for the
            // repeat.
            gc.GameActive.GetActiveCodeReward("wrong" + code);
            gc.GameActive.GetActiveCodeReward(code);
            gc.GameActive.GetActiveCodeReward(code);
            ServerFixture.Pump(() => results.Count == 3);

            Assert.Equal(new[] { GetActiveCodeRewardResults.CodeError, GetActiveCodeRewardResults.Success, GetActiveCodeRewardResults.IsRecive }, results);
            // Only the one successful redemption pays, so money rises by 500 exactly once.
            Assert.Equal(money + 500, gc.Model.Res.Money);
            Assert.Equal(2, gc.Model.Bag.Items.Single(o => o.TemplateId == 1001).Num);
        }

        [Fact]
        public void SpeedAdventureOpensTheBoxesItsHoursFill()
        {
            string name;
            var gc = f.NewPlayer(out name);
            SpeedAdventureReward reward = null;
            gc.Adventure.SpeedAdventureReward += (s, e) => reward = e.Reward;
            int top = 0;
            // VIP level 1 is set before MaxBoxes is read, so the cap matches the level the
            // speed-up runs at.
            f.Change(name, a => { a.VipLevel = 1; top = Adventures.MaxBoxes(a); });

            gc.Adventure.SpeedAdventure();
            ServerFixture.Pump(() => reward != null);

            var t = Templates.GetGameLevelTemplate(1);
            // The expected count is 7200 seconds divided by the first level's ActiveGameBoxSec,
            // capped at MaxBoxes. For example, 600 s per box gives 12, cut to top if top is
            // smaller.
            Assert.Equal(System.Math.Min(top, 7200 / t.ActiveGameBoxSec), reward.OpenGameBoxCount);
            // Every opened box must yield one Property reward, so the reward list matches the box
            // count.
            Assert.Equal(reward.OpenGameBoxCount, reward.GameBoxRewards.Count(o => o.Type == RewardEventType.Property));
            // The client's speed-adventure counter rises to 1 after the first use.
            Assert.Equal(1, gc.Model.PlayerGameLevel.SpeedAdventureCont);
            // The hours past the box cap are dropped, as the client's refresh drops them.
            int progress = int.MaxValue;
            // Reads the server's leftover box progress inside f.Change; it must be no more than
            // one box's worth of seconds.
            f.Change(name, a => progress = Adventures.Current(a).GameBoxProgress);
            Assert.True(progress <= t.ActiveGameBoxSec, progress.ToString());
        }

        [Fact]
        public void HeroAtTheLastLevelStaysThereAndTheRefreshGoesOn()
        {
            string name;
            var gc = f.NewPlayer(out name);
            lock (f.Host.Game.Sync)
                f.Host.Game.SuperUsers.Add(name);
            // The length of HeroLevels is taken as the highest level a hero can reach.
            int last = Templates.HeroLevels.Count;
            // A very large exp grant carries the single hero past the top, and the wait holds
            // until the client shows it at that level.
            gc.System.RunGMCommand("addexp 100000000");
            ServerFixture.Pump(() => gc.Model.HeroTeam.Heros.Single().Level == last);
            var levels = gc.Model.PlayerGameLevel;
            // Backdates the client's last refresh by 5 s. Afterwards the stamp must lie within the
            // last 2 s, which shows RefreshPlayer moved it even though the hero could not level
            // up.
            levels.LastRefreshTime = DogSE.Library.Time.OneServer.NowTime.AddSeconds(-5);

            gc.Player.RefreshPlayer();

            Assert.Equal(last, gc.Model.HeroTeam.Heros.Single().Level);
            Assert.True(levels.LastRefreshTime > DogSE.Library.Time.OneServer.NowTime.AddSeconds(-2));
        }
    }
}

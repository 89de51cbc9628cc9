/*
 * Drives the client's arena, artifact, FS, mining, achievement, friend and trade-task controllers
 * against a server hosted by the shared ServerFixture. Each test makes new players with NewPlayer,
 * hooks controller events to capture replies, sends requests, and blocks in ServerFixture.Pump
 * until the captured state shows the replies arrived. Between steps, f.Change edits a player's
 * server-side account by name to set resources, times or progress directly. Assertions then check
 * both the captured event args and the client model that the replies update. Membership in the
 * "GameServer" collection makes xUnit run these tests one at a time with the others in that
 * collection.
 */
using System;
using System.Linq;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Friends;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Mining;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Entity.TradeTasks;
using Adventure.Client.Entity.Character;
using GameServer;
using Xunit;
using ArenaResult = Adventure.Client.Entity.Arean.ChallengeResult;
using Ctl = Adventure.Client.Logic.Controller;
using FSEntity = Adventure.Client.Entity.FS;

namespace Adventure.Tests.Server
{
    /// <summary>One test a job of the arena, artifacts, rankings, mining, achievements, friends and trade tasks: the client's controllers against the stand-in.</summary>
    [Collection("GameServer")]
    public class CompetitionMiningAndFriendsJobTests
    {
        /// <summary>
        /// xUnit injects the collection fixture here, so one instance is shared by every test in
        /// the "GameServer" collection.
        /// </summary>
        readonly ServerFixture f;

        public CompetitionMiningAndFriendsJobTests(ServerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void ArenaOpenRefreshChallenge()
        {
            string name;
            // The account name returned through out is the key f.Change uses to reach this
            // player's server-side account.
            var gc = f.NewPlayer(out name);
            // OpenArena and the refresh each raise one SyncArena, so the pumps wait for counts 1
            // and then 2. This also keeps the refresh from being sent before the arena is open.
            int syncs = 0;
            Ctl.Arena.RefreshArenaResultEventArgs refresh = null;
            Ctl.Arena.ChallengeResultEventArgs challenge = null;
            gc.Arena.SyncArena += (s, e) => syncs++;
            gc.Arena.RefreshArenaResult += (s, e) => refresh = e;
            gc.Arena.ChallengeResult += (s, e) => challenge = e;
            // Sets ingots to exactly 100, so the assertion below can expect 100 - RefreshIngot
            // after one paid refresh.
            f.Change(name, a => a.SetRes(ResourceType.Ingot, 100));

            gc.Arena.OpenArena();
            ServerFixture.Pump(() => syncs == 1);
            // The assertion on Ingot below expects this refresh to cost RefreshIngot ingots.
            gc.Arena.RefreshArena(true);
            ServerFixture.Pump(() => refresh != null && syncs == 2);
            // The reference is kept and checked after the challenge, so the test expects the
            // challenge reply to update this same target object's IsWin.
            var target = gc.Model.Arena.Targets[0];
            gc.Arena.Challenge(target.PlayerId);
            ServerFixture.Pump(() => challenge != null);

            // The list holds as many targets as the largest TotalWinCount entry.
            Assert.Equal(GlobalTemplate.Arena.TotalWinCount.Max(), gc.Model.Arena.Targets.Count);
            Assert.Equal(Adventure.Client.Entity.Arean.RefreshArenaResult.Success, refresh.Result);
            Assert.Equal(100 - GlobalTemplate.Arena.RefreshIngot, gc.Model.Res.Ingot);
            Assert.Equal(ArenaResult.Success, challenge.Result);
            Assert.Equal(1, gc.Model.Arena.ChallengeCount);
            Assert.Equal(challenge.IsWin, target.IsWin);
        }

        [Fact]
        public void ArtifactSealsUnlockEquipAndUpgrade()
        {
            string name;
            var gc = f.NewPlayer(out name);
            // Each unlock reply adds one result, and the pump waits until all four have come back.
            var unlocks = new System.Collections.Generic.List<UnlockArtifactSealResult>();
            Ctl.Artifact.EquipArtifactResultEventArgs equip = null;
            Ctl.Artifact.UpgradeArtifactResultEventArgs upgrade = null;
            gc.Artifact.UnlockArtifactSealResult += (s, e) => unlocks.Add(e.Result);
            gc.Artifact.EquipArtifactResult += (s, e) => equip = e;
            gc.Artifact.UpgradeArtifactResult += (s, e) => upgrade = e;
            f.Change(name, a =>
            {
                // Every seal gets a count of 20 so the four unlocks are not refused for lack of
                // seals.
                a.ArtifactSeals.ForEach(o => o.Count = 20);
                a.SetRes(104, 1);
            });

            gc.Artifact.UnlockArtifactSeal(1);
            gc.Artifact.UnlockArtifactSeal(2);
            gc.Artifact.UnlockArtifactSeal(3);
            gc.Artifact.UnlockArtifactSeal(4);
            ServerFixture.Pump(() => unlocks.Count == 4);
            // The artifact put down can be taken up again; a refused equip changes nothing.
            foreach (var id in new[] { 2, 1, 3 })
            {
                // Cleared on each pass so the pump waits for this iteration's reply, not the
                // previous one.
                equip = null;
                gc.Artifact.EquipArtifact(id);
                ServerFixture.Pump(() => equip != null);
                // Artifact 2 and then artifact 1 equip successfully. Artifact 3 is refused with
                // Unlock. After the loop, 2 is back to UnLock status and 1 stays in Use.
                Assert.Equal(id == 3 ? EquipArtifactResult.Unlock : EquipArtifactResult.Success, equip.Result);
            }
            Assert.Equal(ArtifactStatusType.UnLock, gc.Model.Artifact.Status.Single(o => o.ArtifactId == 2).Status);
            // The player's HP is read before the upgrade so the gain can be compared with AddHP.
            int hp = gc.Model.HeroTeam.Heros.Single(o => o.IsPlayer).HP;
            gc.Artifact.UpgradeArtifact(0);
            ServerFixture.Pump(() => upgrade != null);

            Assert.All(unlocks, o => Assert.Equal(UnlockArtifactSealResult.Success, o));
            Assert.True(gc.Model.Artifact.SealStatus.Single(o => o.SealId == 2).IsUnlock);
            Assert.Equal(ArtifactStatusType.Use, gc.Model.Artifact.Status.Single(o => o.ArtifactId == 1).Status);
            Assert.Equal(UpgradeArtifactResult.Success, upgrade.Result);
            // The level change is waited for, not asserted at once, so the test does not depend on
            // the hero update arriving before the upgrade result event.
            ServerFixture.Pump(() => gc.Model.HeroTeam.Heros.Single(o => o.IsPlayer).WeaponLevel == 1);
            Assert.Equal(gc.Model.HeroTeam.Heros.Single(o => o.IsPlayer).HP - hp, upgrade.AddHP);
            Assert.Equal(4000, gc.Model.Res.Money);
        }

        [Fact]
        public void FengShenChallengeLeavesADefenceLogItsOwnerClaims()
        {
            string defenderName, attackerName;
            var defender = f.NewPlayer(out defenderName);
            var attacker = f.NewPlayer(out attackerName);
            Ctl.FS.SyncChallengeLogsEventArgs log = null;
            Ctl.FS.ChallengeResultEventArgs challenge = null;
            Ctl.FS.GetChallengeLogRewardEventArgs claim = null;
            // One counter serves both clients; pumping to 1 and then 2 finishes the defender's
            // OpenFS before the attacker's starts.
            int synced = 0;
            defender.FS.SyncFSData += (s, e) => synced++;
            attacker.FS.SyncFSData += (s, e) => synced++;
            // Only Add syncs are kept, so log holds the entry the challenge creates and not a full
            // list sync.
            defender.FS.SyncChallengeLogs += (s, e) => { if (e.SyncType == SyncType.Add) log = e; };
            attacker.FS.ChallengeRet += (s, e) => challenge = e;
            defender.FS.GetChallengeLogRewardRet += (s, e) => claim = e;

            defender.FS.OpenFS();
            ServerFixture.Pump(() => synced == 1);
            attacker.FS.OpenFS();
            ServerFixture.Pump(() => synced == 2);
            int rank = defender.Model.FSPlayer.Rank;
            // The attacker's list of opponents must show the defender at the defender's own rank
            // before that rank can be challenged.
            Assert.Contains(attacker.Model.FSPlayer.FightPlayers, o => o.Rank == rank && o.PlayerId == defender.Model.Player.Id);
            attacker.FS.Challenge(rank);
            ServerFixture.Pump(() => challenge != null && log != null);
            // Money is read before the claim so the reward can be seen as an increase.
            int money = defender.Model.Res.Money;
            defender.FS.GetChallengeLogReward(log.Logs[0].LogId);
            ServerFixture.Pump(() => claim != null);

            Assert.Equal(FSEntity.ChallengeResult.Success, challenge.Result);
            Assert.Equal(attacker.Model.Player.Id, log.Logs[0].PlayerId);
            Assert.Equal(challenge.IsWin, log.Logs[0].ChallengeWin);
            // A win gives the attacker the defender's rank. A loss leaves the attacker one place
            // below: with a defender at rank 5, a loss keeps the attacker at 6.
            Assert.Equal(challenge.IsWin ? rank : rank + 1, attacker.Model.FSPlayer.Rank);
            Assert.Equal(FSEntity.GetChallengeLogRewardResultType.Success, claim.Result);
            Assert.True(defender.Model.FSPlayer.BeChallengeLogs[0].IsGetReward);
            Assert.True(defender.Model.Res.Money > money);
        }

        [Fact]
        public void MiningSyncDigAndPickOre()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var mm = gc.MiningMap;
            Ctl.MiningMap.DigEventArgs dig = null;
            Ctl.MiningMap.PickOreEventArgs pick = null;
            bool synced = false;
            mm.SyncMiningMapEvent += (s, e) => synced = true;
            mm.DigEvent += (s, e) => dig = e;
            mm.PickOreEvent += (s, e) => pick = e;

            // The column is the middle of the map width and the row is 1, the tile checked for
            // ore.
            byte x = (byte)(GlobalTemplate.MiningMap.MiningMapWidth / 2), y = 1;
            TileTemplate ore = null;
            // The map is rebuilt until that tile holds ore; the assertion ends the search after
            // 100 tries.
            for (int i = 0; ore == null; i++)
            {
                Assert.True(i < 100, "no ore next to the entrance");
                synced = false;
                // The first pass fetches the current map; later passes request a reset to get a
                // new layout.
                if (i == 0)
                    mm.SyncMiningMapRequest();
                else
                    mm.ResetMiningMapRequest(true);
                ServerFixture.Pump(() => synced);
                ore = Templates.GetTileTemplate(gc.Model.MiningMap.MapData[x, y].TileId);
                // A tile counts as ore only if its RelationId is at least ResourceType.OreMin;
                // lower values are discarded and the loop tries again.
                if (ore != null && ore.RelationId < ResourceType.OreMin)
                    ore = null;
            }
            // The pick count is read before digging so the dig's cost of one pick can be checked.
            int picks = gc.Model.MiningMap.MiningPickNum;
            mm.DigRequest(x, y, false);
            ServerFixture.Pump(() => dig != null);
            // The dig's start is moved back one hour and pick recovery is set to now, so the
            // server treats the dig as far enough along for the ore to be picked.
            f.Change(name, a => { a.Mining.Digging.StartTime -= TimeSpan.TicksPerHour; a.Mining.PickRecovered = DateTime.Now; });
            mm.PickOreRequest(x, y);
            ServerFixture.Pump(() => pick != null);

            Assert.Equal(DigResult.Normal, dig.Result);
            Assert.Equal(picks - 1, gc.Model.MiningMap.MiningPickNum);
            Assert.Equal(PickOreResult.Success, pick.Result);
            Assert.Equal(ore.RelationId, pick.ResId);
            Assert.Equal(ore.RelationNum, pick.ResCount);
            // A picked tile is cleared to TileId 0, but this may reach the model after the pick
            // event, so it is pumped for.
            ServerFixture.Pump(() => gc.Model.MiningMap.MapData[x, y].TileId == 0);
        }

        [Fact]
        public void AchievementsListAndReward()
        {
            string name;
            var gc = f.NewPlayer(out name);
            bool synced = false;
            Ctl.Achievement.RecieveAchievementsEventArgs reward = null;
            gc.Achievement.SyncAchievementsEvent += (s, e) => synced = true;
            gc.Achievement.RecieveAchievementsEvent += (s, e) => reward = e;
            // The template is chosen so it both exists at player creation and advances on
            // ChallengePlayer.
            var t = Templates.AchievementTemplate.First(o => o.ActiveType == ActiveTypes.CreatePlayer && o.ConditionType == ConditionTypes.ChallengePlayer);

            gc.Achievement.GetAchievements();
            ServerFixture.Pump(() => synced);
            // Progress by the full ConditionCount completes the achievement in one step.
            f.Change(name, a => Achievements.Progress(a, ConditionTypes.ChallengePlayer, 0, t.ConditionCount));
            // The flag is reset so the second fetch's sync is awaited and not the first one's.
            synced = false;
            gc.Achievement.GetAchievements();
            ServerFixture.Pump(() => synced);
            // The status is captured before claiming, so it shows Finish rather than the state
            // after the reward.
            var finished = gc.Model.Player.AchievementRecords.Single(o => o.TemplateId == t.Id).Status;
            gc.Achievement.RecieveAchievementReward(t.Id);
            ServerFixture.Pump(() => reward != null);

            // One record exists for each template whose ActiveType is CreatePlayer.
            Assert.Equal(Templates.AchievementTemplate.Count(o => o.ActiveType == ActiveTypes.CreatePlayer), gc.Model.Player.AchievementRecords.Count);
            Assert.Equal(RecieveAchievementsResult.Success, reward.Result);
            Assert.Equal(AchievementStatus.Finish, finished);
            ServerFixture.Pump(() => gc.Model.Res.Money == 5100);
        }

        [Fact]
        public void FriendsInviteAcceptAndGift()
        {
            string n1, n2;
            var a = f.NewPlayer(out n1);
            var b = f.NewPlayer(out n2);
            Ctl.Friend.InviteFriendsEventArgs invited = null;
            Ctl.Friend.InviteFriendsByOtherEventArgs invitedByOther = null;
            Ctl.Friend.AcceptFriendsInvitEventArgs accepted = null;
            Ctl.Friend.SendGiftEventArgs sent = null;
            Ctl.Friend.ReceiveGiftEventArgs received = null;
            Ctl.Friend.GetGiftResultEventArgs opened = null;
            a.Friend.InviteFriendsResult += (s, e) => invited = e;
            b.Friend.InviteFriendsByOtherResult += (s, e) => invitedByOther = e;
            b.Friend.AcceptFriendsInvitEvent += (s, e) => accepted = e;
            a.Friend.SendGiftResult += (s, e) => sent = e;
            b.Friend.RecieveGift += (s, e) => received = e;
            b.Friend.GetGiftResult += (s, e) => opened = e;

            a.Friend.InviteFriends(b.Model.Player.Id);
            // The invite produces a result for the sender and a notice for the receiver; both are
            // awaited.
            ServerFixture.Pump(() => invited != null && invitedByOther != null);
            b.Friend.AcceptFriendsInvit(new[] { a.Model.Player.Id });
            // Acceptance is complete only when both players' friend lists hold one entry each.
            ServerFixture.Pump(() => accepted != null && a.Model.Player.Friend.GameFriends.Count == 1 && b.Model.Player.Friend.GameFriends.Count == 1);
            // No gift is claimable before one is sent; the check after SendGift shows the gift is
            // what changes this.
            Assert.False(b.Model.Player.Friend.GameFriends.Single().CanGetGiftToday);
            a.Friend.SendGift(new[] { b.Model.Player.Id });
            ServerFixture.Pump(() => sent != null && received != null);
            Assert.True(b.Model.Player.Friend.GameFriends.Single().CanGetGiftToday);
            b.Friend.GetGift(new[] { a.Model.Player.Id });
            ServerFixture.Pump(() => opened != null);

            Assert.Equal(InviteFriendResult.Success, invited.Result);
            Assert.Equal(a.Model.Player.Id, invitedByOther.Player.PlayerId);
            Assert.Equal(new[] { a.Model.Player.Id }, accepted.SuccessPlayerIds);
            Assert.Equal(b.Model.Player.Id, a.Model.Player.Friend.GameFriends.Single().Player.PlayerId);
            Assert.Equal(SendGiftResults.Success, sent.Result);
            // One gift gives an intimacy of 1.
            Assert.Equal(1, received.Friend.Player.Intimacy);
            Assert.Equal(GetGiftResult.Success, opened.Result);
            Assert.Single(opened.Friends);
        }

        [Fact]
        public void TradeTaskHandOver()
        {
            string name;
            var gc = f.NewPlayer(out name);
            // Nullable, so null means no unlock reply has come yet.
            UnlockTradeTaskResult? unlock = null;
            bool synced = false;
            Ctl.TradeTask.HandOverTradeTaskEventArgs handOver = null;
            gc.TradeTask.UnlockTradeTaskEvent += (s, e) => unlock = e.Result;
            gc.TradeTask.TradeOrdersEvent += (s, e) => synced = true;
            gc.TradeTask.HandOverTradeTaskEvent += (s, e) => handOver = e;

            gc.TradeTask.UnlockTradeTaskRequest();
            ServerFixture.Pump(() => unlock != null);
            gc.TradeTask.SyncOrders();
            ServerFixture.Pump(() => synced);
            // The order is kept by reference; the Status assertion expects the hand-over reply to
            // update this same object.
            var order = gc.Model.Player.TradeTasks.Orders[0];
            // The player is given exactly the resource and count the order needs.
            f.Change(name, a => a.SetRes(order.NeedResId, order.NeedResCount));
            int money = gc.Model.Res.Money;
            gc.TradeTask.HandOverTradeTask(1);
            ServerFixture.Pump(() => handOver != null);

            Assert.Equal(UnlockTradeTaskResult.Success, unlock);
            Assert.Equal(3, gc.Model.Player.TradeTasks.Orders.Length);
            Assert.Equal(HandOverTradeTaskResult.Success, handOver.Result);
            Assert.Equal(OrderStatus.Recieve, order.Status);
            // The reward lands as money equal to the old amount plus RewardResCount, and it is
            // pumped for because it may arrive after the hand-over event.
            ServerFixture.Pump(() => gc.Model.Res.Money == money + order.RewardResCount);
        }
    }
}

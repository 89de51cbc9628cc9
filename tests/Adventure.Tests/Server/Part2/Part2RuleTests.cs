using System;
using System.Linq;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Arean;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.FS;
using Adventure.Client.Entity.Friends;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Mining;
using Adventure.Client.Entity.TradeTasks;
using Adventure.Client.Logic.Controller;
using Ctl = Adventure.Client.Logic.Controller;
using Xunit;
using ArenaResult = Adventure.Client.Entity.Arean.ChallengeResult;
using FSResult = Adventure.Client.Entity.FS.ChallengeResult;

namespace Adventure.Tests.Server.Part2
{
    /// <summary>The rules and failure results of the part-2 features, one test per feature.</summary>
    [Collection("GameServer")]
    public class Part2RuleTests
    {
        readonly ServerFixture f;
        string name;
        GameController gc;

        public Part2RuleTests(ServerFixture fixture)
        {
            f = fixture;
            gc = f.NewPlayer(out name);
            f.Change(name, o => o.SetRes(ResourceType.Ingot, 0));
        }

        /// <summary>Subscribes, sends and pumps until the event has arrived; returns its result.</summary>
        static T Ask<T>(Action<EventHandler<T>> subscribe, Action send) where T : EventArgs
        {
            T got = null;
            subscribe((s, e) => got = got ?? e);
            send();
            ServerFixture.Pump(() => got != null);
            return got;
        }

        [Fact]
        public void ArenaChallengeRefreshAndRewardRules()
        {
            var a = gc.Arena;
            Ask<Ctl.Arena.SyncArenaEventArgs>(h => a.SyncArena += h, a.OpenArena);
            int id = gc.Model.Arena.Targets[0].PlayerId;
            Func<int, ArenaResult> challenge = pid => Ask<Ctl.Arena.ChallengeResultEventArgs>(h => a.ChallengeResult += h, () => a.Challenge(pid)).Result;
            Func<bool, RefreshArenaResult> refresh = ingot => Ask<Ctl.Arena.RefreshArenaResultEventArgs>(h => a.RefreshArenaResult += h, () => a.RefreshArena(ingot)).Result;

            Assert.Equal(ArenaResult.NoFindPlayer, challenge(int.MaxValue));
            f.Change(name, o => o.ArenaTargets[0].IsWin = true);
            Assert.Equal(ArenaResult.IsChallenged, challenge(id));
            f.Change(name, o => o.ArenaChallengeCount = Adventure.Client.Entity.Template.Global.GlobalTemplate.Arena.MaxChallengeCount);
            Assert.Equal(ArenaResult.NoChallengeCount, challenge(gc.Model.Arena.Targets[1].PlayerId));
            Assert.Equal(RefreshArenaResult.NoIngot, refresh(true));
            Assert.Equal(RefreshArenaResult.Fail, refresh(false));

            f.Change(name, o => o.ArenaRewards[0] = ArenaRewardStatus.Active);
            Ask<Ctl.Arena.CanRecieveArenaRewardResultEventArgs>(h => a.CanRecieveArenaRewardResult += h, () => a.RecieveArenaReward(0));
            Ask<Ctl.Arena.CanRecieveArenaRewardResultEventArgs>(h => a.CanRecieveArenaRewardResult += h, () => a.RecieveArenaReward(0));
            Assert.Equal(ArenaRewardStatus.Recieve, gc.Model.Arena.RewardRecords[0]);
            Assert.All(gc.Model.Artifact.SealStatus, o => Assert.Equal(1, o.Count));
        }

        [Fact]
        public void ArtifactRules()
        {
            var a = gc.Artifact;
            Func<int, UnlockArtifactSealResult> unlock = id => Ask<Ctl.Artifact.UnlockArtifactSealEventArgs>(h => a.UnlockArtifactSealResult += h, () => a.UnlockArtifactSeal(id)).Result;
            Func<int, UpgradeArtifactResult> upgrade = ingot => Ask<Ctl.Artifact.UpgradeArtifactResultEventArgs>(h => a.UpgradeArtifactResult += h, () => a.UpgradeArtifact(ingot)).Result;

            Assert.Equal(UnlockArtifactSealResult.Fail, unlock(999));
            Assert.Equal(UnlockArtifactSealResult.CountNotEnought, unlock(1));
            Assert.Equal(EquipArtifactResult.Unlock, Ask<Ctl.Artifact.EquipArtifactResultEventArgs>(h => a.EquipArtifactResult += h, () => a.EquipArtifact(1)).Result);
            Assert.Equal(UpgradeArtifactResult.NoUnlockArtifact, upgrade(0));
            f.Change(name, o => o.ArtifactSeals[0].Count = 100);
            unlock(1);
            Assert.Equal(UnlockArtifactSealResult.IsUnlock, unlock(1));

            // The ore the first level lacks (one 104, forge price 2) may be paid for in ingots.
            f.Change(name, o => o.Artifacts[0].Status = ArtifactStatusType.UnLock);
            Assert.Equal(UpgradeArtifactResult.NoResouce, upgrade(1));
            Assert.Equal(UpgradeArtifactResult.NoIngot, upgrade(2));
            f.Change(name, o => o.SetRes(ResourceType.Ingot, 2));
            Assert.Equal(UpgradeArtifactResult.Success, upgrade(2));
            ServerFixture.Pump(() => gc.Model.Res.Ingot == 0 && gc.Model.Res.Money == 4000);
        }

        [Fact]
        public void FengShenRules()
        {
            var fs = gc.FS;
            Ask<EventArgs>(h => fs.SyncFSData += (o, e) => h(o, e), fs.OpenFS);
            Func<AddChallengeNumResult> add = () => Ask<Ctl.FS.AddChallengeNumResultEventArgs>(h => fs.AddChallengeNumRet += h, fs.AddChallengeNum).Result;
            Func<RecieveFSRankRewardResultType> rank = () => Ask<Ctl.FS.RecieveFSRankRewardResultEventArgs>(h => fs.RecieveFSRankRewardRet += h, fs.RecieveFSRankReward).Result;
            Func<int, GetChallengeLogRewardResultType> log = id => Ask<Ctl.FS.GetChallengeLogRewardEventArgs>(h => fs.GetChallengeLogRewardRet += h, () => fs.GetChallengeLogReward(id)).Result;

            Assert.Equal(FSResult.NoFindPlayer, Ask<Ctl.FS.ChallengeResultEventArgs>(h => fs.ChallengeRet += h, () => fs.Challenge(gc.Model.FSPlayer.Rank)).Result);
            Assert.Equal(AddChallengeNumResult.HasChallengeCount, add());
            f.Change(name, o => o.FSLessChallengeCount = 0);
            Assert.Equal(AddChallengeNumResult.NotEnoughVipLevel, add());
            f.Change(name, o => o.VipLevel = 1);
            Assert.Equal(AddChallengeNumResult.NoIngot, add());
            Assert.Equal(RecieveFSRankRewardResultType.Success, rank());
            Assert.Equal(RecieveFSRankRewardResultType.IsReward, rank());
            Assert.Equal(GetChallengeLogRewardResultType.Fail, log(-1));
            f.Change(name, o => o.FSDefenceLogs.Add(new FSChallengeLog { LogId = -2, AfterRank = 1, LogTime = DateTime.Now.AddDays(-8) }));
            Assert.Equal(GetChallengeLogRewardResultType.LogExpire, log(-2));
        }

        [Fact]
        public void MiningRules()
        {
            var mm = gc.MiningMap;
            Ask<EventArgs>(h => mm.SyncMiningMapEvent += h, mm.SyncMiningMapRequest);
            byte x = (byte)(Adventure.Client.Entity.Template.Global.GlobalTemplate.MiningMap.MiningMapWidth / 2);
            Func<byte, byte, DigResult> dig = (cx, cy) => Ask<Ctl.MiningMap.DigEventArgs>(h => mm.DigEvent += h, () => mm.DigRequest(cx, cy, false)).Result;

            Assert.Equal(DigResult.NotFind, dig(0, 200));
            Assert.Equal(DigResult.HasDigged, dig(x, 0));
            Assert.Equal(DigResult.HasNoLink, dig(x, 2));
            f.Change(name, o => { o.Mining.PickNum = 0; o.Mining.PickRecovered = DateTime.Now; });
            Assert.Equal(DigResult.LessMiningPickNum, dig((byte)(x - 1), 0));
            Assert.Equal(PickOreResult.NotFind, Ask<Ctl.MiningMap.PickOreEventArgs>(h => mm.PickOreEvent += h, () => mm.PickOreRequest(x, 1)).Result);
            Assert.Equal(UseDetonatorResult.NotFind, Ask<Ctl.MiningMap.UseDetonatorResultEventArgs>(h => mm.UseDetonatorResultEvent += h, mm.UseDetonator).Result);
            Func<Ctl.MiningMap.UseMiningToolkitResultEventArgs> kit = () => Ask<Ctl.MiningMap.UseMiningToolkitResultEventArgs>(h => mm.UseMiningToolkitResultEvent += h, mm.UseMiningToolkit);
            Assert.Equal(UseMiningToolkitResult.LessMiningToolkit, kit().Result);
            f.Change(name, o => o.SetRes(ResourceType.MiningToolkit, 1));
            var used = kit();
            Assert.Equal(UseMiningToolkitResult.Success, used.Result);
            Assert.Equal(Adventure.Client.Entity.Template.Global.GlobalTemplate.MiningMap.MiningToolkitAddNum, used.MiningPickNum);
            Assert.Equal(BuyDigToolsResult.LessIngot, Ask<Ctl.MiningMap.BuyDigToolsResultEventArgs>(h => mm.BuyDigToolsResultEvent += h, () => mm.BuyDigTools(ResourceType.Detonator, 1)).Result);
            Assert.Equal(AddDiggingProxyResult.LessDigDepth, Ask<Ctl.MiningMap.AddDiggingProxyResultEventArgs>(h => mm.AddDiggingProxyResultEvent += h, () => mm.AddDiggingProxy(3)).Result);
        }

        [Fact]
        public void AchievementRules()
        {
            var ac = gc.Achievement;
            Func<int, RecieveAchievementsResult> recieve = id => Ask<Ctl.Achievement.RecieveAchievementsEventArgs>(h => ac.RecieveAchievementsEvent += h, () => ac.RecieveAchievementReward(id)).Result;
            var t = Adventure.Client.Entity.Template.Templates.AchievementTemplate.First(o => o.ActiveType == ActiveTypes.CreatePlayer && o.NextId > 0);

            Assert.Equal(RecieveAchievementsResult.NoFind, recieve(999));
            Assert.Equal(RecieveAchievementsResult.NoActive, recieve(t.NextId));
            Assert.Equal(RecieveAchievementsResult.NoFinish, recieve(t.Id));
            f.Change(name, o => GameServer.Achievements.Progress(o, t.ConditionType, t.ConditionId, t.ConditionCount));
            Assert.Equal(RecieveAchievementsResult.Success, recieve(t.Id));
            Assert.Equal(RecieveAchievementsResult.HasRecieve, recieve(t.Id));
            Assert.Equal(RecieveAchievementsResult.NoFinish, recieve(t.NextId));
        }

        [Fact]
        public void FriendRules()
        {
            string other;
            var b = f.NewPlayer(out other);
            var fr = gc.Friend;
            int me = gc.Model.Player.Id, him = b.Model.Player.Id;
            Func<int, InviteFriendResult> invite = id => Ask<Ctl.Friend.InviteFriendsEventArgs>(h => fr.InviteFriendsResult += h, () => fr.InviteFriends(id)).Result;
            Func<SendGiftResults> gift = () => Ask<Ctl.Friend.SendGiftEventArgs>(h => fr.SendGiftResult += h, () => fr.SendGift(new[] { him })).Result;

            Assert.Equal(InviteFriendResult.NotFind, invite(me));
            Assert.Equal(SendGiftResults.NotFriend, gift());
            Assert.Equal(InviteFriendResult.Success, invite(him));
            Assert.Equal(InviteFriendResult.HaveInvited, invite(him));
            Ask<Ctl.Friend.AcceptFriendsInvitEventArgs>(h => b.Friend.AcceptFriendsInvitEvent += h, () => b.Friend.AcceptFriendsInvit(new[] { me }));
            ServerFixture.Pump(() => gc.Model.Player.Friend.GameFriends.Count == 1);
            Assert.Equal(InviteFriendResult.AlreadyFriend, invite(him));
            Assert.Equal(SendGiftResults.Success, gift());
            Assert.Equal(SendGiftResults.HaveSend, gift());
            Assert.Equal(GetGiftResult.NotFind, Ask<Ctl.Friend.GetGiftResultEventArgs>(h => fr.GetGiftResult += h, () => fr.GetGift(new[] { him })).Result);
            Func<FightWithFriendResult> fight = () => Ask<Ctl.Friend.FightWithFriendEventArgs>(h => fr.FightWithFriendResult += h, () => fr.FightWithFriend(him)).Result;
            Assert.Equal(FightWithFriendResult.Success, fight());
            Assert.Equal(FightWithFriendResult.HaveFight, fight());
            Func<int, GetInviteRewardResultTypes> reward = n => Ask<Ctl.Friend.GetInviteRewardResultEventARgs>(h => fr.GetInviteRewardResult += h, () => fr.GetInviteReward(n)).Result;
            Assert.Equal(GetInviteRewardResultTypes.Success, reward(1));
            Assert.Equal(GetInviteRewardResultTypes.IsGet, reward(1));
            Assert.Equal(GetInviteRewardResultTypes.NoActive, reward(3));
        }

        [Fact]
        public void TradeTaskRules()
        {
            var tt = gc.TradeTask;
            Func<int, HandOverTradeTaskResult> hand = i => Ask<Ctl.TradeTask.HandOverTradeTaskEventArgs>(h => tt.HandOverTradeTaskEvent += h, () => tt.HandOverTradeTask(i)).Result;
            Func<bool, ReCreateOrdersResult> recreate = ingot => Ask<Ctl.TradeTask.ReCreateOrdersEventArgs>(h => tt.ReCreateOrdersEvent += h, () => tt.ReCreateOrders(ingot)).Result;
            Func<UnlockTradeTaskResult> unlock = () => Ask<Ctl.TradeTask.UnlockTradeTaskEventArgs>(h => tt.UnlockTradeTaskEvent += h, tt.UnlockTradeTaskRequest).Result;

            Assert.Equal(ReCreateOrdersResult.Fail, recreate(true));
            Assert.Equal(HandOverTradeTaskResult.Fail, hand(1));
            Assert.Equal(UnlockTradeTaskResult.Success, unlock());
            Assert.Equal(UnlockTradeTaskResult.HasUnlock, unlock());
            Assert.Equal(ReCreateOrdersResult.Cooling, recreate(false));
            Assert.Equal(ReCreateOrdersResult.NotEnough, recreate(true));
            f.Change(name, o => o.SetRes(ResourceType.Ingot, 10));
            Assert.Equal(ReCreateOrdersResult.Success, recreate(true));
            Assert.Equal(HandOverTradeTaskResult.NotEnough, hand(1));
            Assert.Equal(HandOverTradeTaskResult.NotEnough, hand(4));
            Assert.Equal(HandOverTradeTaskResult.NotFind, hand(9));
            f.Change(name, o => o.TradeOrders.Orders.ToList().ForEach(x => o.AddRes(x.NeedResId, x.NeedResCount)));
            Assert.All(new[] { 1, 2, 3 }, i => Assert.Equal(HandOverTradeTaskResult.Success, hand(i)));
            Assert.Equal(HandOverTradeTaskResult.HasHandOver, hand(1));
            Assert.Equal(HandOverTradeTaskResult.Success, hand(4));
            Assert.Equal(HandOverTradeTaskResult.HasRecieve, hand(4));
        }
    }
}

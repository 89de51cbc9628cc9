// Stand-in for the game's server: the FengShen ladder (29xx).
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.FS;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using DogSE.Client.Core.Net;

namespace GameServer
{
    /// <summary>
    /// One ladder of the server's players, joined at the bottom on first opening. A player may
    /// challenge the GlobalFS.MaxChallengePlayerNum ranks above (the top player those below),
    /// that many times a day; a win over a better rank swaps the two, a new best rank pays the
    /// ranks gained in ingots. The defender gets a log, whose reward is a tenth of the rank
    /// reward (fsrankreward) for the rank it left the defender at, within seven days. The rank
    /// reward is paid once a day for the rank held when the day began.
    /// </summary>
    class FSFeature : IFeature
    {
        const int MaxLogs = 20;
        readonly List<Account> ladder = new List<Account>();
        int lastLogId;
        Server server;

        public void Register(Server server)
        {
            this.server = server;
            server.Register(2900, (s, a, r) =>
            {
                Roll(a);
                Sync(a);
                a.Send(2913, w =>
                {
                    w.Write((byte)SyncType.First);
                    w.Write(a.FSDefenceLogs.Count);
                    foreach (var l in a.FSDefenceLogs)
                        Write(w, l);
                });
            });
            server.Register(2902, Challenge);
            server.Register(2904, (s, a, r) =>
            {
                Roll(a);
                var targets = Targets(a);
                s.Send(2905, w =>
                {
                    w.Write((byte)RefreshFSResult.Success);
                    w.Write(targets.Count);
                    foreach (var t in targets)
                        Write(w, t);
                });
            });
            server.Register(2906, (s, a, r) =>
            {
                Roll(a);
                var row = RankReward(a.FSRewardRank);
                var result = a.FSRewardTaken ? RecieveFSRankRewardResultType.IsReward : row == null ? RecieveFSRankRewardResultType.Fail : RecieveFSRankRewardResultType.Success;
                if (result == RecieveFSRankRewardResultType.Success)
                {
                    a.FSRewardTaken = true;
                    Rewards.Give(a, Pay(row, 1), row.RankTitle);
                }
                s.Send(2907, w => w.Write((byte)result));
            });
            server.Register(2908, (s, a, r) =>
            {
                Roll(a);
                var costs = GlobalTemplate.FS.AddChallengeNumCost;
                var result = AddChallengeNumResult.Success;
                if (a.FSLessChallengeCount > 0)
                    result = AddChallengeNumResult.HasChallengeCount;
                else if (a.FSTodayBuyCount >= a.Vip.DayofAddFSChallengeCount || costs.Length == 0)
                    result = AddChallengeNumResult.NotEnoughVipLevel;
                else if (!a.TakeRes(ResourceType.Ingot, costs[Math.Min(a.FSTodayBuyCount, costs.Length - 1)]))
                    result = AddChallengeNumResult.NoIngot;
                if (result == AddChallengeNumResult.Success)
                {
                    a.FSTodayBuyCount++;
                    a.FSLessChallengeCount += GlobalTemplate.FS.MaxChallengePlayerNum;
                }
                s.Send(2910, w => { w.Write((byte)result); w.Write(a.FSLessChallengeCount); w.Write(a.FSTodayBuyCount); });
            });
            server.Register(2911, (s, a, r) =>
            {
                int id = r.ReadInt32();
                var log = a.FSDefenceLogs.FirstOrDefault(o => o.LogId == id);
                var result = log == null ? GetChallengeLogRewardResultType.Fail
                           : log.IsGetReward ? GetChallengeLogRewardResultType.IsReward
                           : log.LogTime < DateTime.Now.AddDays(-7) ? GetChallengeLogRewardResultType.LogExpire
                           : GetChallengeLogRewardResultType.Success;
                if (result == GetChallengeLogRewardResultType.Success)
                {
                    log.IsGetReward = true;
                    var row = RankReward(log.AfterRank);
                    if (row != null)
                        Rewards.Give(a, Pay(row, 10), row.RankTitle);
                }
                s.Send(2912, w => { w.Write((byte)result); w.Write(id); });
            });
        }

        static FSRankRewardTemplate RankReward(int rank)
        {
            return Templates.FSRankRewardTemplates.FirstOrDefault(o => o.MinRank <= rank && rank <= o.MaxRank);
        }

        /// <summary>The row's rewards (resource ids and amounts) divided by divisor, at least 1 each.</summary>
        static List<ViewReward> Pay(FSRankRewardTemplate row, int divisor)
        {
            var list = new List<ViewReward>();
            for (int i = 0; i < row.IconIds.Count && i < row.Num.Count; i++)
                list.Add(new ViewReward { Type = RewardEventType.Property, Param1 = row.IconIds[i], Param2 = Math.Max(1, row.Num[i] / divisor) });
            return list;
        }

        int Rank(Account a)
        {
            return ladder.IndexOf(a) + 1;
        }

        /// <summary>Joins the ladder and gives the day's challenges and rank reward when due.</summary>
        void Roll(Account a)
        {
            if (!ladder.Contains(a))
            {
                ladder.Add(a);
                a.FSHeightRank = Rank(a);
            }
            if (a.FSDay != DateTime.Today)
            {
                a.FSDay = DateTime.Today;
                a.FSLessChallengeCount = GlobalTemplate.FS.MaxChallengePlayerNum;
                a.FSTodayBuyCount = 0;
            }
            if (a.FSNextRankReward <= DateTime.Now)
            {
                a.FSRewardRank = Rank(a);
                a.FSRewardTaken = false;
                a.FSNextRankReward = FeatureHelpers.NextDay();
            }
        }

        List<FightTarget> Targets(Account a)
        {
            int rank = Rank(a), n = GlobalTemplate.FS.MaxChallengePlayerNum;
            int first = rank == 1 ? 2 : Math.Max(1, rank - n), last = rank == 1 ? n + 1 : rank - 1;
            var list = new List<FightTarget>();
            for (int i = first; i <= last && i <= ladder.Count; i++)
            {
                var o = ladder[i - 1];
                list.Add(new FightTarget { PlayerId = o.PlayerId, PlayerName = o.PlayerName, IconId = FeatureHelpers.IconOf(o), HP = Heroes.TeamHp(o), Rank = i });
            }
            return list;
        }

        static void Write(PacketWriter w, FightTarget t)
        {
            w.Write(t.PlayerId);
            w.WriteUTF8Null(t.PlayerName ?? "");
            w.Write(t.IconId);
            w.Write(t.HP);
            w.Write(t.Rank);
        }

        static void Write(PacketWriter w, FSChallengeLog l)
        {
            w.Write(l.LogId);
            w.Write(l.PlayerId);
            w.WriteUTF8Null(l.Name ?? "");
            w.Write(l.IconId);
            w.Write(l.ChallengeWin);
            w.Write(l.Level);
            w.Write(l.BeforeRank);
            w.Write(l.AfterRank);
            w.Write(l.IsGetReward);
            w.Write(l.LogTime.Ticks);
        }

        void Sync(Account a)
        {
            var targets = Targets(a);
            a.Send(2901, w =>
            {
                w.Write(a.FSHeightRank);
                w.Write(Rank(a));
                w.Write(a.FSLessChallengeCount);
                w.Write(a.FSTodayBuyCount);
                w.Write(a.FSRewardTaken);
                w.Write(a.FSRewardRank);
                w.Write(targets.Count);
                foreach (var t in targets)
                    Write(w, t);
                w.Write(a.FSNextRankReward.Ticks);
            });
        }

        void Challenge(Session s, Account a, PacketReader r)
        {
            int rank = r.ReadInt32();
            Roll(a);
            var other = rank >= 1 && rank <= ladder.Count ? ladder[rank - 1] : null;
            var result = other == null || other == a ? ChallengeResult.NoFindPlayer
                       : a.FSLessChallengeCount <= 0 ? ChallengeResult.NoChallengeCount
                       : ChallengeResult.Success;
            bool win = false;
            if (result == ChallengeResult.Success)
            {
                var fight = Fights.Run(server, Fights.TeamOf(a), Fights.TeamOf(other));
                Fights.Send(s, FightType.AreanPK, fight);
                win = fight.IsLeftWin;
                a.FSLessChallengeCount--;
                int mine = Rank(a);
                if (win && rank < mine)
                {
                    ladder[rank - 1] = a;
                    ladder[mine - 1] = other;
                }
                var log = new FSChallengeLog
                {
                    LogId = ++lastLogId, PlayerId = a.PlayerId, Name = a.PlayerName, IconId = FeatureHelpers.IconOf(a),
                    ChallengeWin = win, Level = FeatureHelpers.LevelOf(a), BeforeRank = rank, AfterRank = Rank(other), LogTime = DateTime.Now,
                };
                other.FSDefenceLogs.Insert(0, log);
                if (other.FSDefenceLogs.Count > MaxLogs)
                    other.FSDefenceLogs.RemoveAt(MaxLogs);
                other.Send(2913, w => { w.Write((byte)SyncType.Add); w.Write(1); Write(w, log); });
                Achievements.Progress(a, ConditionTypes.ChallengePlayer, 0, 1);
                if (win)
                    Achievements.Progress(a, ConditionTypes.WinPlayer, 0, 1);
            }
            int now = Rank(a);
            s.Send(2903, w => { w.Write((byte)result); w.Write(now); w.Write(win); });
            if (result != ChallengeResult.Success)
                return;
            if (now < a.FSHeightRank)
            {
                int old = a.FSHeightRank, ingot = old - now;
                a.FSHeightRank = now;
                a.AddRes(ResourceType.Ingot, ingot);
                s.Send(2914, w => { w.Write(now); w.Write(old); w.Write(ingot); });
            }
            Sync(a);
            if (other.Session != null)
                Sync(other);
        }
    }
}

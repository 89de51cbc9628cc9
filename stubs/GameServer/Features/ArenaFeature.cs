// Stand-in for the game's server: arena (26xx) and artifacts (27xx), ids from the client's Cmd table.
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Arean;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Logic.Controller;
using DogSE.Client.Core.Net;

namespace GameServer
{
    /// <summary>
    /// Arena: a daily round of opponents (other players first, then machine teams named after
    /// heroes, as strong as the player give or take a fifth), GlobalArena.MaxChallengeCount
    /// challenges, rewards at the win milestones whose courage and champion points advance the
    /// collect-point achievements and fill the artifact seals not yet unlocked.
    /// Artifacts: a seal unlocks with its template's points; an artifact whose seals are all
    /// unlocked can be equipped; upgrading raises the main hero's weapon level.
    /// </summary>
    class ArenaFeature : IFeature
    {
        Server server;

        public void Register(Server server)
        {
            this.server = server;
            server.Register(Cmd.CMD_OPEN_ARENA_REQUEST, (s, a, r) =>
            {
                if (a.NextArenaRefresh <= DateTime.Now)
                    NewRound(a);
                SyncArena(a);
            });
            server.Register(Cmd.CMD_REFRESH_ARENA_REQUEST, (s, a, r) =>
            {
                bool useIngot = r.ReadBoolean();
                var result = RefreshArenaResult.Success;
                if (useIngot && !a.TakeRes(ResourceType.Ingot, GlobalTemplate.Arena.RefreshIngot))
                    result = RefreshArenaResult.NoIngot;
                else if (!useIngot && a.NextArenaRefresh > DateTime.Now)
                    result = RefreshArenaResult.Fail;
                s.Send(Cmd.CMD_REFRESH_ARENA_RESULT, w => w.Write((byte)result));
                if (result == RefreshArenaResult.Success)
                {
                    NewRound(a);
                    SyncArena(a);
                }
            });
            server.Register(Cmd.CMD_CHALLENG_REQUEST, Challenge);
            server.Register(Cmd.CMD_RECIEVE_ARENA_REWARD_REQUEST, (s, a, r) =>
            {
                int i = r.ReadInt32();
                if (i >= 0 && i < a.ArenaRewards.Length && a.ArenaRewards[i] == ArenaRewardStatus.Active)
                    Pay(a, i);
                SendRewards(a);
            });

            server.Register(Cmd.CMD_UNLOCK_ARTIFACT_SEAL_REQUEST, (s, a, r) =>
            {
                var result = UnlockSeal(a, r.ReadInt32());
                s.Send(Cmd.CMD_UNLOCK_ARTIFACT_SEAL_RESULT, w => w.Write((byte)result));
            });
            server.Register(Cmd.CMD_EQUIP_ARTIFACT_REQUEST, (s, a, r) =>
            {
                int id = r.ReadInt32();
                var art = a.Artifacts.FirstOrDefault(o => o.ArtifactId == id);
                var result = art == null ? EquipArtifactResult.Fail : art.Status == ArtifactStatusType.Lock ? EquipArtifactResult.Unlock : EquipArtifactResult.Success;
                if (result == EquipArtifactResult.Success)
                {
                    foreach (var o in a.Artifacts.Where(o => o.Status == ArtifactStatusType.Use))
                        o.Status = ArtifactStatusType.UnLock;
                    art.Status = ArtifactStatusType.Use;
                }
                s.Send(Cmd.CMD_EQUIP_ARTIFACT_RESULT, w => { w.Write((byte)result); w.Write(id); });
            });
            server.Register(Cmd.CMD_UPGRADE_ARTIFACT_REQUEST, (s, a, r) =>
            {
                int addHp = 0;
                var result = Upgrade(a, r.ReadInt32(), out addHp);
                s.Send(Cmd.CMD_UPGRADE_ARTIFACT_RESULT, w => { w.Write((byte)result); w.Write(addHp); });
            });

            server.CharacterCreated.Add(a =>
            {
                foreach (var t in Templates.Artifacts)
                    a.Artifacts.Add(new ArtifactStatus { ArtifactId = t.Id, Status = ArtifactStatusType.Lock });
                foreach (var t in Templates.ArtifactSeals)
                    a.ArtifactSeals.Add(new ArtifactSealStatus { SealId = t.SealId, Level = t.Level });
            });
            server.LoginPushes.Add(s =>
            {
                SyncArtifacts(s.Account, SyncType.First, s.Account.Artifacts);
                SyncSeals(s.Account, SyncType.First, s.Account.ArtifactSeals);
            });
        }

        /// <summary>Pays the reward of win milestone i: its courage and champion points.</summary>
        static void Pay(Account a, int i)
        {
            a.ArenaRewards[i] = ArenaRewardStatus.Recieve;
            int courage = At(GlobalTemplate.Arena.CourageAward, i), champion = At(GlobalTemplate.Arena.ChampionAward, i);
            Achievements.Progress(a, ConditionTypes.CollectPoint, (int)CollectPointTypes.Courage, courage);
            Achievements.Progress(a, ConditionTypes.CollectPoint, (int)CollectPointTypes.Champion, champion);
            var seals = a.ArtifactSeals.Where(o => !o.IsUnlock).ToList();
            seals.ForEach(o => o.Count += courage + champion);
            SyncSeals(a, SyncType.Update, seals);
        }

        static int At(int[] values, int i)
        {
            return values != null && i < values.Length ? values[i] : 0;
        }

        void NewRound(Account a)
        {
            int size = GlobalTemplate.Arena.TotalWinCount.DefaultIfEmpty(1).Max();
            int hp = Heroes.TeamHp(a);
            a.ArenaTargets.Clear();
            foreach (var o in server.Accounts.All.Where(o => o != a && o.HasCharacter).OrderBy(o => server.Random.Next()).Take(size))
                a.ArenaTargets.Add(new FightTarget { PlayerId = o.PlayerId, PlayerName = o.PlayerName, IconId = FeatureHelpers.IconOf(o), HP = Heroes.TeamHp(o) });
            var pool = Heroes.Pool(t => true);
            for (int i = 1; a.ArenaTargets.Count < size && pool.Count > 0; i++)
            {
                var t = pool[server.Random.Next(pool.Count)];
                a.ArenaTargets.Add(new FightTarget { PlayerId = -i, PlayerName = t.Name, IconId = t.IconId, HP = Math.Max(1, hp * server.Random.Next(80, 121) / 100) });
            }
            a.ArenaChallengeCount = 0;
            a.NextArenaRefresh = FeatureHelpers.NextDay();
            a.ArenaRewards = new ArenaRewardStatus[GlobalTemplate.Arena.TotalWinCount.Length];
        }

        static void SyncArena(Account a)
        {
            a.Send(Cmd.CMD_SYNC_ARENA, w =>
            {
                w.Write(a.ArenaTargets.Count);
                foreach (var t in a.ArenaTargets)
                {
                    w.Write(t.PlayerId);
                    w.WriteUTF8Null(t.PlayerName ?? "");
                    w.Write(t.IconId);
                    w.Write(t.IsWin);
                    w.Write(t.HP);
                }
                w.Write((int)Math.Max(0, (a.NextArenaRefresh - DateTime.Now).TotalSeconds));
                w.Write(a.ArenaChallengeCount);
            });
            SendRewards(a);
        }

        static void SendRewards(Account a)
        {
            a.Send(Cmd.CMD_CAN_RECIEVE_ARENA_REWARD_RESULT, w =>
            {
                w.Write(a.ArenaRewards.Length);
                foreach (var o in a.ArenaRewards)
                    w.Write((byte)o);
            });
        }

        void Challenge(Session s, Account a, PacketReader r)
        {
            int id = r.ReadInt32();
            var target = a.ArenaTargets.FirstOrDefault(o => o.PlayerId == id);
            var result = target == null ? ChallengeResult.NoFindPlayer
                       : target.IsWin ? ChallengeResult.IsChallenged
                       : a.ArenaChallengeCount >= GlobalTemplate.Arena.MaxChallengeCount ? ChallengeResult.NoChallengeCount
                       : ChallengeResult.Success;
            bool win = false;
            if (result == ChallengeResult.Success)
            {
                var other = id > 0 ? server.Accounts.FindByPlayer(id) : null;
                var right = other != null ? Fights.TeamOf(other) : new FightTeam { DefaultHp = target.HP, Models = new[] { target.IconId }, SpellIds = new int[0], Name = target.PlayerName };
                var fight = Fights.Run(server, Fights.TeamOf(a), right);
                Fights.Send(s, FightType.AreanPK, fight);
                win = fight.IsLeftWin;
                target.IsWin = win;
                a.ArenaChallengeCount++;
                Achievements.Progress(a, ConditionTypes.ChallengePlayer, 0, 1);
                if (win)
                    Achievements.Progress(a, ConditionTypes.WinPlayer, 0, 1);
            }
            s.Send(Cmd.CMD_CHALLENG_RESULT, w => { w.Write((byte)result); w.Write(id); w.Write(win); });
            if (win)
            {
                int wins = a.ArenaTargets.Count(o => o.IsWin);
                var milestones = GlobalTemplate.Arena.TotalWinCount;
                for (int i = 0; i < milestones.Length && i < a.ArenaRewards.Length; i++)
                    if (wins >= milestones[i] && a.ArenaRewards[i] == ArenaRewardStatus.UnActive)
                        Pay(a, i);
                SendRewards(a);
            }
        }

        internal static void SyncArtifacts(Account a, SyncType type, IList<ArtifactStatus> list)
        {
            a.Send(Cmd.CMD_SYNC_ARTIFACT_STATUS, w =>
            {
                w.Write((byte)type);
                w.Write(list.Count);
                foreach (var o in list)
                {
                    w.Write(o.ArtifactId);
                    w.Write((byte)o.Status);
                }
            });
        }

        static void SyncSeals(Account a, SyncType type, IList<ArtifactSealStatus> list)
        {
            if (type == SyncType.Update && list.Count == 0)
                return;
            a.Send(Cmd.CMD_SYNC_ARTIFACT_SEAL_STATUS, w =>
            {
                w.Write((byte)type);
                w.Write(list.Count);
                foreach (var o in list)
                {
                    w.Write(o.SealId);
                    w.Write(o.IsUnlock);
                    w.Write(o.Level);
                    w.Write(o.Count);
                }
            });
        }

        static UnlockArtifactSealResult UnlockSeal(Account a, int sealId)
        {
            var seal = a.ArtifactSeals.FirstOrDefault(o => o.SealId == sealId);
            var t = Templates.ArtifactSeals.FirstOrDefault(o => o.SealId == sealId && (seal == null || o.Level == seal.Level));
            if (seal == null || t == null)
                return UnlockArtifactSealResult.Fail;
            if (seal.IsUnlock)
                return UnlockArtifactSealResult.IsUnlock;
            if (seal.Count < t.UpdateCount)
                return UnlockArtifactSealResult.CountNotEnought;
            seal.Count -= t.UpdateCount;
            seal.IsUnlock = true;
            SyncSeals(a, SyncType.Update, new[] { seal });
            var art = a.Artifacts.FirstOrDefault(o => o.ArtifactId == t.AritfactId);
            bool all = Templates.ArtifactSeals.Where(o => o.AritfactId == t.AritfactId)
                .All(o => a.ArtifactSeals.Any(x => x.SealId == o.SealId && x.IsUnlock));
            if (art != null && art.Status == ArtifactStatusType.Lock && all)
            {
                art.Status = ArtifactStatusType.New;
                SyncArtifacts(a, SyncType.Update, new[] { art });
            }
            return UnlockArtifactSealResult.Success;
        }

        /// <summary>
        /// The weapon's next level costs the UpgradeArtifactCost row; resources the player lacks
        /// may be paid for with ingots at their forge price, up to the ingots the request offers.
        /// </summary>
        static UpgradeArtifactResult Upgrade(Account a, int offeredIngot, out int addHp)
        {
            addHp = 0;
            var hero = FeatureHelpers.MainHero(a);
            if (a.Artifacts.All(o => o.Status == ArtifactStatusType.Lock))
                return UpgradeArtifactResult.NoUnlockArtifact;
            var cost = hero == null ? null : Templates.GetUpgradeArtifactCost(hero.WeaponLevel + 1);
            if (cost == null)
                return UpgradeArtifactResult.Fail;
            int ingot = 0;
            for (int i = 0; i < cost.NeedResourceIdList.Count && i < cost.NeedResourceCountList.Count; i++)
            {
                int lack = cost.NeedResourceCountList[i] - a.GetRes(cost.NeedResourceIdList[i]);
                var rt = Templates.GetResouceTemplate(cost.NeedResourceIdList[i]) as ResouceTemplate;
                if (lack > 0)
                    ingot += (int)Math.Ceiling(lack * (rt == null ? 1f : rt.UpgradeWeaponCost));
            }
            if (ingot > offeredIngot)
                return UpgradeArtifactResult.NoResouce;
            if (a.Ingot < ingot)
                return UpgradeArtifactResult.NoIngot;
            a.TakeRes(ResourceType.Ingot, ingot);
            for (int i = 0; i < cost.NeedResourceIdList.Count && i < cost.NeedResourceCountList.Count; i++)
                a.AddRes(cost.NeedResourceIdList[i], -Math.Min(cost.NeedResourceCountList[i], a.GetRes(cost.NeedResourceIdList[i])));
            int before = hero.HP;
            hero.WeaponLevel++;
            Heroes.Recalc(hero);
            Heroes.Sync(a, SyncHeroType.Update, new[] { hero });
            addHp = hero.HP - before;
            Achievements.Progress(a, ConditionTypes.FatalismWeapon, 0, 1);
            return UpgradeArtifactResult.Success;
        }
    }
}

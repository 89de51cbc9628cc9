// Stand-in for the game's server: friends (23xx) between the server's own players.
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.Friends;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using DogSE.Client.Core.Net;

namespace GameServer
{
    /// <summary>
    /// Friends are other players of this server: an invitation, once accepted, links both sides
    /// (up to GlobalFriend.FriendMaxCount each). A player may send each friend one gift a day and
    /// opens each friend's gift once a day, within the daily gift limits; a gift opens to one of
    /// the four gift rewards (GlobalFriend reward ids, one of each). Friends may spar once a day.
    /// </summary>
    class FriendFeature : IFeature
    {
        const int ListSize = 10;
        Server server;

        public void Register(Server server)
        {
            this.server = server;
            server.Register(2301, (s, a, r) => { SyncFriends(a); SyncStatus(a); });
            // The list and gift counts reach the client at login: nothing in the client sends 2301.
            server.LoginPushes.Add(s => { SyncFriends(s.Account); SyncStatus(s.Account); });
            server.Register(2303, Invite);
            server.Register(2306, (s, a, r) =>
            {
                int id = r.ReadInt32();
                var inv = a.Invitations.FirstOrDefault(o => o.To == a && o.From.PlayerId == id && o.Status == InviteFriendStatus.None);
                if (inv != null)
                {
                    inv.Status = InviteFriendStatus.Deny;
                    inv.ReplayTime = DateTime.Now;
                    a.Invitations.Remove(inv);
                    inv.From.Send(2308, w => w.Write(a.PlayerId));
                }
                s.Send(2307, w => w.Write(id));
            });
            server.Register(2309, Accept);
            server.Register(2311, (s, a, r) =>
            {
                int id = r.ReadInt32();
                var other = server.Accounts.FindByPlayer(id);
                if (a.Friends.Remove(id) && other != null)
                {
                    other.Friends.Remove(a.PlayerId);
                    other.Send(2313, w => w.Write(a.PlayerId));
                }
                s.Send(2312, w => w.Write(id));
            });
            server.Register(2320, SendGift);
            server.Register(2323, GetGift);
            server.Register(2325, (s, a, r) =>
            {
                var name = r.ReadUTF8String() ?? "";
                SendPlayers(a, 2326, Others(a).Where(o => o.PlayerName.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).Take(ListSize));
            });
            server.Register(2327, (s, a, r) =>
                SendPlayers(a, 2328, Others(a).Where(o => !a.Friends.ContainsKey(o.PlayerId)).OrderBy(o => server.Random.Next()).Take(ListSize)));
            server.Register(2329, (s, a, r) =>
            {
                int id = r.ReadInt32();
                FriendLink link;
                var other = server.Accounts.FindByPlayer(id);
                var result = !a.Friends.TryGetValue(id, out link) || other == null ? FightWithFriendResult.Fail
                           : link.LastFightTime.Date == DateTime.Today ? FightWithFriendResult.HaveFight
                           : FightWithFriendResult.Success;
                if (result == FightWithFriendResult.Success)
                {
                    link.LastFightTime = DateTime.Now;
                    Fights.Send(s, FightType.TestFight, Fights.Run(server, Fights.TeamOf(a), Fights.TeamOf(other)));
                }
                s.Send(2330, w => { w.Write((byte)result); w.Write(id); });
            });
            server.Register(2332, (s, a, r) =>
            {
                int num = r.ReadInt32();
                var t = Templates.FriendInviteRewards.FirstOrDefault(o => o.PlayerNum == num);
                var result = t == null ? GetInviteRewardResultTypes.Fail
                           : a.InviteRewardsTaken.Contains(num) ? GetInviteRewardResultTypes.IsGet
                           : a.AcceptedInvites < num ? GetInviteRewardResultTypes.NoActive
                           : GetInviteRewardResultTypes.Success;
                if (result == GetInviteRewardResultTypes.Success)
                {
                    a.InviteRewardsTaken.Add(num);
                    Rewards.Give(a, FeatureHelpers.RewardsOf(t.RewardIds, t.Context), t.Context);
                }
                s.Send(2333, w => { w.Write((byte)result); w.Write(num); });
            });
            server.Register(2336, (s, a, r) => QueryInfo(a, server.Accounts.FindByPlayer(r.ReadInt32())));
        }

        IEnumerable<Account> Others(Account a)
        {
            return server.Accounts.All.Where(o => o != a && o.HasCharacter);
        }

        static void WritePlayer(PacketWriter w, Account o, int intimacy)
        {
            w.Write(o.PlayerId);
            w.WriteUTF8Null(o.PlayerName ?? "");
            w.Write(FeatureHelpers.IconOf(o));
            w.Write(Heroes.TeamHp(o));
            w.Write(FeatureHelpers.LevelOf(o));
            w.Write(intimacy);
            w.Write(o.LastLogin.Ticks);
            w.Write(o.Session != null);
        }

        static void WriteInvite(PacketWriter w, FriendInvitation i, Account other)
        {
            WritePlayer(w, other, 0);
            w.Write(i.RequestTime.Ticks);
            w.Write(i.ReplayTime.Ticks);
            w.Write((byte)i.Status);
        }

        void WriteFriend(PacketWriter w, Account a, int id)
        {
            var link = a.Friends[id];
            WritePlayer(w, server.Accounts.FindByPlayer(id), link.Intimacy);
            w.Write((byte)PlatformTypes.None);
            w.Write(false);
            w.Write(link.NextSendGiftTime.Ticks);
            w.Write(link.LastReceivedGiftTime.Ticks);
            w.Write(link.LastGetGiftRewardTime.Ticks);
            w.Write(link.LastFightTime.Ticks);
        }

        void SyncFriends(Account a)
        {
            var sent = a.Invitations.Where(o => o.From == a).ToList();
            var got = a.Invitations.Where(o => o.To == a && o.Status == InviteFriendStatus.None).ToList();
            var ids = a.Friends.Keys.Where(id => server.Accounts.FindByPlayer(id) != null).ToList();
            a.Send(2302, w =>
            {
                w.Write(sent.Count);
                foreach (var i in sent)
                    WriteInvite(w, i, i.To);
                w.Write(got.Count);
                foreach (var i in got)
                    WriteInvite(w, i, i.From);
                w.Write(ids.Count);
                foreach (var id in ids)
                    WriteFriend(w, a, id);
            });
        }

        static void RollGifts(Account a)
        {
            if (a.GiftDay == DateTime.Today)
                return;
            a.GiftDay = DateTime.Today;
            a.GiftsSentToday = 0;
            a.GiftsGotToday = 0;
        }

        static void SyncStatus(Account a)
        {
            RollGifts(a);
            a.Send(2334, w =>
            {
                w.Write(GlobalTemplate.Friend.SendGiftMaxCount);
                w.Write(GlobalTemplate.Friend.GetGiftMaxCount);
                w.Write(a.GiftsSentToday);
                w.Write(a.GiftsGotToday);
            });
        }

        void SendPlayers(Account a, ushort id, IEnumerable<Account> players)
        {
            var list = players.ToList();
            a.Send(id, w =>
            {
                w.Write(list.Count);
                foreach (var o in list)
                    WritePlayer(w, o, 0);
            });
        }

        void Invite(Session s, Account a, PacketReader r)
        {
            var other = server.Accounts.FindByPlayer(r.ReadInt32());
            var result = InviteFriendResult.Success;
            if (other == null || other == a || !other.HasCharacter)
                result = InviteFriendResult.NotFind;
            else if (a.Friends.ContainsKey(other.PlayerId))
                result = InviteFriendResult.AlreadyFriend;
            else if (a.Invitations.Any(o => o.From == a && o.To == other && o.Status == InviteFriendStatus.None))
                result = InviteFriendResult.HaveInvited;
            if (result != InviteFriendResult.Success)
            {
                s.Send(2304, w => w.Write((byte)result));
                return;
            }
            a.Invitations.RemoveAll(o => o.From == a && o.To == other);
            var inv = new FriendInvitation { From = a, To = other, RequestTime = DateTime.Now };
            a.Invitations.Add(inv);
            other.Invitations.Add(inv);
            s.Send(2335, w => WriteInvite(w, inv, other));
            other.Send(2305, w => WritePlayer(w, a, 0));
        }

        void Accept(Session s, Account a, PacketReader r)
        {
            int n = r.ReadInt32();
            var ids = new List<int>();
            for (int i = 0; i < n; i++)
                ids.Add(r.ReadInt32());
            int max = GlobalTemplate.Friend.FriendMaxCount, full = 0;
            var result = AcceptFriendInvitResult.Success;
            var done = new List<int>();
            foreach (var id in ids)
            {
                var inv = a.Invitations.FirstOrDefault(o => o.To == a && o.From.PlayerId == id && o.Status == InviteFriendStatus.None);
                if (inv == null)
                {
                    result = AcceptFriendInvitResult.Fail;
                    continue;
                }
                if (a.Friends.Count >= max)
                {
                    result = AcceptFriendInvitResult.SelfOverTop;
                    break;
                }
                var other = inv.From;
                if (other.Friends.Count >= max)
                {
                    result = AcceptFriendInvitResult.OverTop;
                    full++;
                    continue;
                }
                inv.Status = InviteFriendStatus.Friend;
                inv.ReplayTime = DateTime.Now;
                a.Invitations.Remove(inv);
                other.Invitations.Remove(inv);
                a.Friends[id] = new FriendLink();
                other.Friends[a.PlayerId] = new FriendLink();
                other.AcceptedInvites++;
                done.Add(id);
                a.Send(2331, w => WriteFriend(w, a, id));
                other.Send(2331, w => WriteFriend(w, other, a.PlayerId));
                Achievements.Progress(other, ConditionTypes.InvitationFriends, 0, 1);
            }
            if (done.Count > 0)
                result = AcceptFriendInvitResult.Success;
            s.Send(2310, w =>
            {
                w.Write((byte)result);
                w.Write(done.Count);
                foreach (var id in done)
                    w.Write(id);
                w.Write(full);
            });
        }

        static List<int> ReadIds(PacketReader r)
        {
            int n = r.ReadInt32();
            var ids = new List<int>();
            for (int i = 0; i < n; i++)
                ids.Add(r.ReadInt32());
            return ids;
        }

        void SendGift(Session s, Account a, PacketReader r)
        {
            RollGifts(a);
            var result = SendGiftResults.Fail;
            var done = new List<int>();
            foreach (var id in ReadIds(r))
            {
                FriendLink link;
                var other = server.Accounts.FindByPlayer(id);
                if (!a.Friends.TryGetValue(id, out link) || other == null)
                    result = SendGiftResults.NotFriend;
                else if (link.NextSendGiftTime > DateTime.Now)
                    result = SendGiftResults.HaveSend;
                else if (a.GiftsSentToday >= GlobalTemplate.Friend.SendGiftMaxCount)
                    result = SendGiftResults.OverSendTop;
                else
                {
                    a.GiftsSentToday++;
                    link.NextSendGiftTime = FeatureHelpers.NextDay();
                    link.Intimacy++;
                    var back = other.Friends[a.PlayerId];
                    back.Intimacy++;
                    back.LastReceivedGiftTime = DateTime.Now;
                    other.Send(2322, w => w.Write(a.PlayerId));
                    done.Add(id);
                }
            }
            if (done.Count > 0)
                result = SendGiftResults.Success;
            s.Send(2321, w =>
            {
                w.Write((byte)result);
                w.Write(done.Count);
                foreach (var id in done)
                    w.Write(id);
            });
            SyncStatus(a);
        }

        void GetGift(Session s, Account a, PacketReader r)
        {
            RollGifts(a);
            var result = GetGiftResult.Fail;
            var done = new List<int>();
            var rewards = new List<ViewReward>();
            var f = GlobalTemplate.Friend;
            var kinds = new[] { f.MiningPickRewardId, f.FoodRewardId, f.OreRewardId, f.AsntiqueRewardId };
            foreach (var id in ReadIds(r))
            {
                FriendLink link;
                if (!a.Friends.TryGetValue(id, out link) || link.LastReceivedGiftTime <= link.LastGetGiftRewardTime || link.LastGetGiftRewardTime.Date == DateTime.Today)
                    result = GetGiftResult.NotFind;
                else if (a.GiftsGotToday >= f.GetGiftMaxCount)
                    result = GetGiftResult.OverTop;
                else
                {
                    var v = FeatureHelpers.RewardsOf(new[] { kinds[server.Random.Next(kinds.Length)] }, null);
                    if (v.Any(o => o.Type == RewardEventType.Item) && Items.IsFull(a))
                    {
                        result = GetGiftResult.OverBag;
                        continue;
                    }
                    a.GiftsGotToday++;
                    link.LastGetGiftRewardTime = DateTime.Now;
                    rewards.AddRange(v);
                    done.Add(id);
                }
            }
            if (done.Count > 0)
            {
                result = GetGiftResult.Success;
                Rewards.Give(a, rewards, "");
            }
            s.Send(2324, w =>
            {
                w.Write((byte)result);
                w.Write(done.Count);
                foreach (var id in done)
                    w.Write(id);
            });
            SyncStatus(a);
        }

        /// <summary>2337: the player's card; player id 0 when there is no such player.</summary>
        void QueryInfo(Account a, Account o)
        {
            if (o != null && !o.HasCharacter)
                o = null;
            var team = o == null ? null : Fights.TeamOf(o);
            var art = o == null ? null : o.Artifacts.FirstOrDefault(x => x.Status == ArtifactStatusType.Use);
            var artT = art == null ? null : Templates.GetArtifactsTemplate(art.ArtifactId);
            var working = o == null ? new List<Hero>() : o.Heroes.Where(x => x.IsOutFight).ToList();
            FriendLink link = null;
            if (o != null)
                a.Friends.TryGetValue(o.PlayerId, out link);
            a.Send(2337, w =>
            {
                w.Write(o == null ? 0 : o.PlayerId);
                w.WriteUTF8Null(o == null ? "" : o.PlayerName);
                w.Write(o == null ? 0 : FeatureHelpers.LevelOf(o));
                w.Write(team == null ? 0 : team.DefaultHp);
                w.Write(team == null ? 0 : team.XianGong);
                w.Write(team == null ? 0 : team.ShanBi);
                w.Write(team == null ? 0 : team.FangYu);
                w.Write(team == null ? 0 : team.WangZhe);
                w.Write(artT == null ? 0 : artT.Id);
                w.WriteUTF8Null(artT == null ? "" : artT.Name);
                w.Write(o == null ? 0 : FeatureHelpers.IconOf(o));
                w.WriteUTF8Null(o == null ? "" : working.Count + "/" + o.MaxWorker);
                w.Write(working.Count);
                foreach (var h in working)
                {
                    var t = Templates.GetHeroTemplate(h.HeroTemplateId);
                    w.Write(h.HeroTemplateId);
                    w.Write(t == null ? 0 : t.IconId);
                    w.Write(h.Index);
                }
                w.Write(link != null);
                w.Write((byte)PlatformTypes.None);
                w.Write(link == null ? 0 : link.Intimacy);
            });
        }
    }
}

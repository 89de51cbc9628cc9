// Stand-in for the game's server: rankings (ids of the client's PacketTypes), computed from the
// server's accounts.
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller.PlayerOrder;
using DogSE.Client.Core.Net;

namespace GameServer
{
    /// <summary>
    /// Rankings of characters by the HP of their working team (power), highest first, 50 at most:
    /// all players, the player with its friends, and the FengShen ladder (by the best rank reached).
    /// </summary>
    class PlayerOrderFeature : IFeature
    {
        const int Top = 50;

        public void Register(Server server)
        {
            server.Register((ushort)PacketTypes.GET_PLAYERS_LAST_ORDER, (s, a, r) =>
                Send(s, PacketTypes.GET_PLAYERS_LAST_ORDER_RESULT, a, ByPower(server.Accounts.All)));
            server.Register((ushort)PacketTypes.GET_FRIENDS_ORDER, (s, a, r) =>
                Send(s, PacketTypes.GET_FRIENDS_ORDER_RESULT, a, ByPower(server.Accounts.All.Where(o => o == a || IsFriend(a, o)))));
            server.Register((ushort)PacketTypes.GET_FS_ORDER, (s, a, r) =>
                Send(s, PacketTypes.GET_FS_ORDER_RESULT, a, FsLadder(server.Accounts.All)));
            server.Register((ushort)PacketTypes.REQUEST_TEST_FIGHT, (s, a, r) =>
            {
                var other = server.Accounts.FindByPlayer(r.ReadInt32());
                var left = Fights.TeamOf(a);
                var right = other != null && other.HasCharacter ? Fights.TeamOf(other)
                    : new FightTeam { DefaultHp = left.DefaultHp, Models = left.Models, SpellIds = new int[0], Name = "Machine" };
                Fights.Send(s, FightType.TestFight, Fights.Run(server, left, right));
            });
        }

        static List<Account> ByPower(IEnumerable<Account> accounts)
        {
            return accounts.Where(o => o.HasCharacter).OrderByDescending(Heroes.TeamHp).ThenBy(o => o.PlayerId).Take(Top).ToList();
        }

        static bool IsFriend(Account a, Account other)
        {
            return a.Friends.ContainsKey(other.PlayerId);
        }

        static List<Account> FsLadder(IEnumerable<Account> accounts)
        {
            return accounts.Where(o => o.HasCharacter && o.FSHeightRank > 0).OrderBy(o => o.FSHeightRank).ThenBy(o => o.PlayerId).Take(Top).ToList();
        }

        static void Send(Session s, PacketTypes id, Account me, List<Account> list)
        {
            s.Send((ushort)id, w =>
            {
                w.Write(list.Count);
                foreach (var a in list)
                    Write(w, me, a);
            });
        }

        static void Write(PacketWriter w, Account me, Account a)
        {
            var team = Fights.TeamOf(a);
            var player = a.Heroes.FirstOrDefault(o => o.IsPlayer);
            var working = a.Heroes.Where(o => o.IsOutFight).ToList();
            w.Write(a.PlayerId);
            w.WriteUTF8Null(a.PlayerName);
            w.Write(player == null ? 0 : player.Level);
            w.Write(team.DefaultHp);
            w.Write(team.XianGong);
            w.Write(team.ShanBi);
            w.Write(team.FangYu);
            w.Write(team.WangZhe);
            var weapon = a.Artifacts.FirstOrDefault(o => o.Status == ArtifactStatusType.Use);
            var weaponTemplate = weapon == null ? null : Templates.GetArtifactsTemplate(weapon.ArtifactId);
            w.Write(weaponTemplate == null ? 0 : weaponTemplate.Id);
            w.WriteUTF8Null(weaponTemplate == null ? "" : weaponTemplate.Name);
            w.Write(player == null ? 0 : player.IconId);
            w.WriteUTF8Null(working.Count + "/" + a.MaxWorker);
            w.Write(working.Count);
            foreach (var h in working)
            {
                w.Write(h.HeroTemplateId);
                w.Write(h.IconId);
                w.Write(h.Index);
            }
            FriendLink link;
            w.Write(me.Friends.TryGetValue(a.PlayerId, out link));
            w.Write((byte)a.PlatformType);
            w.Write(link == null ? 0 : link.Intimacy);
        }
    }
}

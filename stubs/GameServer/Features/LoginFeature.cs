// Stand-in for the game's server: login (10xx): account and token login, character creation, name
// checks, server news, and the data pushed after login up to 1006 SyncLoginDataFinish.
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Login;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Logic.Controller;
using DogSE.Client.Core.Net;

namespace GameServer
{
    /// <summary>
    /// Player name rules: not empty, at most 12 characters, no spaces, control characters or
    /// markup characters, and not used by another player.
    /// </summary>
    public static class Names
    {
        public static CraetePlayerResult Check(Server server, string name)
        {
            if (string.IsNullOrEmpty(name))
                return CraetePlayerResult.NameNotNull;
            if (name.Length > 12)
                return CraetePlayerResult.NameToLong;
            if (name.Any(c => char.IsWhiteSpace(c) || char.IsControl(c) || "<>&\"'/\\%#".IndexOf(c) >= 0))
                return CraetePlayerResult.NameIllegal;
            if (server.Accounts.NameTaken(name))
                return CraetePlayerResult.NameExists;
            return CraetePlayerResult.Success;
        }
    }

    public partial class Account
    {
        public HashSet<int> ReadNews { get; } = new HashSet<int>();
    }

    class LoginFeature : IFeature
    {
        class News
        {
            public int Id;
            public string Title, Context, LinkTitle, Link;
        }

        readonly List<News> news = new List<News>
        {
            new News { Id = 1, Title = "Welcome", Context = "Welcome to the local server.", LinkTitle = "", Link = "" },
        };

        Server server;

        public void Register(Server server)
        {
            this.server = server;
            server.Register(1000, LoginAccount);
            server.Register(1007, LoginToken);
            server.Register(1002, CreatePlayer);
            server.Register(1009, (s, r) =>
            {
                var name = r.ReadUTF8String();
                string free = name;
                for (int i = 1; server.Accounts.NameTaken(free); i++)
                    free = name + i;
                s.Send(1010, w => w.WriteUTF8Null(free));
            });
            server.Register(1012, (s, a, r) =>
            {
                int id = r.ReadInt32();
                var n = news.FirstOrDefault(o => o.Id == id);
                if (n != null)
                    a.ReadNews.Add(id);
                s.Send(1013, w =>
                {
                    w.Write(id);
                    w.WriteUTF8Null(n?.Context);
                    w.WriteUTF8Null(n?.LinkTitle);
                    w.WriteUTF8Null(n?.Link);
                });
            });
            server.Register(1014, (s, a, r) => a.ReadNews.Add(r.ReadInt32()));
        }

        static void Result(Session s, LoginServerResult result, bool hasCharacter)
        {
            s.Send(1001, w => { w.Write((byte)result); w.Write(hasCharacter); });
        }

        /// <summary>1000: a new account name is registered with its password; a known one must match it.</summary>
        void LoginAccount(Session s, PacketReader r)
        {
            var name = r.ReadUTF8String();
            var password = r.ReadUTF8String();
            r.ReadInt32();
            int version = r.ReadInt32();
            if (version != GameController.Version.Build)
            {
                Result(s, LoginServerResult.Version, false);
                return;
            }
            var a = string.IsNullOrEmpty(name) ? null : server.Accounts.Find(name);
            if (a == null && !string.IsNullOrEmpty(name))
            {
                a = server.Accounts.GetOrAdd(name);
                a.Password = password;
            }
            if (a == null || a.Password != password)
            {
                Result(s, LoginServerResult.PassOrAccountError, false);
                return;
            }
            Enter(s, a);
        }

        /// <summary>
        /// 1007: a token issued by the login web service. The first token login on a connection
        /// lists the account's character (1015); choosing it sends 1007 again and enters the game.
        /// </summary>
        void LoginToken(Session s, PacketReader r)
        {
            var a = server.Accounts.FindByToken(r.ReadUTF8String());
            int version = r.ReadInt32();
            r.ReadUTF8String();
            int zone = r.ReadInt32();
            if (version != GameController.Version.Build)
                Result(s, LoginServerResult.Version, false);
            else if (a == null)
                Result(s, LoginServerResult.PassOrAccountError, false);
            else if (a.HasCharacter && s.Account != a)
            {
                s.Account = a;
                s.Send(1015, w =>
                {
                    w.Write((byte)LoginServerResult.Success);
                    w.Write(1);
                    w.WriteUTF8Null("Local");
                    w.Write(a.GameZoneId);
                    w.WriteUTF8Null(a.PlayerName);
                    w.Write(Templates.GetHeroTemplate(a.Heroes.FirstOrDefault(o => o.IsPlayer)?.HeroTemplateId ?? 0)?.IconId ?? 0);
                    w.Write(Heroes.TeamHp(a));
                    w.Write(a.LastLogin.Ticks);
                });
            }
            else
            {
                a.PlatformType = (int)Adventure.Client.Entity.Common.PlatformTypes.Dalvatra;
                Enter(s, a);
            }
        }

        /// <summary>Takes the account over on this connection (an older one is told LoginOther and closed).</summary>
        void Enter(Session s, Account a)
        {
            var old = a.Session;
            if (old != null && old != s)
            {
                old.Send(1004, w => w.Write((byte)OfflineType.LoginOther));
                old.Account = null;
                old.Close();
            }
            s.Account = a;
            a.Session = s;
            Result(s, LoginServerResult.Success, a.HasCharacter);
            if (a.HasCharacter)
                SendLoginData(s);
        }

        /// <summary>
        /// 1002: the hero must be one of the create-character heroes; the new character starts with
        /// that hero working, the first level and the default bag.
        /// </summary>
        void CreatePlayer(Session s, PacketReader r)
        {
            var name = r.ReadUTF8String();
            int heroTemplateId = r.ReadInt32();
            var a = s.Account;
            var result = Names.Check(server, name);
            if (a == null || a.HasCharacter || !GlobalTemplate.Player.PlayerHero.Contains(heroTemplateId) || Templates.GetHeroTemplate(heroTemplateId) == null)
                result = CraetePlayerResult.Fail;
            if (result == CraetePlayerResult.Success)
            {
                a.PlayerName = name;
                a.Money = 5000;
                a.Ingot = 100;
                a.Strength = GlobalTemplate.Player.CanEatMaxStrength;
                a.MaxWorker = 3;
                Heroes.Create(a, heroTemplateId, true, name).IsOutFight = true;
                foreach (var seed in server.CharacterCreated)
                    seed(a);
            }
            s.Send(1003, w => w.Write((byte)result));
            if (result == CraetePlayerResult.Success)
                SendLoginData(s);
        }

        void SendLoginData(Session s)
        {
            var a = s.Account;
            a.RollDay();
            int before = Heroes.TeamHp(a);
            var gain = a.LastLogin == default(DateTime) ? new Adventures.Gain() : Adventures.Advance(a);
            a.LastLogin = DateTime.Now;
            s.Send(1008, w =>
            {
                w.Write(a.PlayerId);
                w.Write(a.GameZoneId);
                w.Write(server.SuperUsers.Contains(a.Name));
                w.Write(a.PlatformType);
                w.Write(a.VipLevel);
                w.Write(a.TotalRechargeIngot);
            });
            Heroes.Sync(a, SyncHeroType.First, a.Heroes);
            foreach (var push in server.LoginPushes)
                push(s);
            s.Send(1011, w =>
            {
                w.Write((byte)Adventure.Client.Entity.Common.SyncType.First);
                w.Write(news.Count);
                foreach (var n in news)
                {
                    w.Write(n.Id);
                    w.WriteUTF8Null(n.Title);
                    w.Write(a.ReadNews.Contains(n.Id));
                }
            });
            if (gain.Seconds >= 60)
                SendOfflineReport(s, a, gain, before);
            s.Send(1006, null);
        }

        /// <summary>1005: the offline report of the adventure time counted (team HP before and now).</summary>
        internal static void SendOfflineReport(Session s, Account a, Adventures.Gain gain, int before)
        {
            s.Send(1005, w =>
            {
                w.Write(gain.Seconds);
                w.Write(gain.HadStrength);
                w.Write(gain.Money);
                w.Write((int)gain.Exp);
                w.Write(before);
                w.Write(Heroes.TeamHp(a));
                w.Write(gain.Levelled.Count);
                foreach (var h in gain.Levelled)
                    w.Write(h.HeroId);
            });
        }
    }
}

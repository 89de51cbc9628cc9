/*
 * Covers login and character creation, the login web service, hiring and dismissing a hero,
 * fights, the temple and announcements, using the client's own controllers against a running game
 * server. Most tests start from a fresh player made by the fixture; the login tests connect raw
 * clients instead, to go through the login steps themselves. Each step hooks its result event and
 * pumps until it fires before the next request is sent.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Xml.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Item;
using Adventure.Client.Entity.Login;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Temples;
using Adventure.Client.Logic.Controller;
using Adventure.Client.Logic.Controller.Adventure_c;
using Adventure.Client.Logic.Controller.Announcement;
using Adventure.Client.Logic.Controller.Bag;
using Adventure.Client.Logic.Controller.Fight;
using Adventure.Client.Logic.Controller.Hero;
using Adventure.Client.Logic.Controller.Login;
using Adventure.Client.Logic.Controller.Temple;
using Xunit;

namespace Adventure.Tests.Server
{
    /// <summary>One test a job: the client's own controllers against the server stand-in.</summary>
    [Collection("GameServer")]
    public class ServerJobTests
    {
        /// <summary>
        /// The shared GameServer collection fixture; each test makes its own players or
        /// connections.
        /// </summary>
        readonly ServerFixture f;

        public ServerJobTests(ServerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void LoginCreatesCharacterAndSyncsLoginData()
        {
            // A bare connection with no account, so that login and creation are tested step by
            // step.
            var gc = f.Connect();
            var name = ServerFixture.UniqueName("c");
            LoginController.LoginServerResultEventArgs login = null;
            CheckNameResultEventArgs check = null;
            CraetePlayerResult? created = null;
            bool finished = false;
            gc.Login.LoginServerRet += (s, e) => login = e;
            gc.Login.CheckNameResult += (s, e) => check = e;
            gc.Login.CreatePlayerRet += (s, e) => created = e.Result;
            gc.Login.SyncLoginDataFinish += (s, e) => finished = true;

            gc.Login.Login("127.0.0.1", f.Host.Game.Port, name, "pw", 0);
            ServerFixture.Pump(() => login != null);
            gc.Login.CheckRandomName(name);
            ServerFixture.Pump(() => check != null);
            gc.Login.CreatePlayer(name, 1001);
            ServerFixture.Pump(() => finished);

            Assert.Equal(LoginServerResult.Success, login.Result);
            // A new account has no character yet, which is why CreatePlayer comes next.
            Assert.False(login.IsCreatePlayered);
            Assert.Equal(name, check.NotRepeatName);
            Assert.Equal(CraetePlayerResult.Success, created);
            Assert.True(gc.Model.Player.Id > 0);
            var hero = Assert.Single(gc.Model.HeroTeam.Heros);
            Assert.True(hero.IsPlayer && hero.IsOutFight && hero.HeroTemplate != null);
            // A newly created character starts with 5000 money on its first level, with the
            // recruit menu open.
            Assert.Equal(5000, gc.Model.Res.Money);
            Assert.Equal(1, gc.Model.PlayerGameLevel.CurrentGameLevelId);
            Assert.Contains(gc.Model.Player.Menus, m => m.MenuId == (int)MenuTypes.Recruit && m.Status == MenuStatus.Open);
        }

        [Fact]
        public void LoginWebServiceTokenLogsIn()
        {
            using (var http = new HttpClient())
            {
                var port = f.Host.Web.Port;
                // The web login answers with XML naming the game server's host and port and a
                // login token, which Login2 uses below.
                var xml = XElement.Parse(http.GetStringAsync("http://127.0.0.1:" + port + "/loginweb/Api/Dalvatra.aspx?uid=web1&phoneid=x").Result);
                var server = xml.Element("GameServer");
                Assert.Equal("", (string)xml.Attribute("Error"));

                var gc = f.Connect();
                LoginController.LoginServerResultEventArgs login = null;
                gc.Login.LoginServerRet += (s, e) => login = e;
                gc.Login.Login2((string)server.Attribute("Host"), (int)server.Attribute("Port"), (string)xml.Attribute("LoginTakon"), 1, "c");
                ServerFixture.Pump(() => login != null);

                Assert.Equal(LoginServerResult.Success, login.Result);
                // The same web port also serves the content list and the game notice.
                Assert.Equal("a.txt=1;2;3", http.GetStringAsync("http://127.0.0.1:" + port + "/Adv/android/contentlist.txt").Result);
                Assert.Equal("Welcome.", (string)XElement.Parse(http.GetStringAsync("http://127.0.0.1:" + port + "/loginweb/GameNotice.aspx?pid=1").Result).Attribute("Notice"));
            }
        }

        [Fact]
        public void HireAndDismissHero()
        {
            string name;
            var gc = f.NewPlayer(out name);
            EmployResultEventArgs hired = null;
            UnEmployResultEventArgs dismissed = null;
            gc.Hero.EmployResultEvent += (s, e) => hired = e;
            gc.Hero.UnEmployResultEvent += (s, e) => dismissed = e;

            // One hire paid with money; the balance then goes from 5000 to the asserted 2000.
            gc.Hero.Employ(EmployType.Money, 1);
            ServerFixture.Pump(() => hired != null);
            var hero = Assert.Single(hired.NewHeros);
            gc.Hero.UnEmploy(hero.HeroId);
            ServerFixture.Pump(() => dismissed != null);

            Assert.Equal(EmployResult.Success, hired.Result);
            Assert.Equal(UnEmployResult.Success, dismissed.Result);
            Assert.Single(gc.Model.HeroTeam.Heros);
            Assert.Equal(2000, gc.Model.Res.Money);
            // Fragments end at the hero template's HonorDebris plus 1.
            Assert.Equal(1 + hero.HeroTemplate.HonorDebris, gc.Model.Res.Fragments);
        }

        [Fact]
        public void FightResultArrives()
        {
            string name;
            var gc = f.NewPlayer(out name);
            FightResultEventArgs fight = null;
            gc.Fight.FightResult += (s, e) => fight = e;

            gc.Fight.DoFightWithMachine(0);
            ServerFixture.Pump(() => fight != null);

            Assert.Equal(FightType.TestFight, fight.Type);
            Assert.Equal(name, fight.Result.LeftTeam.Name);
            // The left team's starting HP is the first hero's HP in the client's model.
            Assert.Equal(gc.Model.HeroTeam.Heros[0].HP, fight.Result.LeftTeam.DefaultHp);
            Assert.NotEmpty(fight.Result.Rounds);
        }

        [Fact]
        public void TempleListRefreshAndTrade()
        {
            string name;
            var gc = f.NewPlayer(out name);
            SyncTempleHerosResultArgs list = null;
            RefreshTempleResultEventArgs refresh = null;
            TradeTempleHeroResulArgs trade = null;
            gc.Temple.SyncTempleHero += (s, e) => list = e;
            gc.Temple.RefreshTempleRet += (s, e) => refresh = e;
            gc.Temple.TradeTempleHeroResul += (s, e) => trade = e;
            // Sets 1000 fragments and VIP level 1 on the server before the temple calls.
            f.Change(name, a => { a.Fragment = 1000; a.VipLevel = 1; });

            gc.Temple.SyncTempleHeros();
            ServerFixture.Pump(() => list != null);
            // Cleared so the pump below waits for the hero list that is sent again after the
            // refresh.
            list = null;
            gc.Temple.RefreshTemple(0);
            ServerFixture.Pump(() => refresh != null && list != null);
            // Takes the first offer that is not null, since the list of temple heroes can hold
            // null entries.
            var offer = gc.Model.Temple.TempleHeros.First(o => o != null);
            gc.Temple.TradeTempleHero(offer.HeroTemplateId);
            ServerFixture.Pump(() => trade != null);

            // The temple offers 7 heroes.
            Assert.Equal(7, list.Heros.Length);
            Assert.Equal(RefreshTempleResult.Success, refresh.Result);
            Assert.Equal(1, gc.Model.Temple.RefreshCount);
            Assert.Equal(TradeTempleHeroResult.Success, trade.Result);
            Assert.True(offer.IsTrade);
            Assert.Contains(gc.Model.HeroTeam.Heros, h => h.HeroTemplateId == offer.HeroTemplateId);
        }

        /// <summary>Both kinds of announcement reach the marquee with the direction the server asks for.</summary>
        [Fact]
        public void AnnouncementsKeepTheirScrollDirection()
        {
            string name;
            var gc = f.NewPlayer(out name);
            PushAnnouncementEventArgs plain = null;
            PushAnnouncementRichEventArgs rich = null;
            gc.Announcement.PushAnnouncementEvent += (s, e) => plain = e;
            gc.Announcement.PushAnnouncementRichEvent += (s, e) => rich = e;

            // The broadcasts are called from the test thread while holding the server's Sync lock,
            // so they do not run alongside the server's own work under that lock.
            lock (f.Host.Game.Sync)
            {
                GameServer.Announce.Broadcast(f.Host.Game, name + " hired a hero");
                GameServer.Announce.BroadcastRich(f.Host.Game, "<b>" + name + "</b>");
            }
            ServerFixture.Pump(() => plain != null && rich != null);

            Assert.True(plain.IsLeftDirection);
            Assert.True(rich.IsLeftDirection);
        }
    }
}

/*
 * Boots the real game client once against a server started in the same process, then drives its
 * forms and client model directly, often by reflection on non-public members. StartedGame keeps
 * the booted Game in a static field, so every test after the first reuses the same game, server
 * and player. Because the model and the template tables are shared, each test overwrites the parts
 * it reads before it acts. The food tests replace the food templates and the player's resources,
 * then call FrmFood.ChooseFood. The defence test pushes a reply straight into the packet handlers
 * and checks the form rows and the ladder dot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.FS;
using Adventure.Client.Entity.Template;
using AdvGame;
using AdvGame.FScene.Content;
using AdvGame.View;
using AdvGame.View.Forms.Food;
using DogSE.Library.Time;
using DogSE.Library.Util;
using GameServer;
using UnityEngine;
using Xunit;

namespace Adventure.Tests.Screens
{
    using Game = AdvGame.Game;

    /// <summary>
    /// The game, its forms and the client model are statics shared by every screen test: they run alone.
    /// </summary>
    [CollectionDefinition("Screens", DisableParallelization = true)]
    public class ScreensCollection
    {
    }

    [Collection("Screens")]
    public class ScreenTests
    {
        /// <summary>
        /// Null until the first StartedGame call and never reset, so the temporary content folder
        /// and the server last for the whole run.
        /// </summary>
        static Game game;
        internal static ServerHost Server;
        internal static string Player;

        /// <summary>
        /// What the game does from start to its main view, minus the download: the content's tables packed
        /// and read, every image atlas loaded, a new player logged in to the server stand-in and its data
        /// synchronised, the startup forms, then Game.InitForms.
        /// </summary>
        internal static Game StartedGame()
        {
            // Later callers get this same instance even if an earlier test changed its state.
            if (game != null) return game;
            // Climbs five directories from the test output folder to reach the source content, so
            // moving the test project breaks this path.
            string content = Path.Combine(AppContext.BaseDirectory, "../../../../../002_AdvGame/Content/resources");
            // A new Guid gives each run its own folder, so tables from an earlier run never
            // collide. Only the table files are copied into it.
            string root = Path.Combine(Path.GetTempPath(), "advscreens-" + Guid.NewGuid().ToString("N"));
            string tables = Path.Combine(root, "resources/data/configData");
            Directory.CreateDirectory(tables);
            foreach (string csv in Directory.GetFiles(Path.Combine(content, "data/configData")))
                File.Copy(csv, Path.Combine(tables, Path.GetFileName(csv)));
            // Runs after the copy so the tables it packs are already in root.
            Packer.ContentListPackerTests.Pack(root);
            // LoadImages saves and restores LOCAL_RESOURCE_PATH, so running it before the
            // assignment below leaves that assignment in force.
            LoadImages();
            Lang.InitLangString(File.ReadAllText(Path.Combine(content, "data/Lang.xml")));
            FContent.LOCAL_RESOURCE_PATH = root + "/";
            // Runs after LOCAL_RESOURCE_PATH points at root, so the templates come from the packed
            // copy.
            Templates.InitTemplate(new AdvGame.Utils.TemplateResourceReader());

            var server = new ServerHost(new ServerOptions { ContentFolder = root });
            server.Start();
            Server = server;
            var login = GameCenter.Controller.Login;
            bool answered = false, synced = false;
            // Both handlers are attached before Login so that a reply arriving during Pump is not
            // missed.
            login.LoginServerRet += (s, e) => answered = true;
            login.SyncLoginDataFinish += (s, e) => synced = true;
            GameCenter.Controller.Net.StartWorld();
            // A random name keeps runs from meeting an existing player. Other tests read it back
            // through Player.
            string name = "s" + new System.Random().Next(100000, 999999);
            Player = name;
            login.Login("127.0.0.1", server.Game.Port, name, "pw", 0);
            // CreatePlayer must wait until the login reply has arrived.
            Adventure.Tests.Server.ServerFixture.Pump(() => answered);
            login.CreatePlayer(name, 1001);
            Adventure.Tests.Server.ServerFixture.Pump(() => synced);

            // Set before the Game component is created so the game sees the test thread as its UI
            // thread.
            Game.UIThread = System.Threading.Thread.CurrentThread;
            Game g = new GameObject("Main Camera").AddComponent<Game>();
            g.SetPlatformProxy("dalvatra");
            // Gives the private form list a fresh list before the startup forms and InitForms fill
            // it. The first test reads this same list back.
            typeof(Game).GetField("m_formList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(g, new List<FrmBase>());
            typeof(Game).GetMethod("InitStartupForms", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(g, null);
            g.InitForms();
            return game = g;
        }

        /// <summary>Loads every image atlas of the content (a form shows at once when its images are loaded).</summary>
        internal static void LoadImages()
        {
            string content = Path.Combine(AppContext.BaseDirectory, "../../../../../002_AdvGame/Content/resources");
            string root = FContent.LOCAL_RESOURCE_PATH;
            // Strips the trailing "resources", so ".../Content/resources" becomes ".../Content/"
            // and the relative paths below start with "resources/images/".
            FContent.LOCAL_RESOURCE_PATH = content.Substring(0, content.Length - "resources".Length);
            // Loads only files named config_0.bin, searching every subfolder of images.
            foreach (string bin in Directory.GetFiles(Path.Combine(content, "images"), "config_0.bin", SearchOption.AllDirectories))
                FContent.LoadContent(Path.GetRelativePath(FContent.LOCAL_RESOURCE_PATH, bin).Replace('\\', '/'));
            FContent.LOCAL_RESOURCE_PATH = root;
        }

        [Fact]
        public void GameFormsAreMadeAndEachFeatureOpens()
        {
            Game g = StartedGame();
            var forms = (List<FrmBase>)typeof(Game).GetField("m_formList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(g);
            Assert.Contains(g.FrmFood, forms);
            Assert.Contains(g.FrmDefendRecord, forms);
            Assert.Contains(g.FrmBagLevelUp, forms);
            Assert.Contains(g.FrmGMMain, forms);

            // The chamber of commerce is opened once its orders are known (its menu unlocks with them).
            bool orders = false;
            GameCenter.Controller.TradeTask.TradeOrdersEvent += (s, e) => orders = true;
            GameCenter.Controller.TradeTask.SyncOrders();
            Adventure.Tests.Server.ServerFixture.Pump(() => orders);
            FrmBase[] entries = { g.FrmAdv, g.FrmMyBase, g.FrmHeroList, g.FrmBag2, g.FrmFood, g.FrmFengShen, g.FrmArean,
                g.FrmMining, g.FrmShop, g.FrmQuest, g.FrmFriends, g.FrmTrade, g.FrmTradeTroop, g.FrmNewActivity, g.FrmVip,
                g.FrmRechargeRecords, g.FrmSettings2, g.FrmAcfun, g.FrmGMMain };
            // Each form is shown, checked, ticked once with 33 and closed before the next one, so
            // only one entry form is open at a time.
            foreach (FrmBase form in entries)
            {
                form.Show();
                // The type name serves as the failure message, naming the form that did not show.
                Assert.True(form.IsVisable, form.GetType().Name);
                form.Update(33);
                form.Close();
            }
            // Called without Show, which shows that SetData opens the form by itself.
            g.FrmDefendRecord.SetData();
            Assert.True(g.FrmDefendRecord.IsVisable);
            g.FrmDefendRecord.Close();
        }

        /// <summary>
        /// Every field not passed here keeps its default, so a food is on sale only when price is
        /// non-zero.
        /// </summary>
        static FoodTemplate Food(int id, bool onceADay = false, int minEatLimit = 0, int price = 0)
        {
            return new FoodTemplate { Id = id, IsOnceEveryday = onceADay, MinEatLimit = minEatLimit, ShopPrice = price };
        }

        /// <summary>
        /// Foods 201 (once a day), 202 (only at stamina 10 or less) and 203 (on sale for 5);
        /// held: the foods held (one of each); eatenToday: the food eaten earlier today.
        /// </summary>
        [Theory]
        [InlineData(new[] { 201, 202, 203 }, 0, 50, 201)]
        [InlineData(new[] { 201, 202, 203 }, 201, 50, 203)]
        [InlineData(new[] { 202 }, 0, 50, 203)]
        [InlineData(new[] { 202 }, 0, 10, 202)]
        [InlineData(new int[0], 201, 50, 203)]
        public void StaminaShortOffersTheFirstFoodThatCanBeEatenNowElseOneOnSale(int[] held, int eatenToday, int strength, int offered)
        {
            // Clears the shared template list so only these three foods exist. Later tests see
            // this list.
            Templates.Food.Clear();
            Templates.Food.AddRange(new[] { Food(201, onceADay: true), Food(202, minEatLimit: 10), Food(203, price: 5) });
            var model = GameCenter.Controller.Model;
            model.Res.Foods = held.Select(id => new ResouceItem { ResId = id, Num = 1 }).ToList();
            model.Res.Strength = strength;
            // When eatenToday is 0 the entry names no food, so nothing counts as eaten. For
            // example, in row two food 201 has been eaten today and 202 needs stamina of 10 or
            // less, so the held 203 is offered.
            model.Player.EatedFoods = new List<EatedFood> { new EatedFood { FoodId = eatenToday, LastEatTime = OneServer.NowTime } };

            Assert.Equal(offered, FrmFood.ChooseFood().Id);
        }

        [Fact]
        public void NothingHeldOrOnSaleOffersNoFood()
        {
            Templates.Food.Clear();
            Templates.Food.Add(Food(201));
            // Food 201 has price 0, so nothing is on sale. Strength and EatedFoods keep whatever
            // the last test set.
            GameCenter.Controller.Model.Res.Foods = new List<ResouceItem>();

            Assert.Null(FrmFood.ChooseFood());
        }

        /// <summary>
        /// A claimed defence log (reply 2912 off the wire) hides its row's claim button and the dot on the
        /// ladder's defence button goes out with the last unclaimed log.
        /// </summary>
        [Fact]
        public void ClaimingTheLastUnclaimedLogPutsTheDefenceDotOut()
        {
            Game g = StartedGame();
            // This is the live model list, so clearing it leaves exactly one unclaimed log (LogId
            // 1) and one claimed log.
            var logs = GameCenter.Controller.Model.FSPlayer.BeChallengeLogs;
            logs.Clear();
            logs.Add(new FSChallengeLog { LogId = 1, Name = "a", LogTime = OneServer.NowTime });
            logs.Add(new FSChallengeLog { LogId = 2, Name = "b", LogTime = OneServer.NowTime, IsGetReward = true });
            g.FrmDefendRecord.SetData();
            g.FrmDefendRecord.Update(33);
            var dot = (AdvGame.View.Components.CImage)typeof(AdvGame.View.Forms.FengShen.FrmFengShen)
                .GetField("m_imgDefendDot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(g.FrmFengShen);
            // Recomputes the dot from the logs. It is lit because log 1 is unclaimed.
            g.FrmFengShen.CheckDefendDot();
            Assert.True(dot.IsVisval);

            var net = GameCenter.Controller.Net;
            // Calls the non-public Handle as if the reply had come in on NetState, bypassing the
            // socket. The payload bytes are passed exactly as written.
            typeof(DogSE.Client.Core.Task.PacketHandlersBase).GetMethod("Handle", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(net.PacketHandlers, new object[] { net.NetState, (ushort)2912, new byte[] { 0, 1, 0, 0, 0 } });

            var rows = (List<AdvGame.View.Forms.FengShen.Components.CDefendItem>)typeof(AdvGame.View.Forms.FengShen.FrmDefendRecord)
                .GetField("m_items", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(g.FrmDefendRecord);
            // logs[0] is LogId 1, the log that was unclaimed before the reply.
            Assert.True(logs[0].IsGetReward);
            // rows[0] matches logs[0] because SetData built the rows from this list in the same
            // order.
            Assert.False(rows[0].btnDefendReward.IsVisval);
            Assert.False(dot.IsVisval);
            g.FrmDefendRecord.Close();
        }
    }
}

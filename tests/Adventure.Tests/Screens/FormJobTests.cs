/*
 * Runs xUnit checks, one at a time in the "Screens" collection, on the game that ScreenTests
 * starts against a local server. Each check drives a form, tells it to show, clicks it, updates it
 * or feeds it a packet, and then reads the form's private fields by reflection to see what it
 * asked of the server or put on the screen. The client model under GameCenter.Controller, the
 * server's account, FInput and PlayerPrefs are shared by every check, so a check that changes one
 * saves the old value and puts it back in a finally block. Server work is done under
 * ScreenTests.Server.Game.Sync, and ServerFixture.Pump is handed the condition the check waits on.
 */
using System;
using System.Linq;
using System.Reflection;
using Adventure.Client.Entity.Item;
using Adventure.Client.Entity.UserGuids;
using Adventure.Client.Utils;
using AdvGame;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.View.Components;
using Adventure.Tests.Server;
using Xunit;

namespace Adventure.Tests.Screens
{
    using Game = AdvGame.Game;

    /// <summary>What the game's forms ask of the server or show when they open or are tapped (the game of ScreenTests).</summary>
    [Collection("Screens")]
    public class FormJobTests
    {
        /// <summary>
        /// GetField with Instance and NonPublic does not find private fields declared on base
        /// classes, so callers pass the type that declares the field (typeof(FrmTrade),
        /// typeof(FrmRecordClient) and so on) rather than the object's runtime type. A name that is
        /// not found gives null, and GetValue then throws.
        /// </summary>
        static object Field(object o, Type t, string name)
        {
            return t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>The started game with no form shown and every image loaded (no frames run here to finish a form's animation).</summary>
        static Game NoFormShown()
        {
            Game g = ScreenTests.StartedGame();
            // Every check begins here, so a form that an earlier check left visible does not
            // change what the next one sees.
            g.HideAllForm();
            ScreenTests.LoadImages();
            return g;
        }

        [Fact]
        public void MineAsksForItsMapWhenItShows()
        {
            Game g = NoFormShown();
            bool synced = false;
            EventHandler<EventArgs> h = (s, e) => synced = true;
            // The handler is attached before the form shows, so the sync raised in answer to Show
            // is not missed. It is detached afterwards so that a later sync in another check does
            // not set this check's captured local.
            GameCenter.Controller.MiningMap.SyncMiningMapEvent += h;
            g.FrmMining.Show();
            ServerFixture.Pump(() => synced);
            GameCenter.Controller.MiningMap.SyncMiningMapEvent -= h;
        }

        [Fact]
        public void ChamberOfCommerceRowsAreCentredOnTheScreen()
        {
            Game g = NoFormShown();
            bool orders = false;
            GameCenter.Controller.TradeTask.TradeOrdersEvent += (s, e) => orders = true;
            // The orders come from the server first. RefreshTrade runs only after the event has
            // fired, so the rows are built from orders that have arrived.
            GameCenter.Controller.TradeTask.SyncOrders();
            ServerFixture.Pump(() => orders);
            g.FrmTrade.RefreshTrade();

            var rows = (System.Collections.IList)Field(g.FrmTrade, typeof(AdvGame.View.Forms.Trade.FrmTrade), "m_records");
            // A row counts as centred when its midpoint in screen terms (form X plus row X plus
            // half the row's width) is half of LOGIC_WIDTH. For example, a form at X 100 holding a
            // row at X 80 that is 200 wide has its midpoint at 100 + 80 + 100 = 280.
            Assert.All(rows.Cast<AdvGame.View.ComponentBase>(), o => Assert.Equal(Game.LOGIC_WIDTH / 2f, g.FrmTrade.X + o.X + o.Width / 2f));
        }

        [Fact]
        public void FullBagOffersItsUnlockScreen()
        {
            Game g = NoFormShown();
            var bag = GameCenter.Controller.Model.Bag;
            int max = bag.MaxCount;
            // Setting MaxCount to the number of items held makes the bag exactly full. The finally
            // block restores MaxCount even when the assertion fails, because later checks share
            // this bag.
            bag.MaxCount = bag.Items.Count;
            try
            {
                g.FrmBag2.Show();
                Assert.True(g.FrmBagLevelUp.IsVisable);
            }
            finally
            {
                bag.MaxCount = max;
            }
        }

        [Fact]
        public void PlayerCardShowsThePlayersFirstHero()
        {
            Game g = NoFormShown();
            // The query is sent for the player's own id. The pump waits until the heroes view
            // becomes visible, which is the view's answer to the query.
            GameCenter.Controller.Friend.QueryFriendInfo(GameCenter.Controller.Model.Player.Id);
            ServerFixture.Pump(() => g.FrmPlayerHerosView.IsVisable);

            var heroes = Field(g.FrmPlayerHerosView, typeof(AdvGame.View.Forms.PlayerOrders.FrmPlayerHerosView), "components2");
            // components2 holds a manager whose own private components list holds the hero
            // sprites. The first sprite is the first hero.
            var sprites = (System.Collections.Generic.List<AdvGame.View.ComponentBase>)Field(heroes, heroes.GetType(), "components");
            Assert.True(sprites[0].IsVisval);
            g.FrmPlayerHerosView.Close();
        }

        [Fact]
        public void BackKeyAsksWhetherToQuitWithTheHoursAndMinutesTheStrengthLasts()
        {
            Game g = NoFormShown();
            var res = GameCenter.Controller.Model.Res;
            int strength = res.Strength;
            // 3 * 3600 + 25 * 60 = 12300, which is 3 hours and 25 minutes when counted in seconds.
            // Strength is restored right after Exit, because the prompt's text has already been
            // built by then.
            res.Strength = 3 * 3600 + 25 * 60;
            try
            {
                Game.LoginProxy.Exit();
            }
            finally
            {
                res.Strength = strength;
            }

            var text = ((CTextArea)Field(g.FrmPopupPrompt, typeof(AdvGame.View.Forms.FrmPopupPrompt), "m_textArea")).Text;
            // Every "25" is removed before a "3" is looked for, so this passes only if the hours
            // appear apart from the minutes.
            Assert.Contains("3", text.Replace("25", ""));
            Assert.Contains("25", text);
            g.FrmPopupPrompt.Close();
        }

        [Fact]
        public void FoodShownOverTheMainScreenBecomesTheCurrentForm()
        {
            Game g = NoFormShown();
            g.FrmAdv.Show();
            g.FrmFood.Show();
            // The current non-Top form: the one the main screen gives way to and Game.Close goes back from.
            Assert.Same(g.FrmFood, Field(g, typeof(Game), "m_lastInForm"));
        }

        [Fact]
        public void RefusedFoodFloatsTheRefusalsText()
        {
            Game g = NoFormShown();
            // A new Workflow for this game is set on it before the packet is handled.
            typeof(Game).GetField("m_workflow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(g, new Workflow(g));
            var net = GameCenter.Controller.Net;
            // The packet handlers' non-public Handle is called directly with packet id 1407 and a
            // one-byte body that holds BuyFoodResult.LessIngot, as if the server had sent it, so
            // no network round trip takes place.
            typeof(DogSE.Client.Core.Task.PacketHandlersBase).GetMethod("Handle", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(net.PacketHandlers, new object[] { net.NetState, (ushort)1407, new[] { (byte)BuyFoodResult.LessIngot } });

            var text = (CTextArea)Field(g.FrmFloatingPrompt, typeof(AdvGame.View.Forms.FrmFloatingPrompt), "m_textArea");
            Assert.NotEmpty(text.Text);
            // The floating text must be exactly the enum's description. The NotEmpty check before
            // it keeps an empty text from matching an empty description.
            Assert.Equal(BuyFoodResult.LessIngot.GetEnumDescription(), text.Text);
        }

        [Fact]
        public void TapOnTheFrontHeroGivesTheClickReward()
        {
            Game g = NoFormShown();
            g.FrmAdv.Show();
            // One 33 ms frame lays out the scene, so hero locations exist before they are read.
            g.FrmAdv.Update(33);
            var scene = ((CAdvScene)Field(g.FrmAdv, typeof(AdvGame.View.Forms.FrmAdv), "scene")).Scene;
            var hero = scene.GetFightHeroLocation().First();
            int money = GameCenter.Controller.Model.Res.Money;

            // The hero's x is scene-local. Adding the X of the scene's parent and of that parent's
            // parent turns it into the screen coordinate that input reads.
            FInput.NewState.MouseState.X = (int)(hero.x + scene.Parent.X + scene.Parent.Parent.X);
            scene.HeroSkip();

            Assert.Equal(money + 1, GameCenter.Controller.Model.Res.Money);
        }

        /// <summary>The login service's notice, shown as the login screen shows it: its lines one under the other, on the screen.</summary>
        [Fact]
        public void NoticeShowsItsLinesOnTheScreen()
        {
            Game g = NoFormShown();
            var web = ScreenTests.Server.Web;
            string notice = web.Notice;
            // "a\r\nb" is two lines split by CR LF. The server's notice is put back in the finally
            // block whether or not the request succeeds.
            web.Notice = "a\r\nb";
            string xml;
            try
            {
                // The notice is fetched over HTTP from the local login service, which is the same
                // path the login screen uses, and is then parsed by GameServerStatus.
                using (var http = new System.Net.Http.HttpClient())
                    xml = http.GetStringAsync("http://127.0.0.1:" + web.Port + "/loginweb/Api/Dalvatra.aspx?uid=" + ScreenTests.Player).Result;
            }
            finally
            {
                web.Notice = notice;
            }
            var status = GameServerStatus.FromXmlString(xml);
            g.FrmNotice.Show(status.Version, new[] { status.Notice }, null);

            var text = ((CTextArea[])Field(g.FrmNotice, typeof(AdvGame.View.Forms.FrmNotice), "m_textAreas")).Single();
            // A one-line text area of the same width, with the same options, serves as the
            // yardstick: the notice's area must be taller than it, so both lines were laid out.
            var line = new CTextArea(g.FrmNotice, 110) { Width = text.Width, AllowMultiLine = true, AutoWidth = false, Text = "a" };
            Assert.True(text.GetTextHeight() > line.GetTextHeight());
            Assert.InRange(g.FrmNotice.X + text.X, 0, Game.LOGIC_WIDTH - text.Width);
            g.FrmNotice.Close();
        }

        /// <summary>The controls the player needs to leave or use these forms lie on the screen.</summary>
        [Theory]
        [InlineData("FrmEmployManyHero", "btnOK")]
        [InlineData("FrmMoneyCheats", "lblReward")]
        [InlineData("FrmVip", "m_backBtn")]
        [InlineData("FrmTempleHeroView", "btnTrade")]
        [InlineData("FrmTempleRefreshNotice", "btnBuy")]
        [InlineData("FrmArtifact", "btnViewResouce")]
        [InlineData("FrmResouceView", "btnOK")]
        [InlineData("FrmBagLevelUp", "m_textArea")]
        [InlineData("FrmRiftReset", "btnBuy")]
        [InlineData("FrmFoodPrompt", "m_btnBuyAdd")]
        [InlineData("FrmUnManyEmploy", "m_btnUnEmploy")]
        [InlineData("FrmAwake", "m_labAwakeDescription")]
        [InlineData("FrmRewardItemView", "lblRewardNum")]
        public void FormControlLiesOnTheScreen(string form, string control)
        {
            Game g = NoFormShown();
            // The form is a non-public property of Game named by the inline data, and the control
            // is a field declared on the form's runtime type.
            var frm = (AdvGame.View.FrmBase)typeof(Game).GetProperty(form, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(g);
            var c = (AdvGame.View.ComponentBase)Field(frm, frm.GetType(), control);
            // Buttons are measured by Bounds, their tappable rectangle; other controls are
            // measured by Width and Height.
            float w = c is CButton b ? b.Bounds.width : c.Width, h = c is CButton b2 ? b2.Bounds.height : c.Height;
            // A control lies wholly on the screen when its left edge is between 0 and LOGIC_WIDTH
            // minus its width. If LOGIC_WIDTH were 960, a control 100 wide would pass for left
            // edges from 0 through 860. The same rule applies vertically with LOGIC_HEIGHT.
            Assert.InRange(frm.X + c.X, 0, Game.LOGIC_WIDTH - w);
            Assert.InRange(frm.Y + c.Y, 0, Game.LOGIC_HEIGHT - h);
        }

        /// <summary>The reconnect window shown after a kick draws and updates its leave and retry buttons.</summary>
        [Fact]
        public void ReconnectWindowOffersLeaveAndRetry()
        {
            Game g = NoFormShown();
            var frm = g.FrmReConnectServer;
            // The form's components manager keeps a private components list, which is what gets
            // drawn and updated, so the two buttons must be members of it.
            var manager = Field(frm, frm.GetType(), "components");
            var drawn = ((System.Collections.IList)Field(manager, manager.GetType(), "components")).Cast<object>();

            Assert.Contains(Field(frm, frm.GetType(), "btnLeave"), drawn);
            Assert.Contains(Field(frm, frm.GetType(), "btnDone"), drawn);
        }

        /// <summary>A defence log's reward button lies inside the record list's input area, where a tap reaches it.</summary>
        [Fact]
        public void DefenceRewardButtonLiesInsideTheRecordList()
        {
            Game g = NoFormShown();
            var logs = GameCenter.Controller.Model.FSPlayer.BeChallengeLogs;
            // The player's defence logs are replaced by a single log timed at the server's current
            // time, so the form has exactly one row to bind.
            logs.Clear();
            logs.Add(new Adventure.Client.Entity.FS.FSChallengeLog { LogId = 1, Name = "a", LogTime = DogSE.Library.Time.OneServer.NowTime });
            var frm = g.FrmDefendRecord;
            frm.SetData();
            // One frame of update places the rows and their buttons before positions are read.
            frm.Update(33);

            var list = (CDataListView)Field(frm, frm.GetType(), "m_dataList");
            var row = ((System.Collections.Generic.List<AdvGame.View.Forms.FengShen.Components.CDefendItem>)Field(frm, frm.GetType(), "m_items"))[0];
            float x = frm.X + row.X + row.btnDefendReward.X;
            // The button's screen x (form, row and button offsets added) must fall in the list's
            // input area, from its left edge to its right edge minus the button's width.
            Assert.InRange(x, frm.X + list.X, frm.X + list.X + list.InputSize.x - row.btnDefendReward.Bounds.width);
            frm.Close();
        }

        /// <summary>The exp (or story) reward window shows at its first use, its 确定 inside the window (a tap there that falls outside would close the next window too).</summary>
        [Theory]
        [InlineData(Adventure.Client.Entity.Template.RewardEventType.Exp)]
        [InlineData(Adventure.Client.Entity.Template.RewardEventType.Story)]
        public void ExperienceRewardShowsItsWindowAtFirstUse(Adventure.Client.Entity.Template.RewardEventType type)
        {
            Game g = NoFormShown();
            // A new window is built for this check rather than taken from the game, and it is
            // shown once with a single reward of the type given.
            var frm = new AdvGame.View.Forms.Prompt.FrmPromptRewardDesciption(g);
            frm.SetData(new Adventure.Client.Logic.Controller.Rewards.RewardResultEventArgs
            {
                ViewRewards = new[] { new Adventure.Client.Entity.Adventure.ViewReward { Type = type, Param2 = 100 } },
            });
            frm.ShowDialog();

            frm.Update(33);

            Assert.True(frm.IsVisable);
            var done = (CButton)Field(frm, frm.GetType(), "btnDone");
            // The button's Y and height are relative to the window, so its bottom edge must lie
            // between 0 and the window's height.
            Assert.InRange(done.Y + done.Bounds.height, 0, frm.Height);
            frm.Close();
        }

        /// <summary>
        /// The reward window shows every artifact of the table (each icon is in the icon atlas), its 确定 inside the
        /// window (a tap there that falls outside would close the next window too).
        /// </summary>
        [Fact]
        public void ArtifactRewardWindowShowsEachArtifact()
        {
            Game g = NoFormShown();
            var frm = new AdvGame.View.Forms.Prompt.FrmPromptRewardProperty(g);
            // The same window is reused for every artifact and closed after each one before the
            // next is shown. The artifact's name is the assertion message, so a failure names the
            // artifact that failed.
            foreach (var artifact in Adventure.Client.Entity.Template.Templates.Artifacts)
            {
                frm.SetData(new Adventure.Client.Logic.Controller.Rewards.RewardResultEventArgs
                {
                    ViewRewards = new[] { new Adventure.Client.Entity.Adventure.ViewReward { Type = Adventure.Client.Entity.Template.RewardEventType.UnlockArtifact, Param1 = artifact.Id } },
                });
                frm.ShowDialog();
                frm.Update(33);

                Assert.True(frm.IsVisable, artifact.Name);
                var done = (CButton)Field(frm, frm.GetType(), "btnDone");
                Assert.InRange(done.X + done.Bounds.width, 0, frm.Width);
                frm.Close();
            }
        }

        /// <summary>Once the artifact achievement shown is claimed and none is left to claim, its claim button goes.</summary>
        [Fact]
        public void ClaimedArtifactAchievementLosesItsClaimButton()
        {
            Game g = NoFormShown();
            var info = (AdvGame.View.Forms.Arena.ArtifactAchievementInfo)Field(g.FrmArenaViewArtifact, g.FrmArenaViewArtifact.GetType(), "info1");
            // Four logs share achievement template 1. Only the first is Finish, so it is the one
            // that can be claimed, and after it becomes Receive none is left to claim.
            var logs = Enumerable.Range(0, 4).Select(i => new Adventure.Client.Entity.Achievements.AchievementLog
            {
                Template = Adventure.Client.Entity.Template.Templates.GetAchievementTemplate(1),
                Status = i == 0 ? Adventure.Client.Entity.Achievements.AchievementStatus.Finish : Adventure.Client.Entity.Achievements.AchievementStatus.UnActive,
            }).ToList();
            info.Show(logs);
            logs[0].Status = Adventure.Client.Entity.Achievements.AchievementStatus.Receive;
            // BindData is called again after the status change, so the button reflects the claimed
            // state.
            info.BindData();

            Assert.False(((CButton)Field(info, info.GetType(), "btnGetReward")).IsEnable);
        }

        [Fact]
        public void HeroMovedOneRowDownKeepsItsPlace()
        {
            Game g = NoFormShown();
            var heros = GameCenter.Controller.Model.HeroTeam.Heros;
            // Two heroes are needed. When the client has fewer, a hero created on the server from
            // the first entry of the full pool is synced to the account, and the pump waits until
            // the client holds two.
            if (heros.Count < 2)
            {
                lock (ScreenTests.Server.Game.Sync)
                {
                    var a = ScreenTests.Server.Game.Accounts.Find(ScreenTests.Player);
                    GameServer.Heroes.Sync(a, Adventure.Client.Entity.Hero.SyncHeroType.Add, new[] { GameServer.Heroes.Create(a, GameServer.Heroes.Pool(o => true)[0].Id, false, null) });
                }
                ServerFixture.Pump(() => heros.Count >= 2);
            }
            var hero = heros[0];
            var t = typeof(AdvGame.View.Forms.HeroView.FrmReSetIndex);
            g.FrmReSetIndex.Show(hero);
            var list = (CDataListView)Field(g.FrmReSetIndex, t, "m_heroListView");
            // The list is moved down by DataSize.y before OK is pressed.
            list.OffsetY += (int)list.DataSize.y;

            // The click handler is called by reflection with a null sender, as a tap would call
            // it.
            t.GetMethod("btnOk_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(g.FrmReSetIndex, new object[] { null, EventArgs.Empty });

            // The client's order changes at once, before any pump. The pump then waits, under the
            // server's lock, until the server's account has the same hero second.
            Assert.Same(hero, heros[1]);
            ServerFixture.Pump(() =>
            {
                lock (ScreenTests.Server.Game.Sync)
                    return ScreenTests.Server.Game.Accounts.Find(ScreenTests.Player).Heroes[1].HeroId == hero.HeroId;
            });
        }

        [Fact]
        public void SpeedUpWithNoCountLeftNamesTheNextVipLevelsCount()
        {
            Game g = NoFormShown();
            var player = GameCenter.Controller.Model.Player;
            // The check relies on the player starting at VIP 0. The text must name the count of
            // VIP level 1, the next level up.
            Assert.Equal(0, player.VipLevel);
            g.FrmCheckSpeedAdventure.Show();

            var text = (AdvGame.RichText.RichTextBlock2)Field(g.FrmCheckSpeedAdventure, typeof(AdvGame.View.Forms.Adv.FrmCheckSpeedAdventure), "m_textContext");
            Assert.Contains("每天可加速" + Adventure.Client.Entity.Template.Templates.GetVipLevelTemplate(1).DayofSpeedAdventure + "次", text.Text);
            g.FrmCheckSpeedAdventure.Close();
        }

        /// <summary>
        /// Gold for ingots pays the whole gold its gain row shows, at each of the day's uses (six at VIP 5, the last reading the price list at six);
        /// after a use (FrmCrit closing) its text names the gold gained.
        /// </summary>
        [Fact]
        public void GoldForIngotsPaysTheGoldItShows()
        {
            Game g = NoFormShown();
            var t = typeof(AdvGame.View.Forms.MoneyCheats.FrmMoneyCheats);
            var player = GameCenter.Controller.Model.Player;
            var vip = player.VipLevelTemplate;
            // setVip keeps the server's account and the client's template at the same VIP level.
            // The server side is written under its Sync lock.
            Action<int> setVip = level =>
            {
                lock (ScreenTests.Server.Game.Sync)
                    ScreenTests.Server.Game.Accounts.Find(ScreenTests.Player).VipLevel = level;
                player.VipLevelTemplate = Adventure.Client.Entity.Template.Templates.GetVipLevelTemplate(level);
            };
            Adventure.Client.Logic.Controller.Player.IncreaseGoldCheatsEventEventArgs result = null;
            EventHandler<Adventure.Client.Logic.Controller.Player.IncreaseGoldCheatsEventEventArgs> h = (s, e) => result = e;
            GameCenter.Controller.Player.IncreaseGoldCheatsEvent += h;
            setVip(5);
            try
            {
                g.FrmMoneyCheats.Show();
                // The number of uses is read from the VIP 5 template, so every use of the day is
                // made.
                for (int use = 0; use < player.VipLevelTemplate.DayofIncreaseGoldCheats; use++)
                {
                    string shown = ((CTextArea)Field(g.FrmMoneyCheats, t, "lblReward")).Text;
                    // result is cleared before each use, so the pump waits for this use's event
                    // and not for the previous one.
                    result = null;
                    GameCenter.Controller.Player.GetGoldByIngot();
                    ServerFixture.Pump(() => result != null);
                    g.FrmMoneyCheats.RefreshDisplay();

                    // The row shows the gain before the crit multiplier: a row showing 1000 passes
                    // with a crit of 2 only if the gain is 2000.
                    Assert.Equal(shown, (result.IncreaseGoldNum / result.CritTimes).ToString());
                    string text = ((CTextArea)Field(g.FrmMoneyCheats, t, "lblDescribe")).Text;
                    // The digits between 获得 and 金币 in the description must equal the whole gain,
                    // crit included.
                    Assert.Equal(result.IncreaseGoldNum.ToString(), System.Text.RegularExpressions.Regex.Match(text, @"获得(\d+)金币").Groups[1].Value);
                }
            }
            finally
            {
                GameCenter.Controller.Player.IncreaseGoldCheatsEvent -= h;
                // setVip(0) puts both sides back to level 0, and the saved template object is then
                // restored on the client.
                setVip(0);
                player.VipLevelTemplate = vip;
                g.FrmMoneyCheats.Close();
            }
        }

        /// <summary>The main screen's food guide (its own step, 107) shows while the player is hungry, until the player has eaten once.</summary>
        [Fact]
        public void FoodGuideShowsUntilThePlayerHasEaten()
        {
            Game g = NoFormShown();
            var player = GameCenter.Controller.Player;
            // Every guide step is marked done except the two under test, so no other step can come
            // first.
            foreach (UserGuidTypes t in Enum.GetValues(typeof(UserGuidTypes)))
                if (t != UserGuidTypes.AdvWindowClickEat && t != UserGuidTypes.AdventureFood)
                    player.UpdateUserGuidStatus(t);
            var res = GameCenter.Controller.Model.Res;
            int strength = res.Strength;
            res.Strength = 0;
            g.FrmAdv.Show();
            g.FrmOfflineReward.IsFirstShowed = true;
            Func<UserGuidTypes> guide = () =>
            {
                g.FrmUserGuid.IsVisable = false;
                FInput.handleObject = null;
                // lastCheckTime is reset to DateTime.MinValue before each call of CheckUserGuid,
                // so every call of guide starts from the same state. The guide form is hidden
                // first, so its visibility afterwards reflects only this call.
                typeof(Game).GetField("lastCheckTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(g, DateTime.MinValue);
                typeof(Game).GetMethod("CheckUserGuid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(g, null);
                return g.FrmUserGuid.IsVisable ? g.FrmUserGuid.GetCurrentPointGuidType() : UserGuidTypes.None;
            };
            try
            {
                Assert.Equal(UserGuidTypes.AdvWindowClickEat, guide());
                player.UpdateUserGuidStatus(UserGuidTypes.AdventureFood);
                Assert.Equal(UserGuidTypes.None, guide());
                // Marking AdventureFood done also has to leave the eat step itself reported as
                // done.
                Assert.True(player.CheckUserGuid(UserGuidTypes.AdvWindowClickEat));
            }
            finally
            {
                res.Strength = strength;
                g.FrmUserGuid.IsVisable = false;
            }
        }

        [Fact]
        public void MainScreenReportsItsOwnOpeningTime()
        {
            Game g = NoFormShown();
            // startShowTime is declared on FrmRecordClient, so it is set through that type, here
            // to an hour before now. A report timed from that stale start would read about 3600000
            // ms.
            typeof(AdvGame.View.FrmRecordClient).GetField("startShowTime", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(g.FrmAdv, DogSE.Library.Time.OneServer.NowTime.AddHours(-1));
            // Reports for this form start with "open", then the form type as a byte, then a space.
            // For a type of 3 a report reads "open 3 120ms", and the third token with its trailing
            // m and s trimmed gives 120.
            string open = "open " + (byte)g.FrmAdv.WimdowsType + " ";
            Func<string[]> reports = () =>
            {
                lock (ScreenTests.Server.Game.Sync)
                    return ScreenTests.Server.Game.Accounts.Find(ScreenTests.Player).ClientReports.Where(o => o.StartsWith(open)).ToArray();
            };
            int before = reports().Length;
            g.FrmAdv.Show();
            ServerFixture.Pump(() => reports().Length > before);

            // Under 60000 ms means the reported time was counted from this opening and not from
            // the hour-old start.
            Assert.True(int.Parse(reports().Last().Split(' ')[2].TrimEnd('m', 's')) < 60000, reports().Last());
        }
        /// <summary>Barrage messages on the main screen fly across it and leave it, in every lane (lane 0 too).</summary>
        [Fact]
        public void BarrageMessagesFlyAcrossTheMainScreenAndLeaveIt()
        {
            Game g = NoFormShown();
            var panel = (AdvGame.View.Forms.Acfun.AcfunBulltePanel)Field(g.FrmAdv, typeof(AdvGame.View.Forms.FrmAdv), "m_acfunPanel");
            var t = panel.GetType();
            var messages = (System.Collections.Generic.Queue<Adventure.Client.Entity.BarrageChat.Message>)Field(panel, t, "m_messages");
            var items = (System.Collections.Generic.List<AdvGame.View.Forms.Acfun.AcfunBullteItem>)Field(panel, t, "m_items");
            // The barrage setting is a static non-public property of Workflow. It is saved,
            // switched on for the check and restored in the finally block, together with the
            // main-screen flag.
            var setting = typeof(Workflow).GetProperty("PlayerBarrageSet", BindingFlags.Static | BindingFlags.NonPublic);
            object before = setting.GetValue(null);
            setting.SetValue(null, new Adventure.Client.Entity.BarrageChat.PlayerBarrageSet { IsOpen = true });
            var shown = typeof(Game).GetField("m_lastUpdateIsAdvForm", BindingFlags.Instance | BindingFlags.NonPublic);
            shown.SetValue(g, true);
            bool lane0 = false;
            try
            {
                // Each round queues eight messages, for up to 20 rounds, and the rounds stop early
                // once lane 0 has been seen.
                for (int round = 0; round < 20 && !lane0; round++)
                {
                    for (int i = 0; i < 8; i++)
                        messages.Enqueue(new Adventure.Client.Entity.BarrageChat.Message { PlayerName = "p", Context = "message " + i });
                    // Up to 3000 frames of 33 ms, about 99 seconds of game time, are run while
                    // anything is queued or on screen. After each round both the queue and the
                    // items must be empty, so every message flew off.
                    for (int frame = 0; frame < 3000 && messages.Count + items.Count > 0; frame++)
                    {
                        panel.Update(33);
                        lane0 |= items.Any(o => o.ChanneclId == 0);
                    }
                    Assert.Empty(messages);
                    Assert.Empty(items);
                }
                Assert.True(lane0);
            }
            finally
            {
                shown.SetValue(g, false);
                setting.SetValue(null, before);
                messages.Clear();
                items.Clear();
            }
        }

        /// <summary>The bag shows the junk's exp total beside its gold, as 一键使用 gives both.</summary>
        [Fact]
        public void BagShowsTheJunksExpTotalBesideItsGold()
        {
            Game g = NoFormShown();
            // The first Debris item with a positive Param2 is used, and two of it are added on the
            // server so the client's bag receives them.
            var junk = Adventure.Client.Entity.Template.Templates.Items.First(o => o.ItemType2 == Adventure.Client.Entity.Template.ItemType2.Debris && o.Param2 > 0);
            lock (ScreenTests.Server.Game.Sync)
                GameServer.Items.Add(ScreenTests.Server.Game.Accounts.Find(ScreenTests.Player), junk.Id, 2);
            var bag = GameCenter.Controller.Model.Bag;
            ServerFixture.Pump(() => bag.Items.Any(o => o.TemplateId == junk.Id && o.Num >= 2));
            g.FrmBag2.Show();
            var t = g.FrmBag2.GetType();
            var lblExp = (CTextArea)Field(g.FrmBag2, t, "lblExp");
            var drawn = (System.Collections.IList)Field(Field(g.FrmBag2, t, "components"), typeof(AdvGame.View.Forms.HeroView.Components.FormComponentManager), "components");

            Assert.Contains(lblExp, drawn.Cast<object>());
            Assert.True(lblExp.IsVisval);
            // The label must show the sum of Param2 times Num over every Debris stack in the bag.
            // Two pieces with a Param2 of 5 give "10".
            Assert.Equal(bag.Items.Where(o => o.Template.ItemType2 == Adventure.Client.Entity.Template.ItemType2.Debris).Sum(o => o.Template.Param2 * o.Num).ToString(), lblExp.Text);
            g.FrmBag2.Close();
        }

        /// <summary>The login screen names the server last played 最近登录, and one picked for the player 推荐服务器.</summary>
        [Fact]
        public void LoginScreenHeadsTheLastPlayedServerAsSuch()
        {
            Game g = NoFormShown();
            var servers = new[] { new AdvGame.GameServer { GameZoneId = 7, Name = "a" }, new AdvGame.GameServer { GameZoneId = 8, Name = "b", Recommend = true } };
            var heading = (CImage)Field(g.FrmLogin, typeof(AdvGame.View.Forms.FrmLogin), "imgLastLogin");
            // The stored last-login server id is saved and restored in the finally block, because
            // PlayerPrefs is shared.
            int last = UnityEngine.PlayerPrefs.GetInt("lastloginserverid", 0);
            try
            {
                // With id 0, neither server is the last one played, so the heading falls to the
                // recommended server. With 7, server "a" matches it.
                UnityEngine.PlayerPrefs.SetInt("lastloginserverid", 0);
                g.FrmLogin.SetGameServer(servers);
                Assert.EndsWith("推荐服务器.png", heading.Image.Inculde);
                UnityEngine.PlayerPrefs.SetInt("lastloginserverid", 7);
                g.FrmLogin.SetGameServer(servers);
                Assert.EndsWith("最近登录.png", heading.Image.Inculde);
            }
            finally
            {
                UnityEngine.PlayerPrefs.SetInt("lastloginserverid", last);
            }
        }

        /// <summary>A news row takes a tap anywhere along the list's row, not only on its left part.</summary>
        [Fact]
        public void NewsRowTakesTapsAcrossTheWholeRow()
        {
            Game g = NoFormShown();
            var row = new AdvGame.View.Forms.News.Components.CNewsItem(g.FrmNewsList);
            var list = (CDataListView)Field(g.FrmNewsList, g.FrmNewsList.GetType(), "m_listView");

            // The row's tappable width must equal the width the list gives each row.
            Assert.Equal(list.DataSize.x, row.Bounds.width);
        }
        /// <summary>FrmWeapon's 进阶 is greyed while its request is out and lit again after, as 锻造 is (a refusal leaves the page bound as it was).</summary>
        [Fact]
        public void WeaponAdvanceButtonComesBackAfterItsRequest()
        {
            Game g = NoFormShown();
            var info = new AdvGame.View.Forms.HeroView.Components.CHeroWeaponInfo(g.FrmWeapon);
            var t = info.GetType();
            // The weapon info is built directly and its private hero and isOkAdvance fields are
            // set, so the click handler can run without the page having been bound.
            t.GetField("m_hero", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(info, GameCenter.Controller.Model.HeroTeam.Heros.First());
            t.GetField("isOkAdvance", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(info, true);
            // Game's static pending-invoke list receives the task that the click queues, and the
            // last entry is taken as that task.
            var invokes = (System.Collections.Generic.List<InvokeTask>)typeof(Game).GetField("m_willAddInvokeActions", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var button = (CButton)Field(info, t, "btnAdvance");

            t.GetMethod("btnAdvance_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(info, new object[] { null, EventArgs.Empty });
            Assert.False(button.IsEnable);
            var task = invokes.Last();
            // The task is run 33 ms at a time until its Func returns true, and only then is the
            // button expected to be lit again.
            while (!task.Func(33))
            {
            }
            Assert.True(button.IsEnable);
        }
        /// <summary>A press on a sliding vertical list (no fixed snapping, as the notice's) stops it under the finger.</summary>
        [Fact]
        public void PressOnASlidingListStopsIt()
        {
            Game g = NoFormShown();
            var list = (CDataListView)Field(g.FrmNotice, typeof(AdvGame.View.Forms.FrmNotice), "m_dataListView");
            // MouseType is set by reflection, and the old input values are put back in the finally
            // block.
            var type = typeof(FInput).GetProperty("MouseType");
            var state = FInput.NewState.MouseState;
            int x = state.X, y = state.Y;
            try
            {
                // 1000 stands for a slide still pending. The press lands 10 pixels inside the
                // list's top-left corner in screen coordinates, and handleObject is cleared so
                // nothing else holds the input.
                list.WillMoveY = 1000;
                state.X = (int)(g.FrmNotice.X + list.X + 10);
                state.Y = (int)(g.FrmNotice.Y + list.Y + 10);
                type.SetValue(null, FMouseType.Down);
                FInput.handleObject = null;
                list.Update(33);

                Assert.Equal(0, list.WillMoveY);
            }
            finally
            {
                type.SetValue(null, FMouseType.Normal);
                state.X = x;
                state.Y = y;
                FInput.handleObject = null;
            }
        }

        /// <summary>Scaled text, as the VIP level on the top menu, is centred and right-aligned by its scaled width.</summary>
        [Fact]
        public void ScaledTextIsPlacedByItsScaledWidth()
        {
            NoFormShown();
            // A new FGraphics with the Font shader is used. Its private m_steps list records the
            // quads that each text call produces.
            var g = new FGraphics(UnityEngine.Shader.Find("Font"));
            var steps = (System.Collections.Generic.List<FGraphicsStep>)Field(g, typeof(FGraphics), "m_steps");
            var scale = new UnityEngine.Vector2(2, 2);
            string root = FContent.LOCAL_RESOURCE_PATH;
            // The resource root is pointed at the game's content folder, relative to the test's
            // output directory, so the font can be read. It is restored in the finally block.
            FContent.LOCAL_RESOURCE_PATH = System.IO.Path.Combine(AppContext.BaseDirectory, "../../../../../002_AdvGame/Content/");
            try
            {
                // The graphics object is marked begun through its private field before any text
                // call.
                typeof(FGraphics).GetField("m_hasBegun", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(g, true);
                g.CenterText("12", 300, 100, scale: scale);
                // The text's left edge is the smallest first-corner x and its right edge the
                // largest third-corner x. With a left of 260 and a right of 338, (260 + 338 + 2) /
                // 2 = 300. Steps are cleared before the right-aligned call, so only its quads are
                // measured.
                Assert.Equal(300, (steps.Min(o => o.Conrners[0].x) + steps.Max(o => o.Conrners[2].x) + 2) / 2, 2);
                steps.Clear();
                g.RightText("12", 300, 100, scale: scale);
                Assert.Equal(300, steps.Max(o => o.Conrners[2].x) + 2, 2);
            }
            finally
            {
                FContent.LOCAL_RESOURCE_PATH = root;
            }
        }
    }
}

/*
 * Runs the login screen as a state machine over Status. While Loading it shows only a progress bar
 * and a message fed through SetData. DownloadFinish switches to WaitPlatformLogin, subscribes
 * OnLoginResult and starts an auto-login. A successful result fills the server list and switches
 * to WaitEnterGame, where the player picks a server and enters through Login2. OnUpdate and OnDraw
 * dispatch on Status every frame, and the platform type decides whether one login button or a
 * QQ/Weixin pair exists, so every path checks it first. PlayerPrefs keys "account" and
 * "lastloginserverid" keep the account and last server between runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using Adventure.Client.Entity.Common;
using Assets.Script.LoginProxy;
using DogSE.Client.Core;
using DogSE.Library.Log;
using DogSE.Library.Util;
using UnityEngine;
namespace AdvGame.View.Forms
{
    internal class FrmLogin : FrmBase
    {
        public override FrmType Type
        {
            get
            {
                return FrmType.FillScreen;
            }
        }

        /// <summary>
        /// Names the login image folder as the only image root; baseFolder and both particle
        /// classes load from that same folder.
        /// </summary>
        public override string[] UsingImageRoot
        {
            get
            {
                return new string[]
                {
                    FContent.PATH_UI + "login"
                };
            }
        }

        /// <summary>
        /// Status line drawn above the progress bar in the Loading state; only SetData assigns it.
        /// </summary>
        private string message;

        private FImage imgBackground;
        private FImage imgProgBackground;

        private CButtonZoom btnLogin;
        private CButtonZoom btnLogin_qq;
        private CButtonZoom btnLogin_wx;
        private CButtonZoom btnLogoff;
        private CButtonZoom btnEnterGame;
        private CCenterTextArea txtLoginAccountName;

        private CButton btnPlatfromShow;

        public CInputBox inputAccount { get; private set; }

        /// <summary>
        /// Progress bar used only in the Loading state; X is fixed at 145 in the constructor, while
        /// UpdateDownProgerss re-sets Y on every update.
        /// </summary>
        private CProgressBarMask prog;
        private CImage imgLogo;
        private CImage imgLastLogin;
        private CImage imgServerList;
        private CDataListView listServerList;

        /// <summary>
        /// Background of one server row; its size also sets the list row size, the list viewport
        /// and the hit area over the selected server.
        /// </summary>
        private FImage imgGameServerBG;

        /// <summary>
        /// Single comet animation that loops on its own frame counter; DrawAnimation draws it after
        /// the dots.
        /// </summary>
        private LoadingParticle_2 particles2 = new LoadingParticle_2();

        /// <summary>
        /// Pool of drifting dots; DrawAnimation removes dead ones and adds at most one new dot per
        /// frame until there are 20.
        /// </summary>
        private List<LoadingParticle_1> particles1 = new List<LoadingParticle_1>();

        /// <summary>
        /// Vertical shift for the whole login layout, set once in InitLogin from the aspect ratio
        /// through GetRate(-160, 0), so it lies between -160 and about 0.
        /// </summary>
        private int offsetY;

        private readonly string baseFolder = FContent.PATH_UI + "login/";

        /// <summary>
        /// Light blue (124/255, 213/255, 1) used for the two warning lines at the bottom.
        /// </summary>
        private Color wanringColor = new Color(124 / 255f, 213 / 255f, 1f);

        private CButton btnSelectGameServerBG;

        private CTextArea txtSelectGameServer;

        /// <summary>
        /// Invisible hit area that is never drawn; DrawLogin moves it onto the selected-server row,
        /// and a click on it toggles the server list.
        /// </summary>
        private CHitArea btnSelectGameServerArea;

        /// <summary>
        /// True while the server list is open; DrawLogin and UpdateLogin switch between the list
        /// and the normal controls on this flag.
        /// </summary>
        private bool isSelectServer;

        /// <summary>
        /// Server that the enter button logs into; SetGameServer picks it and a list click replaces
        /// it; it is null when the received list is empty.
        /// </summary>
        private GameServer selectServer;

        /// <summary>
        /// Servers from the last successful login result; the list view reads the count live
        /// through GetDataLength, so refilling this list needs no other update.
        /// </summary>
        private List<GameServer> GameServers = new List<GameServer>();

        /// <summary>
        /// Result of the last successful login; btnEnterGame_CLick passes its LoginTakon to Login2,
        /// so entering depends on OnLoginResult having succeeded first.
        /// </summary>
        GameServerStatus gameServerStatus;

        /// <summary>
        /// Set by SetGameServer to true when no server matches the stored id; it decides which
        /// caption image imgLastLogin shows.
        /// </summary>
        private bool hasLastLogin;

        /// <summary>
        /// Shared background image for the account box, the platform button, the welcome text and
        /// the welcome row in DrawPlatformLogin.
        /// </summary>
        private FImage bg2;

        /// <summary>
        /// Loads the background images and builds every control through InitLogin before hooking
        /// events, because the click handlers attach to buttons that InitLogin creates.
        /// </summary>
        public FrmLogin(Game game)
            : base(game)
        {
            imgBackground = FContent.LoadImage(FContent.PATH_UI + "login/底图.png");
            imgProgBackground = FContent.LoadImage(FContent.PATH_UI + "login/进度条底.png");

            InitLogin();

            prog = new CProgressBarMask(
                this,
                FContent.LoadImage(FContent.PATH_UI + "login/进度条.png")
            );
            prog.X = 145;

            // A failed connect shows a message and re-enables login through Net_NetStateConnect; a
            // disconnect re-enables login directly through SetLoginButtonEnable.
            GameCenter.Controller.Net.NetStateConnect += new EventHandler<NetStateConnectEventArgs>(Net_NetStateConnect);
            GameCenter.Controller.Net.NetStateDisconnect += (s, e) =>
            {
                SetLoginButtonEnable();
                Logs.Info("Net state is disconnect.");
            };

            // Handler wiring follows the same platform split that InitLogin used to create
            // buttons: QQ and Weixin attach to the button pair, every other type attaches to the
            // single btnLogin.
            if (IsPlatformLogin)
            {
                btnLogin.Click += OnLoginOtherPlatform;
                btnPlatfromShow.Click += new EventHandler(btnPlatfromShow_Click);
            }
            else if (Game.LoginProxy.PlatformType != PlatformTypes.QQ && Game.LoginProxy.PlatformType != PlatformTypes.Weixin)
            {
                btnLogin.Click += OnLoginSeflPlatform;
            }
            else
            {
                btnLogin_qq.Click += OnLoginSeflPlatform_QQ;
                btnLogin_wx.Click += OnLoginSeflPlatform_WX;
            }

        }

        /// <summary>
        /// Ends the Loading state: switches to WaitPlatformLogin, subscribes OnLoginResult, enables
        /// the login buttons for this platform and starts an auto-login. Unlike ReInLogin, it does
        /// not remove an earlier OnLoginResult subscription before adding one.
        /// </summary>
        public void DownloadFinish()
        {
            Status = LoginFofrmStatus.WaitPlatformLogin;

            Game.LoginProxy.LoginResult += OnLoginResult;

            if (Game.LoginProxy.PlatformType != PlatformTypes.QQ && Game.LoginProxy.PlatformType != PlatformTypes.Weixin)
                btnLogin.IsEnable = true;
            else
            {
                btnLogin_qq.IsEnable = true;
                btnLogin_wx.IsEnable = true;
            }

            // PlayerPrefs.GetString returns an empty string for a missing key, so on a first run
            // AutoLogin receives an empty account.
            string account = PlayerPrefs.GetString("account");

            Game.LoginProxy.AutoLogin(account);
        }

        /// <summary>
        /// Draws one server row: the background, the name at x+20, the character name at x+180 if
        /// it has one, and the status text centred at x+380, 28 below y. Every text uses the status
        /// colour.
        /// </summary>
        private void DrawServer(FGraphics g, GameServer server, float x, float y)
        {
            Color c = GetColor(server.Status);
            g.Draw(imgGameServerBG, x, y);

            g.Text(server.Name, x + 20, y + 16, c);
            if (!string.IsNullOrEmpty(server.CharacterName))
            {
                g.Text(server.CharacterName, x + 180, y + 16, c);
            }

            g.CenterText(GetStatusText(server.Status), x + 380, y + 16 + 12, c);
        }

        /// <summary>
        /// Busy is red, Maintain is gray and New is yellow; any other status, including the normal
        /// one, is white.
        /// </summary>
        private Color GetColor(ServerStatus status)
        {
            switch (status)
            {
                case ServerStatus.Busy:
                    return Color.red;
                case ServerStatus.Maintain:
                    return Color.gray;
                case ServerStatus.New:
                    return Color.yellow;
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// Gives the bracketed label for each status, run through Lang.Trans; same cases as
        /// GetColor, with every other status falling to the default label.
        /// </summary>
        private string GetStatusText(ServerStatus status)
        {
            switch (status)
            {
                case ServerStatus.Busy:
                    return Lang.Trans("(爆满)");
                case ServerStatus.Maintain:
                    return Lang.Trans("(维护中)");
                case ServerStatus.New:
                    return Lang.Trans("(新服)");
                default:
                    return Lang.Trans("(流畅)");
            }
        }

        /// <summary>
        /// Interpolates a layout value from the aspect ratio: above 0.75 it returns shortVlaue,
        /// below 0.56525 it returns hightValue, and in between it blends linearly. Example: with a
        /// ratio of 0.65 and (-160, 0), perValue = 0.1/0.1875 ≈ 0.533 and the result is 160*0.533 -
        /// 160 ≈ -74.7.
        /// </summary>
        private float GetRate(int shortVlaue, int hightValue)
        {
            float rate = Game.LOGIC_WIDTH / Game.LOGIC_HEIGHT;
            if (rate > 0.75f)
            {
                return shortVlaue;
            }
            else if (rate < 0.56525f)
            {
                return hightValue;
            }
            else
            {
                // perValue is 0 at a ratio of 0.75 and reaches 1 at 0.5625 (0.75 - 0.1875), so the
                // blend runs from shortVlaue up to hightValue.
                float perValue = (0.75f - rate) / 0.1875f;
                float v = (hightValue - shortVlaue) * perValue + shortVlaue;
                return v;
            }
        }

        /// <summary>
        /// Creates every control and places it relative to offsetY, centring images as (LOGIC_WIDTH
        /// - width) / 2. Only one set of login buttons is created, chosen by platform type, so the
        /// other set stays null; every later access checks the platform again before touching them.
        /// </summary>
        private void InitLogin()
        {
            imgGameServerBG = FContent.LoadImage(baseFolder + "普通文字底框.png");

            // The cast truncates toward zero: a blended -74.7 becomes -74, and every Y below moves
            // by that amount.
            offsetY = (int)GetRate(-160, 0);

            imgLogo = new CImage(this);
            imgLogo.Image = FContent.LoadImage(baseFolder + "冒险替代名.png");
            imgLogo.X = (Game.LOGIC_WIDTH - imgLogo.Image.Width) / 2;
            imgLogo.Y = offsetY + 210;

            imgLastLogin = new CImage(this);
            imgLastLogin.Image = FContent.LoadImage(baseFolder + "最近登录.png");
            imgLastLogin.X = (Game.LOGIC_WIDTH - imgLastLogin.Image.Width) / 2;
            imgLastLogin.Y = offsetY + 570;

            imgServerList = new CImage(this);
            imgServerList.Image = FContent.LoadImage(baseFolder + "服务器列表.png");
            imgServerList.X = (Game.LOGIC_WIDTH - imgServerList.Image.Width) / 2;
            imgServerList.Y = offsetY + 622;

            FImage bg = FContent.LoadImage(baseFolder + "选择服务器底.png");

            // Uses the same image for both button states; a click only opens the server list.
            btnSelectGameServerBG = new CButton(this, bg, bg);
            btnSelectGameServerBG.X = (Game.LOGIC_WIDTH - bg.Width) / 2;
            btnSelectGameServerBG.Y = offsetY + 670;
            btnSelectGameServerBG.Click += btnSelectGameServerBG_Click;

            txtSelectGameServer = new CTextArea(this, 110);
            txtSelectGameServer.Text = Lang.Trans("选择服务器");
            txtSelectGameServer.X = btnSelectGameServerBG.X + 20;
            txtSelectGameServer.Y = btnSelectGameServerBG.Y + 16;

            // The list starts at offsetY + 670, the same Y as the select button, so while it is
            // open it takes that button's place.
            listServerList = new CDataListView(this);
            listServerList.X = 140;
            listServerList.Y = offsetY + 670;
            listServerList.EnableXScroll = false;
            listServerList.EnableYScroll = true;
            // Each row is one server background plus 10 units of gap, and both the input and draw
            // areas are five rows tall, so five servers show at once and the rest scroll
            // vertically.
            listServerList.DataSize = new Vector2(imgGameServerBG.Width, imgGameServerBG.Height + 10);
            listServerList.InputSize = new Vector2(imgGameServerBG.Width, (imgGameServerBG.Height + 10) * 5);
            listServerList.DrawSize = listServerList.InputSize;
            listServerList.GetDataLength = () =>
            {
                return GameServers.Count;
            };
            listServerList.Click += listServerList_Click;
            listServerList.DrawData = DrawItem;

            // Fills the account box with the last saved account so the player does not retype it.
            string account = PlayerPrefs.GetString("account");

            bg2 = FContent.LoadImage(baseFolder + "文字底框.png");

            inputAccount = new CInputBox(this, bg2, 18);
            inputAccount.Text = account;
            inputAccount.Tips = Lang.Trans("在这里输入账号名");
            inputAccount.X = 140;
            inputAccount.Y = offsetY + 790;

            // Sits exactly over inputAccount with the same background; DrawPlatformLogin uses it
            // as the platform login prompt.
            btnPlatfromShow = new CButton(this, bg2, bg2);
            btnPlatfromShow.X = inputAccount.X;
            btnPlatfromShow.Y = inputAccount.Y;

            // Positioned at the centre of the account box, with the background offset back by half
            // its size so the background covers the box exactly. It stays hidden and disabled
            // until OnLoginResult succeeds.
            txtLoginAccountName = new CCenterTextArea(this, 110);
            txtLoginAccountName.SetXY(inputAccount.X + bg2.Width / 2, inputAccount.Y + bg2.Height / 2);
            txtLoginAccountName.SetBackgound(bg2, -bg2.Width / 2, -bg2.Height / 2);
            txtLoginAccountName.IsVisval = false;
            txtLoginAccountName.IsEnable = false;
            txtLoginAccountName.FontColor = Color.yellow;


            // QQ and Weixin get two buttons side by side at X 80 and 444; every other platform
            // gets one centred start button at X 262.
            if (Game.LoginProxy.PlatformType != PlatformTypes.QQ && Game.LoginProxy.PlatformType != PlatformTypes.Weixin)
            {

                btnLogin = new CButtonZoom(this, FContent.LoadImage(baseFolder + "登陆1280-开始按钮.png"));
                btnLogin.X = 262;
                btnLogin.Y = offsetY + 956;
            }
            else
            {
                btnLogin_qq = new CButtonZoom(this, FContent.LoadImage(baseFolder + "QQ登陆.png"));
                btnLogin_qq.X = 80;
                btnLogin_qq.Y = offsetY + 956;

                btnLogin_wx = new CButtonZoom(this, FContent.LoadImage(baseFolder + "微信登陆.png"));
                btnLogin_wx.X = 444;
                btnLogin_wx.Y = offsetY + 956;
            }


            // Reuses the start image and position of btnLogin; they never appear together because
            // DrawLogin draws btnLogin only in WaitPlatformLogin and this button only in
            // WaitEnterGame.
            btnEnterGame = new CButtonZoom(this, FContent.LoadImage(baseFolder + "登陆1280-开始按钮.png"));
            btnEnterGame.X = 262;
            btnEnterGame.Y = offsetY + 956;
            btnEnterGame.Click += btnEnterGame_CLick;


            // Placed 200 units in from the right edge near the top; shown and updated only in
            // WaitEnterGame.
            btnLogoff = new CButtonZoom(this, FContent.LoadImage(baseFolder + "注销.png"));
            btnLogoff.X = Game.LOGIC_WIDTH - 200;
            btnLogoff.Y = 50;
            btnLogoff.Click += btnLogoff_Click;

            // One server row wide and 64 tall; X and Y are only set in DrawLogin, once a server is
            // selected.
            btnSelectGameServerArea = new CHitArea(this, 201);
            btnSelectGameServerArea.Width = imgGameServerBG.Width;
            btnSelectGameServerArea.Height = 64;
            btnSelectGameServerArea.Click += btnSelectGameServerArea_Click;
        }

        /// <summary>
        /// Toggles rather than only opens, so clicking the selected row closes the list again.
        /// </summary>
        void btnSelectGameServerArea_Click(object sender, EventArgs e)
        {
            isSelectServer = !isSelectServer;
        }

        /// <summary>
        /// Stage of the screen; OnUpdate and OnDraw treat Loading on its own, and every other value
        /// goes through the login UI.
        /// </summary>
        LoginFofrmStatus Status { get; set; }

        /// <summary>
        /// Logs off through the proxy and returns to WaitPlatformLogin with the login buttons
        /// enabled and the account box shown again if needed. GameServers and selectServer keep
        /// their values until the next successful login result replaces them.
        /// </summary>
        void btnLogoff_Click(object sender, EventArgs e)
        {
            Game.LoginProxy.Logoff();
            Status = LoginFofrmStatus.WaitPlatformLogin;
            if (Game.LoginProxy.PlatformType != PlatformTypes.QQ && Game.LoginProxy.PlatformType != PlatformTypes.Weixin)
                btnLogin.IsEnable = true;
            else
            {
                btnLogin_qq.IsEnable = true;
                btnLogin_wx.IsEnable = true;
            }
            if (IsNeedInputAccount)
            {
                inputAccount.IsVisval = true;
                inputAccount.IsEnable = true;
            }
            txtLoginAccountName.IsVisval = false;
        }

        /// <summary>
        /// When true, the account box is drawn and the self-platform handlers require it to be
        /// non-empty and save it; the single-button handler also sends it as the token.
        /// </summary>
        public bool IsNeedInputAccount { get; set; }

        /// <summary>
        /// Shows the loading form, then waits for the timer to pass 600 before acting. With no
        /// server selected it hides the loading form; otherwise it saves the zone id and calls
        /// Login2 with the token from the last login result.
        /// </summary>
        void btnEnterGame_CLick(object sender, EventArgs e)
        {
            Game.INS.FrmLoading.IsVisable = true;
            Game.Invoke((timer) =>
            {
                // Until the timer passes 600 the callback returns false and does nothing; once it
                // acts, it returns true on both paths.
                if (timer > 600)
                {
                    if (selectServer == null)
                    {
                        Game.FrmLoading.Hide();
                        return true;
                    }
                    // Saved before Login2 so that the next SetGameServer preselects this server
                    // again.
                    PlayerPrefs.SetInt("lastloginserverid", selectServer.GameZoneId);
                    PlayerPrefs.Save();
                    GameCenter.Controller.Login.Login2(selectServer.Host, selectServer.Port, gameServerStatus.LoginTakon, selectServer.GameZoneId, Game.ChannelId);
                    return true;
                }
                return false;
            });
        }

        void btnSelectGameServerBG_Click(object sender, EventArgs e)
        {
            isSelectServer = true;
        }

        /// <summary>
        /// Single-button login: without an account box the token is empty; with one, an empty box
        /// stops here with a message, and otherwise the account and current server id are saved and
        /// the text becomes the token.
        /// </summary>
        private void OnLoginSeflPlatform(object sender, EventArgs e)
        {
            string accountToken = string.Empty;

            if (IsNeedInputAccount)
            {
                if (string.IsNullOrEmpty(inputAccount.Text))
                {
                    FrmMessage.Float(Lang.Trans("账号不能为空"), 2000);
                    return;
                }
                PlayerPrefs.SetString("account", inputAccount.Text);
                if (selectServer != null)
                {
                    PlayerPrefs.SetInt("lastloginserverid", selectServer.GameZoneId);
                }
                PlayerPrefs.Save();
                accountToken = inputAccount.Text;
            }
            // The buttons are enabled again right after the call, so nothing here blocks a second
            // click while the login is running.
            Game.LoginProxy.Login(accountToken);
            if (Game.LoginProxy.PlatformType != PlatformTypes.QQ && Game.LoginProxy.PlatformType != PlatformTypes.Weixin)
                btnLogin.IsEnable = true;
            else
            {
                btnLogin_qq.IsEnable = true;
                btnLogin_wx.IsEnable = true;
            }
        }

        /// <summary>
        /// Same account checks and saving as OnLoginSeflPlatform, but Login always receives the
        /// fixed string "qq" whatever the box holds.
        /// </summary>
        private void OnLoginSeflPlatform_QQ(object sender, EventArgs e)
        {
            string accountToken = string.Empty;

            if (IsNeedInputAccount)
            {
                if (string.IsNullOrEmpty(inputAccount.Text))
                {
                    FrmMessage.Float(Lang.Trans("账号不能为空"), 2000);
                    return;
                }
                PlayerPrefs.SetString("account", inputAccount.Text);
                if (selectServer != null)
                {
                    PlayerPrefs.SetInt("lastloginserverid", selectServer.GameZoneId);
                }
                PlayerPrefs.Save();
                accountToken = inputAccount.Text;
            }
            Game.LoginProxy.Login("qq");
            btnLogin_qq.IsEnable = true;
            btnLogin_wx.IsEnable = true;
        }

        /// <summary>
        /// Weixin version of the QQ handler; Login always receives the fixed string "wx".
        /// </summary>
        private void OnLoginSeflPlatform_WX(object sender, EventArgs e)
        {
            string accountToken = string.Empty;

            if (IsNeedInputAccount)
            {
                if (string.IsNullOrEmpty(inputAccount.Text))
                {
                    FrmMessage.Float(Lang.Trans("账号不能为空"), 2000);
                    return;
                }
                PlayerPrefs.SetString("account", inputAccount.Text);
                if (selectServer != null)
                {
                    PlayerPrefs.SetInt("lastloginserverid", selectServer.GameZoneId);
                }
                PlayerPrefs.Save();
                accountToken = inputAccount.Text;
            }
            Game.LoginProxy.Login("wx");
            btnLogin_qq.IsEnable = true;
            btnLogin_wx.IsEnable = true;
        }

        /// <summary>
        /// Draws the login controls for the current stage: in WaitPlatformLogin the account box and
        /// the login buttons; in WaitEnterGame the logoff button, the selected server row, and then
        /// either the server list or the welcome text with the enter button.
        /// </summary>
        private void DrawLogin(FGraphics g)
        {
            if (Status == LoginFofrmStatus.WaitPlatformLogin)
            {
                if (IsNeedInputAccount)
                {
                    inputAccount.Draw(g);
                }
                if (Game.LoginProxy.PlatformType != PlatformTypes.QQ && Game.LoginProxy.PlatformType != PlatformTypes.Weixin)
                    btnLogin.Draw(g);
                else
                {
                    btnLogin_qq.Draw(g);
                    btnLogin_wx.Draw(g);
                }
            }

            if (Status == LoginFofrmStatus.WaitEnterGame)
            {
                btnLogoff.Draw(g);
                // The select button and its label are hidden while the list is open, because the
                // list is drawn at the same Y.
                if (!isSelectServer)
                {
                    btnSelectGameServerBG.Draw(g);
                    txtSelectGameServer.Draw(g);
                }
                // Skipped when the server list was empty, so neither the caption nor the hit area
                // moves.
                if (selectServer != null)
                {
                    // The caption moves 56 up when the list opens, leaving room for the list
                    // below. Example: with offsetY -74 it sits at 496 when open and 570 - 74 = 496
                    // + 56 = 552 when closed, and the row is drawn 36 below it.
                    imgLastLogin.Y = offsetY + (isSelectServer ? 514 : 570);
                    imgLastLogin.Draw(g);
                    float x = (Game.LOGIC_WIDTH - imgGameServerBG.Width) / 2;
                    float y = imgLastLogin.Y + 36;
                    DrawServer(g, selectServer, x, y);

                    // Keeps the invisible hit area over the row that was just drawn, so
                    // UpdateLogin tests clicks where the row appears this frame.
                    btnSelectGameServerArea.X = x;
                    btnSelectGameServerArea.Y = y;
                }
                if (isSelectServer)
                {
                    imgServerList.Draw(g);
                    listServerList.Draw(g);
                }
                else
                {
                    txtLoginAccountName.Draw(g);
                    btnEnterGame.Draw(g);
                }
            }
        }

        /// <summary>
        /// Input mirrors DrawLogin: the hit area always updates; while the list is open only the
        /// list updates, so buttons under it get no clicks. When the list is closed, the select
        /// button and account box update, then the buttons for the current stage.
        /// </summary>
        private void UpdateLogin(int milliseconds)
        {
            btnSelectGameServerArea.Update(milliseconds);
            if (isSelectServer)
            {
                listServerList.Update(milliseconds);
            }
            else
            {
                btnSelectGameServerBG.Update(milliseconds);
                inputAccount.Update(milliseconds);
                if (Status == LoginFofrmStatus.WaitPlatformLogin)
                {
                    if (Game.LoginProxy.PlatformType != PlatformTypes.QQ && Game.LoginProxy.PlatformType != PlatformTypes.Weixin)
                        btnLogin.Update(milliseconds);
                    else
                    {
                        btnLogin_qq.Update(milliseconds);
                        btnLogin_wx.Update(milliseconds);
                    }

                }
                if (Status == LoginFofrmStatus.WaitEnterGame)
                {
                    btnLogoff.Update(milliseconds);
                    btnEnterGame.Update(milliseconds);
                }
            }
        }

        /// <summary>
        /// Draw callback for the list view; indexes outside GameServers are skipped, which covers
        /// rows whose index falls past the current list.
        /// </summary>
        private void DrawItem(FGraphics g, float x, float y, int index)
        {
            if (index < 0 || index >= GameServers.Count)
            {
                return;
            }
            GameServer server = GameServers[index];
            DrawServer(g, server, x, y);
        }

        /// <summary>
        /// A valid row click makes that server the selection and closes the list; clicks outside
        /// the range leave both unchanged.
        /// </summary>
        private void listServerList_Click(object sender, DataListViewEventArgs e)
        {
            if (e.ElementIndex < 0 || e.ElementIndex >= GameServers.Count)
            {
                return;
            }
            isSelectServer = false;
            selectServer = GameServers[e.ElementIndex];
        }

        /// <summary>
        /// Draws the background animation in the non-loading stages: removes expired dots, adds one
        /// new dot while there are fewer than 20, draws them, then draws the comet.
        /// </summary>
        private void DrawAnimation(FGraphics g)
        {
            // Stepping i back after RemoveAt keeps the element that moved into slot i from being
            // skipped.
            for (int i = 0; i < particles1.Count; i++)
            {
                if (particles1[i].Life <= 0)
                {
                    particles1.RemoveAt(i);
                    i--;
                    continue;
                }
            }

            if (particles1.Count < 20)
            {
                particles1.Add(new LoadingParticle_1());
            }

            foreach (var p in particles1)
            {
                p.Draw(g);
            }

            particles2.Draw(g);
        }

        /// <summary>
        /// Shared base for the two login animations; each subclass only needs a Draw method.
        /// </summary>
        private abstract class LoadingParticle
        {
            public abstract void Draw(FGraphics g);
        }

        /// <summary>
        /// A dot that drifts upward, sideways from side to side, and pulses in size and opacity.
        /// Its movement runs through a chain of Game.Invoke callbacks started in the constructor,
        /// so Draw only paints the current state.
        /// </summary>
        private class LoadingParticle_1 : LoadingParticle
        {
            /// <summary>
            /// Remaining life, counted in the same units as TurnTime: each finished turn subtracts
            /// TurnTime, and DrawAnimation drops the dot once Life is zero or less.
            /// </summary>
            public int Life { get; set; }

            public int TurnTime { get; set; }

            public float Scale { get; set; }

            public float YSpeed { get; set; }

            public float XSpeed { get; set; }

            FImage imgGlow = FContent.LoadImage(FContent.PATH_UI + "login/dot_glow.png");

            FImage imgNormal = FContent.LoadImage(FContent.PATH_UI + "login/dot_normal.png");

            /// <summary>
            /// Current position, plus the red channel of the tint, which is fixed per dot.
            /// </summary>
            float x, y, r;

            /// <summary>
            /// Pulse amount from the current turn, added to the fixed Scale when drawing.
            /// </summary>
            float scale;

            Color color;

            public LoadingParticle_1()
            {
                // Life starts between 2600 and 5200, so a dot lives roughly two to six turns of
                // 800 to 2000 each.
                Life = UnityEngine.Random.RandomRange(2600, 5200);
                // Unity's int Random.Range excludes the upper bound, so with (1, 2) both speeds
                // come out as 1.
                YSpeed = UnityEngine.Random.RandomRange(1, 2);
                XSpeed = UnityEngine.Random.RandomRange(1, 2);

                Scale = UnityEngine.Random.RandomRange(0.7f, 1.6f);

                r = UnityEngine.Random.RandomRange(0.5f, 1);

                // Spawns anywhere across the width, within the bottom 300 units of the screen.
                x = UnityEngine.Random.RandomRange(0f, Game.LOGIC_WIDTH);
                y = UnityEngine.Random.RandomRange(Game.LOGIC_HEIGHT - 300, Game.LOGIC_HEIGHT);

                // Starts the movement chain at once; each turn schedules the next one.
                Turn();

            }

            public override void Draw(FGraphics g)
            {
                // Glow and core images are drawn at the same point with the same tint and a scale
                // of Scale + scale on both axes.
                g.Draw(imgGlow, x, y, color, Vector2.zero, 0, Vector2.one * (Scale) + Vector2.one * scale);
                g.Draw(imgNormal, x, y, color, Vector2.zero, 0, Vector2.one * (Scale) + Vector2.one * scale);
            }

            /// <summary>
            /// Flips the drift direction and picks a new TurnTime, then runs one turn as a timed
            /// callback. When the turn ends it either starts the next turn or lets the chain stop.
            /// </summary>
            private void Turn()
            {
                left = !left;
                RandomValue();

                Game.Invoke((timer) =>
                {
                    // Progress through the turn: 0 at the start, passing 1 after TurnTime has
                    // elapsed.
                    float pt = (float)timer / TurnTime;
                    if (pt > 1)
                    {
                        // The chain continues while Life is non-negative, so Life can drop below
                        // zero by up to one TurnTime before it stops.
                        if (Life >= 0)
                        {
                            Life -= TurnTime;
                            Turn();
                        }
                        return true;
                    }
                    else
                    {

                        // Splits the turn into two halves, each a triangle from 0 up to 0.25 and
                        // back to 0. Example: pt 0.3 falls in the half [0, 0.5], p = 0.3, which is
                        // past 0.15 (p2/2 is 0.25), so o = 0.25 - (0.3 - 0.25) = 0.2.
                        int split = 2;

                        float valP = 1f / split;
                        float pp = 1f / split;
                        float s1P = 0, s2P = 0;
                        float o = 0;
                        for (int i = 0; i < split; i++)
                        {
                            float p1 = i * pp;
                            float p2 = pp;
                            float p3 = p1 + p2;
                            s2P = 1f - p3;
                            s1P = 1f - p1;
                            if (pt >= s2P && pt <= s1P)
                            {
                                float p = pt - s2P;
                                if (p > p2 / 2)
                                {
                                    o = p2 / 2 / pp * valP - (p - p2 / 2) / pp * valP;
                                    break;
                                }
                                else
                                {
                                    o = (p / pp) * valP;
                                    break;
                                }

                            }

                        }
                        // Opacity is 1.2 times the pulse, at most 0.3, and the pulse is also added
                        // to the draw scale.
                        color = new Color(r, 1, 1, o * 1.2f);
                        scale = o;
                        // Moves one step per call: sideways in the direction chosen by the last
                        // Turn, and always upward.
                        x += left ? -XSpeed : XSpeed;

                        y -= YSpeed;

                        return false;
                    }
                });
            }

            /// <summary>
            /// Drift direction, flipped at the start of each turn so the dot sways.
            /// </summary>
            bool left;

            /// <summary>
            /// Turn length is between 800 and 1999, drawn again on every turn.
            /// </summary>
            private void RandomValue()
            {
                TurnTime = UnityEngine.Random.RandomRange(800, 2000);
            }
        }

        /// <summary>
        /// 流星
        /// </summary>
        private class LoadingParticle_2 : LoadingParticle
        {
            /// <summary>
            /// Frame counter for the comet loop; Draw advances it once per call and wraps it to 0
            /// after 150, giving 151 steps per loop.
            /// </summary>
            private int frametimer;
            private FImage imgComet;
            /// <summary>
            /// Each list is one comet track of exactly three keyframes: the frame number, position
            /// offset, angle, scale, opacity o, and whether the image is mirrored. ComputeDrawInfo
            /// interpolates between them.
            /// </summary>
            public LoadingParticle_2()
            {
                infos1 = new List<LoadingParticle_2_info>()
                {
                    new LoadingParticle_2_info()
                    {
                        frame = 58,
                        o = 0.8f,
                        x = 75.95f,
                        y = 178.85f,
                        angle = 30,
                        scale = 0.617f,
                        isFilpx = true,
                    },
                    new LoadingParticle_2_info()
                    {
                        frame = 100,
                        o = 1,
                        x = -229.8f,
                        y = -77.7f,
                        angle = 60,
                        scale = 0.617f,
                        isFilpx = true,
                    },
                    new LoadingParticle_2_info()
                    {
                        frame = 140,
                        o= -1.2f,
                        x = -393,
                        y = -359,
                        angle = 72,
                        scale = 0.617f,
                        isFilpx = true,
                    },
                };

                // Second track, active from frame 92 up to 150, mirrored and drawn at 0.802 scale.
                infos2 = new List<LoadingParticle_2_info>()
                {
                    new LoadingParticle_2_info()
                    {
                        frame = 92,
                        o = 1,
                        x = 396.7f,
                        y = -34.5f,
                        angle = 10,
                        scale = 0.802f,
                        isFilpx = true,
                    },
                    new LoadingParticle_2_info()
                    {
                        frame = 122,
                        o = 1,
                        x = 22.4f,
                        y = -125,
                        angle = 30,
                        scale = 0.802f,
                        isFilpx = true,
                    },
                    new LoadingParticle_2_info()
                    {
                        frame = 150,
                        o = -0.5f,
                        x = -343.7f,
                        y = -196.9f,
                        angle = 50,
                        scale = 0.802f,
                        isFilpx = true,
                    },
                };

                // Third track, active from frame 0 up to 82; it is not mirrored because isFilpx is
                // left at false.
                infos3 = new List<LoadingParticle_2_info>()
                {
                    new LoadingParticle_2_info()
                    {
                        frame = 0,
                        o = 0,
                        x = -734,
                        y = -0.5f,
                        angle = -5.2f,
                        scale = 1,
                    },
                    new LoadingParticle_2_info()
                    {
                        frame = 40,
                        o = 1.2f,
                        x = -147.45f,
                        y = -35f,
                        angle = -46.9f,
                        scale = 1,
                    },
                    new LoadingParticle_2_info()
                    {
                        frame = 82,
                        o = -1,
                        x = 283,
                        y = -341.85f,
                        angle = -62,
                        scale = 1,
                    },
                };

                // The image is loaded once per instance and shared by all three tracks.
                imgComet = FContent.LoadImage(FContent.PATH_UI + "login/comet.png");
            }

            List<LoadingParticle_2_info> infos1;
            List<LoadingParticle_2_info> infos2;
            List<LoadingParticle_2_info> infos3;
            /// <summary>
            /// Picks the segment between keyframes 0 and 1, or between 1 and 2 once frame reaches
            /// the middle one, and blends every value linearly, adding the fixed base point (445,
            /// 1085) to the position. Example: track three at frame 20 gives perframe 0.5, x = -734
            /// + 293.275 + 445 = 4.275, y = -0.5 - 17.25 + 1085 = 1067.25, o = 0.6.
            /// </summary>
            private LoadingParticle_2_info ComputeDrawInfo(int frame, List<LoadingParticle_2_info> list)
            {
                LoadingParticle_2_info s1;
                LoadingParticle_2_info s2;
                if (frame >= list[1].frame)
                {
                    s1 = list[1];
                    s2 = list[2];
                }
                else
                {
                    s1 = list[0];
                    s2 = list[1];
                }
                // Fraction of the way through the segment: 0 at s1's frame and 1 at s2's frame.
                float perframe = (float)(frame - s1.frame) / (s2.frame - s1.frame);
                LoadingParticle_2_info info = new LoadingParticle_2_info()
                {
                    x = s1.x + (s2.x - s1.x) * perframe + 445,
                    y = s1.y + (s2.y - s1.y) * perframe + 1088 - 3,
                    angle = s1.angle + (s2.angle - s1.angle) * perframe,
                    scale = s1.scale + (s2.scale - s1.scale) * perframe,
                    o = s1.o + (s2.o - s1.o) * perframe,
                    isFilpx = s1.isFilpx,
                };
                return info;
            }
            /// <summary>
            /// Draws each track only while the counter lies from its first keyframe up to, but not
            /// including, its last, so the tracks overlap in time. The blended o is the alpha, and
            /// mirroring is done with an x scale of -1.
            /// </summary>
            public override void Draw(FGraphics g)
            {
                if (frametimer >= infos1[0].frame && frametimer < infos1[2].frame)
                {
                    LoadingParticle_2_info info = ComputeDrawInfo(frametimer, infos1);
                    g.Draw(imgComet, info.x, info.y, new Color(1, 1, 1, info.o), Vector2.zero, info.angle, (info.isFilpx ? new Vector2(-1, 1) : Vector2.one) * info.scale);
                }
                {
                    if (frametimer >= infos2[0].frame && frametimer < infos2[2].frame)
                    {
                        LoadingParticle_2_info info = ComputeDrawInfo(frametimer, infos2);
                        g.Draw(imgComet, info.x, info.y, new Color(1f, 1f, 1f, info.o), Vector2.zero, info.angle, (info.isFilpx ? new Vector2(-1, 1) : Vector2.one) * info.scale);
                    }
                }
                {
                    if (frametimer >= infos3[0].frame && frametimer < infos3[2].frame)
                    {
                        LoadingParticle_2_info info = ComputeDrawInfo(frametimer, infos3);
                        g.Draw(imgComet, info.x, info.y, new Color(1, 1, 1, info.o), Vector2.zero, info.angle, (info.isFilpx ? new Vector2(-1, 1) : Vector2.one) * info.scale);
                    }
                }

                // Advanced after drawing, so frame 0 is drawn at the start of every loop.
                frametimer++;
                if (frametimer > 150)
                {
                    frametimer = 0;
                }
            }
        }

        /// <summary>
        /// One keyframe of a comet track; o is the opacity and isFilpx mirrors the image
        /// horizontally.
        /// </summary>
        private struct LoadingParticle_2_info
        {
            public int frame;
            public float x;
            public float y;
            public float angle;
            public float scale;
            public float o;
            public bool isFilpx;
        }

        /// <summary>
        /// Returns to the login stage from inside the game: logs out of both the server and the
        /// game, resets the buttons and fields as Logoff does, hides every form and shows this one.
        /// </summary>
        public void ReInLogin(GameServerStatus status = null)
        {
            GameCenter.Controller.Login.LogOutServer();
            this.Game.LogOut();
            // Removing before adding keeps OnLoginResult attached only once, even if
            // DownloadFinish or an earlier ReInLogin already subscribed it.
            Game.LoginProxy.LoginResult -= OnLoginResult;
            Game.LoginProxy.LoginResult += OnLoginResult;
            Status = LoginFofrmStatus.WaitPlatformLogin;
            if (Game.LoginProxy.PlatformType != PlatformTypes.QQ && Game.LoginProxy.PlatformType != PlatformTypes.Weixin)
                btnLogin.IsEnable = true;
            else
            {
                btnLogin_qq.IsEnable = true;
                btnLogin_wx.IsEnable = true;
            }
            if (IsNeedInputAccount)
            {
                inputAccount.IsVisval = true;
                inputAccount.IsEnable = true;
            }
            txtLoginAccountName.IsVisval = false;
            this.Game.HideAllForm();
            Show();
            SetLoginButtonEnable();
            Game.SetLoginCallback();
        }

        /// <summary>
        /// On success, switches to WaitEnterGame, stores the result for Login2, loads the servers,
        /// shows any notice and replaces the account box with the welcome text. On failure, enables
        /// the login buttons again and shows the error message if it is not empty.
        /// </summary>
        public void OnLoginResult(object sender, LoginSuccessEventArgs e)
        {
            if (e.IsSucess)
            {
                Status = LoginFofrmStatus.WaitEnterGame;
                gameServerStatus = e.Status;
                // Must run while gameServerStatus holds the new result, because SetGameServer also
                // picks the selected server for the enter button.
                SetGameServer(e.Status.GameServers.ToArray());
                if (!string.IsNullOrEmpty(gameServerStatus.Notice))
                {
                    this.Game.FrmNotice.Show(gameServerStatus.Version, new string[] { gameServerStatus.Notice }, null);
                }
                inputAccount.IsVisval = false;
                inputAccount.IsEnable = false;
                txtLoginAccountName.IsVisval = true;
                txtLoginAccountName.Text = Lang.TransFormat("欢迎 {0} 归来", e.Status.NickName);
            }
            else
            {
                if (Game.LoginProxy.PlatformType != PlatformTypes.QQ && Game.LoginProxy.PlatformType != PlatformTypes.Weixin)
                    btnLogin.IsEnable = true;
                else
                {
                    btnLogin_qq.IsEnable = true;
                    btnLogin_wx.IsEnable = true;
                }
                if (!string.IsNullOrEmpty(e.ErrorMsg))
                    Game.ShowAndroidToast(e.ErrorMsg);
            }
        }

        /// <summary>
        /// Reacts only to failed connections: logs the failure, shows a floating message and
        /// re-enables login; successful connects need nothing here.
        /// </summary>
        private void Net_NetStateConnect(object sender, NetStateConnectEventArgs e)
        {
            if (!e.IsConnected)
            {
                Logs.Error("连接服务器失败");

                FrmMessage.Float(Lang.Trans("连接服务器失败"), 2000);
                this.SetLoginButtonEnable();
                
            }
        }

        /// <summary>
        /// The Loading stage only advances the progress bar; every other stage runs the login
        /// input.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            switch (Status)
            {
                case LoginFofrmStatus.Loading:
                    UpdateDownProgerss(milliseconds);
                    break;
                default:
                    UpdateLogin(milliseconds);
                    break;
            }
        }

        /// <summary>
        /// Keeps the bar 222 above the bottom edge, using whatever LOGIC_HEIGHT is at that moment.
        /// </summary>
        private void UpdateDownProgerss(int milliseconds)
        {
            prog.Y = Game.LOGIC_HEIGHT - 222;
            prog.Update(milliseconds);
        }

        /// <summary>
        /// Always draws the background, logo and warnings; in between it draws either the loading
        /// bar and message or the login UI with the animations.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            // Anchors the background to the bottom of the screen, so a screen taller than the
            // image leaves a gap at the top.
            g.Draw(imgBackground, 0, Y + Game.LOGIC_HEIGHT - imgBackground.Height);

            imgLogo.Draw(g);

            switch (Status)
            {
                case LoginFofrmStatus.Loading:

                    g.HCenterText(message, Game.LOGIC_WIDTH / 2, Game.LOGIC_HEIGHT - 270, null);

                    // The bar background sits 8 above the bar (230 against 222 from the bottom)
                    // and 7 to its left (138 against 145).
                    g.Draw(imgProgBackground, X + 138, Y + Game.LOGIC_HEIGHT - 230);
                    prog.Draw(g);

                    break;
                default:

                    DrawLogin(g);

                    DrawAnimation(g);

                    break;
            }
            DrawGameWanrning(g);
        }

        /// <summary>
        /// Draws two fixed translated notice lines centred at X 360, at 64 and 32 above the bottom
        /// edge.
        /// </summary>
        private void DrawGameWanrning(FGraphics g)
        {
            string wanring1 = Lang.Trans("抵制不良游戏 拒绝盗版游戏 注意自我保护 谨防受骗上当");
            string wanring2 = Lang.Trans("适度游戏益脑 沉迷游戏伤身 合理安排时间 享受健康生活");
            g.CenterText(wanring1, 360, Game.LOGIC_HEIGHT - 64, wanringColor);
            g.CenterText(wanring2, 360, Game.LOGIC_HEIGHT - 32, wanringColor);
        }

        /// <summary>
        /// Sets the graphics minimum DPI to 0.74 and then calls UpdateDpi, so the new minimum is
        /// already in place when it takes effect.
        /// </summary>
        protected override void OnClosed()
        {
            base.OnClosed();
            FGraphics.MIN_DPI = 0.74f;
            FGraphics.UpdateDpi();
        }

        /// <summary>
        /// Feeds the Loading stage; the message and value show on the next draw.
        /// </summary>
        public void SetData(float progress, string msg)
        {
            message = msg;
            prog.Value = progress;
        }

        /// <summary>
        /// Hides the loading form and re-enables the login buttons for this platform; called after
        /// disconnects, failed connects and ReInLogin.
        /// </summary>
        public void SetLoginButtonEnable()
        {
            Logs.Info("SetLoginButtonEnable");
            Game.FrmLoading.Hide();
            if (Game.LoginProxy.PlatformType != PlatformTypes.QQ && Game.LoginProxy.PlatformType != PlatformTypes.Weixin)
                btnLogin.IsEnable = true;
            else
            {
                btnLogin_qq.IsEnable = true;
                btnLogin_wx.IsEnable = true;
            }
        }

        /// <summary>
        /// Replaces the server list and picks a default: first the stored last server id, then the
        /// first recommended server, then the first New server, then the first in the list; it
        /// stays null if the list is empty. Example: with stored id 3 and servers 1 (New), 2
        /// (Recommend) and 3, server 3 is picked.
        /// </summary>
        internal void SetGameServer(GameServer[] servers)
        {
            GameServers.Clear();
            GameServers.AddRange(servers);

            // Reads the id with a default of 0, so with no saved id the match only succeeds if
            // some server has zone id 0.
            int serverId = PlayerPrefs.GetInt("lastloginserverid", 0);
            selectServer = servers.FirstOrDefault(o => o.GameZoneId == serverId);
            // Becomes true exactly when the fallback chain below is used, and then picks the
            // caption image in the first branch underneath.
            hasLastLogin = selectServer == null;
            if (selectServer == null)
            {
                selectServer = servers.FirstOrDefault(o => o.Recommend);
                if (selectServer == null)
                {
                    selectServer = servers.FirstOrDefault(o => o.Status == ServerStatus.New);
                }
                if (selectServer == null)
                {
                    selectServer = servers.FirstOrDefault();
                }
            }
            if (hasLastLogin)
            {
                imgLastLogin.Image = FContent.LoadImage(baseFolder + "推荐服务器.png");
            }
            else
            {
                imgLastLogin.Image = FContent.LoadImage(baseFolder + "最近登录.png");
            }
        }

        /// <summary>
        /// Same server row and list layout as DrawLogin. Until SuccessLogin stores a token it shows
        /// the platform prompt button; after that it shows a welcome line with accountName and the
        /// login buttons.
        /// </summary>
        private void DrawPlatformLogin(FGraphics g)
        {
            if (selectServer != null)
            {
                imgLastLogin.Y = isSelectServer ? offsetY + 514 : offsetY + 570;
                imgLastLogin.Draw(g);

                DrawServer(g, selectServer, (Game.LOGIC_WIDTH - imgGameServerBG.Width) / 2, imgLastLogin.Y + 36);
            }

            if (isSelectServer)
            {
                imgServerList.Draw(g);
                listServerList.Draw(g);
            }
            else
            {
                btnSelectGameServerBG.Draw(g);
                txtSelectGameServer.Draw(g);
                if (string.IsNullOrEmpty(accountToken))
                {
                    btnPlatfromShow.Draw(g);
                    g.CenterText(Lang.Trans("点我登陆平台"), btnPlatfromShow.X + btnPlatfromShow.Bounds.width / 2, btnPlatfromShow.Y + btnPlatfromShow.Bounds.height / 2);
                }
                else
                {
                    g.Draw(bg2, btnPlatfromShow.X, btnPlatfromShow.Y);

                    g.CenterText(Lang.TransFormat("欢迎 {0} 回到游戏", accountName), btnPlatfromShow.X + btnPlatfromShow.Bounds.width / 2, btnPlatfromShow.Y + btnPlatfromShow.Bounds.height / 2);

                    if (Game.LoginProxy.PlatformType != PlatformTypes.QQ && Game.LoginProxy.PlatformType != PlatformTypes.Weixin)
                        btnLogin.Draw(g);
                    else
                    {
                        btnLogin_qq.Draw(g);
                        btnLogin_wx.Draw(g);
                    }
                }
            }
        }

        /// <summary>
        /// True only when loginBridge has been assigned; the constructor then wires btnLogin and
        /// the platform button to the platform handlers.
        /// </summary>
        bool IsPlatformLogin
        {
            get
            {
                return loginBridge != null;
            }
        }

        /// <summary>
        /// Passes this form to the bridge, which is expected to report back through SuccessLogin.
        /// </summary>
        void btnPlatfromShow_Click(object sender, EventArgs e)
        {
            loginBridge.OnShowPlatformLogin(this);
        }

        AdvGame.LoginPlugin.LoginBridge loginBridge;

        /// <summary>
        /// Platform token stored by SuccessLogin; while it is empty, OnLoginOtherPlatform refuses
        /// to log in and DrawPlatformLogin shows the prompt.
        /// </summary>
        string accountToken;

        PlatformTypes platformType;

        string accountName;

        /// <summary>
        /// Stores the platform result for the platform flow: the token unlocks OnLoginOtherPlatform
        /// and the name appears in the DrawPlatformLogin welcome line.
        /// </summary>
        internal void SuccessLogin(PlatformTypes type, string name, string takon)
        {
            accountToken = takon;
            platformType = type;
            accountName = name;
        }

        /// <summary>
        /// Platform-bridge login: needs a stored token, then logs in with the account box text,
        /// saves that text under "account" and disables the login buttons. They stay off until
        /// SetLoginButtonEnable, Logoff, ReInLogin or a failed OnLoginResult turns them back on.
        /// </summary>
        private void OnLoginOtherPlatform(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(accountToken))
            {
                FrmMessage.Float(Lang.Trans("请先登陆账号"), 2000);
                return;
            }

            // Login receives the account box text rather than the stored token; the token only
            // gates whether login may start.
            string account = inputAccount.Text;

            if (IsNeedInputAccount)
            {
                PlayerPrefs.SetString("account", account);
                PlayerPrefs.Save();
            }
            Game.LoginProxy.Login(account);
            PlayerPrefs.SetString("account", inputAccount.Text);
            PlayerPrefs.Save();

            if (Game.LoginProxy.PlatformType != PlatformTypes.QQ && Game.LoginProxy.PlatformType != PlatformTypes.Weixin)
                btnLogin.IsEnable = false;
            else
            {
                btnLogin_qq.IsEnable = false;
                btnLogin_wx.IsEnable = false;
            }
        }
    }
}

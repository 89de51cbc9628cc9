/*
 * Shows a disconnection dialog and drives reconnection. ShowDialog sets the message from the
 * OfflineType. Reconnect starts a relogin, subscribes to the network connect and login result
 * events, and sets a flag. While that flag is set, OnUpdate advances a dots animation each second
 * and calls ReLogin again when more than five seconds have passed since lastConnect and the
 * network is still down. A connect success clears the flag and a failed connect delays the next
 * retry; the login result closes the form, then quits on a version mismatch or retries on other
 * failures.
 */
using System;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Login;
using Adventure.Client.Logic.Controller.Login;
using Adventure.Client.Utils;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Client.Core;
using DogSE.Library.Log;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.Prompt
{
    public class FrmReConnectServer : FrmBase
    {
        private readonly FormComponentManager components = new FormComponentManager();
        private readonly string baseFolder = FContent.PATH_UI + "floatmessage/";
        private readonly Color fontColor = new Color(72 / 255f, 62 / 255f, 30 / 255f);
        private readonly Color titleColor = new Color(79 / 255f, 73 / 255f, 47 / 255f);
        /// <summary>
        /// Five frames of the connecting caption; index picks the current frame and wraps back to
        /// 0.
        /// </summary>
        private readonly string[] connectStr = { Lang.Trans("连接中."), Lang.Trans("连接中.."), Lang.Trans("连接中..."), Lang.Trans("连接中...."), Lang.Trans("连接中.....") };
        private CButtonZoom btnLeave;
        private CButtonZoom btnDone;
        private CTextArea labContent;
        private CButtonZoom btnCrushLostConn;
        private OfflineType offlineType;
        private string currentString;
        private CImage m_background;
        private CCenterTextArea labTitle;
        /// <summary>
        /// True from Reconnect until the network reports a connection. It stops Reconnect from
        /// starting twice and gates the retry and animation logic in OnUpdate.
        /// </summary>
        private bool reConnect;
        /// <summary>
        /// Reference time for the retry timer; it may be set into the future to delay the next
        /// retry.
        /// </summary>
        private DateTime lastConnect;
        private int index;
        /// <summary>
        /// Milliseconds gathered toward the next animation frame.
        /// </summary>
        private int timeSpan;

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get { return new[] { baseFolder, FContent.PATH_ICON }; }
        }

        private void InitFrom()
        {
            var image = FContent.LoadImage(baseFolder + "其他提示_02.png");
            m_background = ProgressBarExtend.CreateImage(this, image, 0f, 0f);
            AddChild(m_background);
            Width = m_background.Image.Width;
            Height = m_background.Image.Height;

            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "提示文字_02.png", 268f, 80f));

            image = FContent.LoadImage(baseFolder + "取消.png");
            btnLeave = new CButtonZoom(this, image);
            btnLeave.SetXY(110f, 350f);
            AddChild(btnLeave);


            image = FContent.LoadImage(baseFolder + "确定.png");
            btnDone = new CButtonZoom(this, image);
            btnDone.SetXY(410f, 350f);
            AddChild(btnDone);


            // Uses the confirm image, sits between the other two buttons, and stays hidden unless
            // the offline type is LoginOther.
            btnCrushLostConn = new CButtonZoom(this, image);
            btnCrushLostConn.SetXY(260f, 350f);
            AddChild(btnCrushLostConn);
            btnCrushLostConn.IsVisval = false;

            labContent = ProgressBarExtend.CreateMultiLineTextArea(this, 110f, 140f, 450);
            labContent.FontColor = fontColor;
            AddChild(labContent);

            labTitle = ProgressBarExtend.CreateCenterTextArea(this, 395f, 96f, 110);
            labTitle.FontColor = titleColor;
            AddChild(labTitle);
        }

        public FrmReConnectServer(Game game) : base(game)
        {
            InitFrom();

            btnLeave.Click += BtnExit;
            btnDone.Click += BtnReconnect;
            btnCrushLostConn.Click += btnCrushLostConn_Click;
            X = (Game.LOGIC_WIDTH - m_background.Image.Width) / 2f;
            Y = (Game.LOGIC_HEIGHT - m_background.Image.Height) / 2f;
        }

        /// <summary>
        /// Hands off to the login form's ReInLogin with null, without trying to reconnect.
        /// </summary>
        private void btnCrushLostConn_Click(object sender, EventArgs e)
        {

            Debug.Log("被挤掉线后退出游戏");
            Game.FrmLogin.ReInLogin(null);
        }

        private void BtnReconnect(object sender, EventArgs e)
        {
            Reconnect();
        }

        /// <summary>
        /// Closes, and reopens the login form only when the game was not started from the loader.
        /// </summary>
        private void BtnExit(object sender, EventArgs e)
        {
            Close();
            if (Game.FromLoader == false)
            {
                Game.FrmLogin.ShowDialog();
            }
        }

        /// <summary>
        /// The form opens before its state is set. Type None starts reconnecting at once with no
        /// button press, and LoginOther shows the third button.
        /// </summary>
        public void ShowDialog(OfflineType type)
        {
            ShowDialog();

            offlineType = type;
            currentString = type.GetEnumDescription();
            labContent.Text = currentString;
            // Reset on every call so that the button shown for an earlier LoginOther does not
            // carry over.
            btnCrushLostConn.IsVisval = false;
            if (type == OfflineType.None)
            {
                Reconnect();
                return;
            }
            if (type == OfflineType.LoginOther)
            {
                btnCrushLostConn.IsVisval = true;
            }
        }

        /// <summary>
        /// Returns at once while an attempt is running. Removing each handler before adding it
        /// keeps one subscription per handler, even after repeated calls.
        /// </summary>
        public void Reconnect()
        {
            if (reConnect)
            {
                return;
            }
            lastConnect = DateTime.Now;
            reConnect = true;
            labContent.Text = currentString + "\r\n" + connectStr[index];
            GameCenter.Controller.Login.ReLogin();
            GameCenter.Controller.Net.NetStateConnect -= Net_NetStateConnect;
            GameCenter.Controller.Net.NetStateConnect += Net_NetStateConnect;
            GameCenter.Controller.Login.LoginServerRet -= OnLoginServerRet;
            GameCenter.Controller.Login.LoginServerRet += OnLoginServerRet;
        }

        /// <summary>
        /// Unsubscribes first so that each subscription handles one login result; a result that
        /// arrives after the form was hidden is ignored.
        /// </summary>
        private void OnLoginServerRet(object sender, LoginController.LoginServerResultEventArgs e)
        {
            GameCenter.Controller.Login.LoginServerRet -= OnLoginServerRet;
            if (IsVisable == false)
            {
                return;
            }

            Close();
            // A version mismatch shows a message whose callback quits the application. Other
            // failures call Reconnect, which starts a new attempt only if reConnect has been
            // cleared.
            if (e.Result == LoginServerResult.Version)
            {
                FrmMessage.Popup(Lang.Trans("程序版本不一致，无法登陆"), PopupStyle.OK, (result =>
                {
                    Logs.Info("版本不一致退出游戏");
                    Application.Quit();
                    return;
                }));
            }
            else if (e.Result != LoginServerResult.Success)
            {
                Logs.Info("登陆失败");
                Reconnect();
            }
        }

        private void Net_NetStateConnect(object sender, NetStateConnectEventArgs e)
        {
            Logs.Info("connect result:{0}", e.IsConnected);

            if (e.IsConnected)
            {
                reConnect = false;

            }
            else
            {
                // A failure moves lastConnect 10 seconds ahead, so OnUpdate's more-than-5-seconds
                // check next passes about 15 seconds from now.
                lastConnect = DateTime.Now.AddSeconds(10);
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
            if (reConnect)
            {
                // Carries the remainder forward: frames of 600 ms give 600, then 1200, which
                // advances index and leaves 200.
                timeSpan += milliseconds;
                if (timeSpan > 1000)
                {
                    timeSpan -= 1000;
                    index++;
                    if (index >= connectStr.Length)
                    {
                        index = 0;
                    }
                    labContent.Text = currentString + "\r\n" + connectStr[index];
                }

                // Counting from Reconnect, the first retry comes after just over 5 seconds. Each
                // retry sets lastConnect 10 seconds ahead, so later retries come about every 15
                // seconds. ReLogin is skipped if the network is already connected, but the timer
                // still resets.
                if ((DateTime.Now - lastConnect).TotalSeconds > 5)
                {
                    if (!GameCenter.Controller.Net.Connected)
                    {
                        GameCenter.Controller.Login.ReLogin();
                    }
                    lastConnect = DateTime.Now.AddSeconds(10);
                }
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }
    }
}

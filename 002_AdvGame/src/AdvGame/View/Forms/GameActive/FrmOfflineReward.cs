/*
 * Shows the offline-reward report as a top-level form. The constructor builds a fixed layout and
 * subscribes to the login controller's SyncOfflineReward event. When that event fires, a deferred
 * callback waits, then calls Show, which writes the reward text into m_context and makes the form
 * modal and visible. OnShowed slides and fades the form in. The back button slides it out, closes
 * it and may play a combat-power animation. addHP and heroIds are written by Show and read by the
 * close handler, so Show must run before the button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Login;
using Adventure.Client.Logic.Controller.Login;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.FScene.TweenLite;
using AdvGame.View.Components;
using AdvGame.View.Forms.Common;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Common;
using UnityEngine;
using DogSE.Library.Util;
using AdvGame.FScene.Content;

namespace AdvGame.View.Forms.GameActive
{
    internal class FrmOfflineReward : FrmRecordClient
    {
        /// <summary>
        /// The same folder is reported through UsingImageRoot, so every image InitFrm loads from it
        /// is covered.
        /// </summary>
        readonly string baseFolder = FContent.PATH_UI + "login/";
        public FrmOfflineReward(Game game) : base(game)
        {
            InitFrm();

            btnBack.Click += OnBtnBackClick;
            GameCenter.Controller.Login.SyncOfflineReward += OnSyncOfflineReward;
            // Depends on Height being unused here; the offset is fixed at 700. If LOGIC_HEIGHT
            // were 1280, Y would be (1280 - 700) / 2 - 360 = -70.
            Y = (Game.LOGIC_HEIGHT - 700f) / 2f - 360f;
            // Turned off because OnShowed and OnBtnBackClick run their own tweens.
            UseDefaultAnimation = false;
        }

        private void OnBtnBackClick(object sender, EventArgs e)
        {
            // Keeps the form drawn while the slide-out tween plays; it is hidden only in the
            // completion callback.
            IsVisable = true;
            // Over 680 ms, rate goes from 0 to 1 and the form moves up by its full height. With
            // Height 900 and rate 0.5, OffsetY is -450.
            TweenLite.To(0, 1, 680, Linear.EaseIn, rate =>
            {
                OffsetY = (int)(-Height * rate);
            }, () =>
            {
                // Marks the report as seen, so later syncs skip the wait for FrmAdv.IsLoaded.
                IsFirstShowed = true;
                FInput.handleObject = null;
                Game.Close(this);
                IsVisable = false;

                // addHP was set by Show; a zero or negative gain plays no animation.
                if (addHP > 0)
                {
                    Game.FrmFullScreenAni.PlayHPUpdate2(Game.GetTopUseForm(), addHP, UpdateHPType.LevelUp, heroIds);
                }
            });
        }

        private int lessTime;
        private int addHP;
        public bool IsFirstShowed { get; set; }
        /// <summary>
        /// Each sync resets the countdown and queues a callback that shows e.Reward once the
        /// countdown reaches zero.
        /// </summary>
        private void OnSyncOfflineReward(object sender, LoginController.OfflineRewardEventArgs e)
        {
            lessTime = 30;
            Game.Invoke((o) =>
            {
                // Before the first close, the countdown does not start until the adventure form
                // has loaded.
                if (!IsFirstShowed)
                {
                    if (!Game.FrmAdv.IsLoaded)
                        return false;
                }

                // With lessTime at 30, the 30th call after that point reaches zero and shows the
                // report.
                lessTime--;
                if (lessTime > 0)
                    return false;

                Show(e.Reward);
                return true;
            }, null);
        }



        private UnityEngine.Color txtColor = new UnityEngine.Color(79f / 255, 64f / 255, 34f / 255);
        private UnityEngine.Color blueColor = new UnityEngine.Color(13f / 255, 101f / 255, 130f / 255);
        private UnityEngine.Color greenColor = new UnityEngine.Color(54f / 255, 131f / 255, 30f / 255);
        private UnityEngine.Color orangeColor = new UnityEngine.Color(204f / 255, 96f / 255, 0f / 255);

        /// <summary>
        /// Maps each row's y to the x where the next text on that row starts, so repeated
        /// AppendText calls on one y flow left to right.
        /// </summary>
        private Dictionary<int, float> lastX = new Dictionary<int, float>();
        private void AppendText(int y, string text, UnityEngine.Color color)
        {
            float offx;
            if (!lastX.TryGetValue(y, out offx))
            {
                offx = 0;
            }
            var t = ProgressBarExtend.CreateTextArea(this, offx, y, 110);
            t.Text = text;
            t.FontColor = color;
            m_context.AddChild(t, 32);

            // For example, a first text 80 wide at x 0 makes the next text on that row start at x
            // 80.
            lastX[y] = offx + t.Width;
        }


        private int[] heroIds = new int[0];
        public void Show(OfflineReward data)
        {
            // A zero or negative difference leaves out both the power line below and the close
            // animation.
            addHP = data.OnlineHP - data.OfflineHP;

            IsFirstShowed = false;
            // Both are cleared so a repeated Show starts from empty rows.
            lastX.Clear();
            m_context.ClearComponents();
            // The first row is at y 10, the heading row 58 below it, and each later row 32 further
            // down.
            int y = 10;

            AppendText(y, Lang.Trans("您离线"), txtColor);
            var ts = TimeSpan.FromSeconds(data.OfflineTimeSec);
            string text;
            // Durations of a day or more drop seconds. For example, 90061 s gives 1 day 1 h 1 min,
            // and 3725 s gives 1 h 2 min 5 s.
            if (ts.Days > 0)
                text = string.Format(Lang.Trans("{0}天{1}小时{2}分钟"), ts.Days, ts.Hours, ts.Minutes);
            else
                text = string.Format(Lang.Trans("{0}小时{1}分钟{2}秒"), ts.Hours, ts.Minutes, ts.Seconds);
            AppendText(y, text, blueColor);

            // One of three sentence endings is picked: the reward's HasStrength flag first, then
            // whether the player's current Strength is positive.
            if (data.HasStrength)
                AppendText(y, Lang.Trans("。"), txtColor);
            else if (GameCenter.Controller.Model.Res.Strength > 0)
                AppendText(y, Lang.Trans("，战力不足。"), txtColor);
            else
                AppendText(y, Lang.Trans("，饱足度已用完。"), txtColor);
            y += 58;


            AppendText(y, Lang.Trans("获得以下挂机奖励："), txtColor);
            y += 32;
            AppendText(y, Lang.Trans("累计获得经验："), txtColor);
            AppendText(y, "" + data.Exp, orangeColor);
            y += 32;
            AppendText(y, Lang.Trans("累计获得金币："), txtColor);
            AppendText(y, "" + data.Money, orangeColor);
            // This is the same condition as addHP > 0.
            if (data.OfflineHP < data.OnlineHP)
            {
                y += 32;
                AppendText(y, Lang.Trans("战斗力："), txtColor);
                AppendText(y, string.Format("{0} → {1}", data.OfflineHP, data.OnlineHP), orangeColor);
                AppendText(y, string.Format("（+{0}）", data.OnlineHP - data.OfflineHP), greenColor);
            }
            // Collects IconId values, not HeroId values, for the close animation. Ids not found in
            // the hero team add neither a row nor an icon.
            List<int> l = new List<int>();
            foreach (var id in data.UpLevelHero)
            {
                var h = GameCenter.Controller.Model.HeroTeam.Heros.FirstOrDefault(o => o.HeroId == id);
                if (h != null)
                {
                    y += 32;
                    AppendText(y, Lang.TransFormat("{0} 升级到 ", h.Name), txtColor);
                    AppendText(y, h.Level.ToString(), orangeColor);
                    AppendText(y, Lang.TransFormat(" 级"), txtColor);
                    l.Add(h.IconId);
                }
            }
            Modal = true;
            IsVisable = true;
            heroIds = l.ToArray();
        }


        protected override void OnShowed()
        {
            // Over 1000 ms, opacity goes from 0 to 1 while OffsetY moves from -Height - 30 up to
            // -30. The completion callback snaps it to 0 and fires OnLoaded.
            TweenLite.To(0, 1, 1000, Back.EaseInOut, (rate) =>
            {
                Opacity = rate;
                OffsetY = (int)(-Height * (1 - rate)) - 30;
            }, () =>
            {
                OffsetY = 0;
                Opacity = 1;
                OnLoaded();
            });
            base.OnShowed();
        }

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override WimdowsType WimdowsType
        {
            get { return (WimdowsType)40; }
        }


        /// <summary>
        /// Holds the background, the panel, the button and m_context; OnUpdate and OnDraw forward
        /// to it.
        /// </summary>
        HeroView.Components.FormComponentManager components = new HeroView.Components.FormComponentManager();

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }
        CImage m_backgound;
        CPanel2 m_context;

        public override string[] UsingImageRoot
        {
            get
            {
                return new[] { baseFolder };
            }
        }
        CButtonZoom btnBack;
        private void InitFrm()
        {
            var img = FContent.LoadImage(baseFolder + "版本公告-1280_01.png");
            // The form's size comes from the background image.
            Width = img.Width;
            Height = img.Height;

            m_backgound = ProgressBarExtend.CreateImage(this, img, 0, 0);
            AddChild(m_backgound);
            img = FContent.LoadImage(baseFolder + "离线报告_01.png");
            var panel = ProgressBarExtend.CreateImage(this, img, 266, 380);
            AddChild(panel);

            img = FContent.LoadImage(baseFolder + "ConfirmButton.png");
            btnBack = new CButtonZoom(this, img);
            ProgressBarExtend.SetXY(btnBack, 276, 1000);
            AddChild(btnBack); ;

            // The panel that AppendText fills: 430 by 450 at (140, 480).
            m_context = new CPanel2(this);
            ProgressBarExtend.SetXY(m_context, 140, 480);
            m_context.SetWH(430, 450);
            AddChild(m_context);
        }
    }
}

/*
 * Shows the daily sign-in calendar. InitForm builds the static layout and a three-column
 * CDataListView whose count, update and draw callbacks read the model's SignStatus and the
 * itemSigninReward cards. OnShowed rebuilds those cards every time the form opens, flags today's
 * card, and sets the scroll offset and pointer animation. OnSignInReturn refreshes only today's
 * card after a successful sign-in, or floats the failure text. FirstShow defers opening until the
 * adventure form has loaded and the user-guide and offline-reward forms are hidden.
 * itemSigninReward stays null until OnShowed runs, so the list callbacks depend on that order.
 */
using System;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Logic.Controller.GameActive;
using Adventure.Client.Utils;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.Common;
using AdvGame.View.Forms.GameActive.Components;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Common;
using UnityEngine;

namespace AdvGame.View.Forms.GameActive
{
    internal class FrmSignin : FrmRecordClient
    {
        readonly string baseFolder = FContent.PATH_UI + "签到/";
        public FrmSignin(Game game)
            : base(game)
        {
            InitForm();
            // Centring uses the Width and Height set in InitForm, so InitForm must run first.
            X = (Game.LOGIC_WIDTH - Width) / 2f;
            Y = (Game.LOGIC_HEIGHT - Height) / 2f;

            GameCenter.Controller.GameActive.SignInReturn += OnSignInReturn;

            btnClose.Click += btnClose_Click;
            btnActiveCode.Click += btnActiveCode_Click;
        }

        void btnActiveCode_Click(object sender, EventArgs e)
        {
            Game.FrmActiveCode.ShowDialog();
        }

        void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OnSignInReturn(object sender, SignInResultEventArgs e)
        {
            // On success, scrolling is unlocked and the pointer hidden, undoing what OnShowed set
            // while sign-in was pending.
            if (e.Result == Adventure.Client.Entity.GameActive.SignInResult.Success)
            {
                m_listView.EnableYScroll = true;
                aniClick.IsVisval = false;
                var list = GameCenter.Controller.Model.SignIn.SignStatus;
                var today = GameCenter.Controller.GameActive.CanSignInToday();
                var item = GameCenter.Controller.GameActive.GetTodaySignInItem();
                if (item != null)
                {
                    var day = item.Day;
                    // Day is 1-based, so day 1 is card index 0.
                    day--;

                    // The card stays flagged only if signing is still possible and that day is
                    // still unsigned.
                    itemSigninReward[day].SetDate(list[day], today && !list[day].IsSignIn);

                }
            }
            else
            {
                // Any other result floats its enum description to the player.
                FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380);
            }
        }

        private CAnimation aniClick;
        private bool showAniClick;

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        readonly HeroView.Components.FormComponentManager components = new FormComponentManager();


        private CButton btnClose;
        private CButtonZoom btnActiveCode;

        public override string[] UsingImageRoot
        {
            get
            {
                return new[] {
                    baseFolder,
                    FContent.PATH_UI+"共用面板/"
                };
            }
        }

        public override WimdowsType WimdowsType
        {
            get { return (WimdowsType)34; }
        }

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        private float m_panelHeight;

        private CDataListView m_listView;

        /// <summary>
        /// Rebuilt in OnShowed with one card per SignStatus entry; index i holds day i + 1.
        /// </summary>
        private CSigninReward[] itemSigninReward;

        private void InitForm()
        {
            var c = new C3Panel2(this, FContent.LoadImage(FContent.PATH_UI + "共用面板/BG PANEL.png"), 100, 100, 880);

            c.Y = 54;
            AddChild(c);

            var b = new C3Panel2(this, FContent.LoadImage(FContent.PATH_UI + "共用面板/BROWN PANEL.png"), 70, 70, 665);
            b.Y = 169;
            b.X = 25;
            AddChild(b);

            var img = FContent.LoadImage(baseFolder + "签到icon.png");
            AddChild(ProgressBarExtend.CreateImage(this, img, 40, -60));

            Width = 662;
            Height = 934;

            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "text.png", 286, 94));


            aniClick = new CAnimation(this, "click", 8, 333, FContent.PATH_UI + "新手引导-1280/", 120, 4);
            aniClick.IsVisval = false;
            aniClick.IsLoop = true;
            AddChild(aniClick);


            img = FContent.LoadImage(baseFolder + "BackButton.png");
            btnClose = new CButtonZoom(this, img, img);
            ProgressBarExtend.SetXY(btnClose, 80, 865);
            AddChild(btnClose);

            btnActiveCode = new CButtonZoom(this, FContent.LoadImage(baseFolder + "激活码礼包.png"));
            ProgressBarExtend.SetXY(btnActiveCode, 440, 884);
            AddChild(btnActiveCode);

            m_panelHeight = Game.LOGIC_HEIGHT - 240;

            m_listView = new CDataListView(this);
            m_listView.GetDataLength = GetItemCount;
            m_listView.UpdataData = UpdateItems;
            m_listView.DrawData = DrawItems;
            m_listView.ScrollAddValueY = 10;
            m_listView.X = 90;
            m_listView.Y = 200;
            m_listView.MAX_OVER_Y = 50;
            m_listView.ScrollSpeed = 1.2f;
            m_listView.SpeedTimes = 3;
            m_listView.ScrollSpeedx2 = 3.5f;
            m_listView.ScrollTriggerDistance = 20;

            m_listView.EnableAnimation = true;
            // Three columns; DataSize splits DrawSize.x into thirds with 200-high rows, matching
            // the 190/200 grid set in OnShowed.
            m_listView.ColumnShowCount = 3;
            AddChild(m_listView);

            m_listView.EnableMoveFixedY = true;

            const int num = 615;
            Vector2 inputSize = new Vector2((Game.LOGIC_WIDTH - 152), num);
            m_listView.DrawSize = inputSize;
            m_listView.InputSize = inputSize;
            m_listView.DataSize = new Vector2(m_listView.DrawSize.x / 3, 200);
        }

        /// <summary>
        /// The list view passes screen coordinates; subtracting the form's X and Y makes them
        /// relative, after a 7/35 inset. The length guard covers a SignStatus longer than the card
        /// array.
        /// </summary>
        private void DrawItems(FGraphics g, float x, float y, int index)
        {
            if (index < itemSigninReward.Length)
            {
                var item = itemSigninReward[index];
                if (item != null)
                {
                    x += 7;
                    y += 35;
                    item.X = x - X;
                    item.Y = y - Y;
                    item.Draw(g);
                }
            }
        }

        private int GetItemCount()
        {
            // Read live from the model, so it can differ from itemSigninReward.Length until the
            // next OnShowed; hence the guards in both callbacks.
            return GameCenter.Controller.Model.SignIn.SignStatus.Length;
        }

        private void UpdateItems(int a, int b, float x, float y)
        {
            if (a < itemSigninReward.Length)
            {
                var item = itemSigninReward[a];
                if (item != null)
                {
                    x += 7;
                    y += 35;
                    item.X = x - X;
                    item.Y = y - Y;
                    item.Update(b);
                }
            }
        }

        protected override void OnShowed()
        {
            // The activation-code button is shown and clickable only when the global template's
            // ShowActiveCode is nonzero.
            var isOpen = GlobalTemplate.GameActive.ShowActiveCode != 0;
            btnActiveCode.IsVisval = isOpen;
            btnActiveCode.IsEnable = isOpen;

            aniClick.IsVisval = false;
            var list = GameCenter.Controller.Model.SignIn.SignStatus;

            // Drops any CSigninReward left in components before the card array is replaced.
            components.RemoveByType(typeof(CSigninReward));

            var today = GameCenter.Controller.GameActive.CanSignInToday();
            Adventure.Client.Entity.GameActive.SignInDay todayItem = null;
            var todaySignItem = GameCenter.Controller.GameActive.GetTodaySignInItem();
            // With no item for today, the index is -1 and no card matches it.
            var todayIndex = todaySignItem != null ? todaySignItem.Day - 1 : -1;

            itemSigninReward = new CSigninReward[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                itemSigninReward[i] = new CSigninReward(this);
                // Lays the cards out in a grid; for example, i = 4 gives column 1, row 1, at (190,
                // 200).
                ProgressBarExtend.SetXY(itemSigninReward[i], (i % 3) * 190, (i / 3) * 200);
                // Only today's card is flagged, and only when signing in is still possible today.
                itemSigninReward[i].SetDate(list[i], today && !list[i].IsSignIn && i == todayIndex);
                if (today && i == todayIndex)
                {
                    // The pointer shows unless today's entry is signed and either its VIP reward
                    // is taken or the player's VipLevel is below its requirement. So it shows for
                    // an unsigned day, or a signed day whose VIP reward can still be claimed.
                    if (!(list[i].IsSignIn && (list[i].IsGetVipReward || GameCenter.Controller.Model.Player.VipLevel < list[i].VipLevel)))
                    {
                        aniClick.IsVisval = true;
                    }
                }
            }

            var item = GameCenter.Controller.GameActive.GetTodaySignInItem();
            if (item != null)
            {
                var day = item.Day;
                // Scrolls to today's row; for example, day 8 gives (7 / 3) * 200 = 400.
                m_listView.OffsetY = ((day - 1) / 3) * 200;
                // Scrolling stays locked while the pointer is visible.
                m_listView.EnableYScroll = !aniClick.IsVisval;
                aniClick.X = itemSigninReward[day - 1].X + 150;
                // The pointer's Y falls into one of three bands by day. With 31 or more entries,
                // day 26 gives 300; in a shorter list, the same day falls in the 25–27 band and
                // gives 490.
                if (list.Length >= 31)
                {
                    if (day <= 27)
                    {
                        aniClick.Y = 300;
                    }
                    else if (day >= 28 && day <= 30)
                    {
                        aniClick.Y = 490;
                    }
                    else
                    {
                        aniClick.Y = 680;
                    }
                }
                else
                {
                    if (day <= 24)
                    {
                        aniClick.Y = 300;
                    }
                    else if (day >= 25 && day <= 27)
                    {
                        aniClick.Y = 490;
                    }
                    else
                    {
                        aniClick.Y = 680;
                    }
                }
            }
            else
            {
                aniClick.IsVisval = false;
            }
            base.OnShowed();
        }



        public void FirstShow()
        {
            // New players never get the automatic sign-in prompt.
            if (Game.IsNewPlayer)
                return;

            if (GameCenter.Controller.GameActive.CanSignInToday())
            {

                // A local captured by the closure, so each FirstShow call has its own 60-call
                // countdown.
                int lessTime = 60;
                Game.Invoke((timer) =>
                {
                    // Returns false until the three forms exist and the countdown has run out. It
                    // keeps returning false while the adventure form is loading or the guide or
                    // offline report is visible, so the sign-in dialog opens only after those.
                    if (Game.FrmAdv == null || Game.FrmUserGuid == null || Game.FrmOfflineReward == null)
                        return false;
                    lessTime--;
                    if (lessTime > 0)
                        return false;

                    if (!Game.FrmAdv.IsLoaded)
                        return false;
                    if (Game.FrmUserGuid.IsVisable)
                        return false;
                    if (Game.FrmOfflineReward.IsVisable)
                        return false;

                    ShowDialog();

                    return true;
                }, null);
            }
        }


        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }
    }
}

/*
 * Shows a full-screen login form listing the account's characters in a vertically scrolling list,
 * two rows at a time. The list sits over a background with particle effects and two fixed lines of
 * centred text. SetInfo fills lstHeroItem from the login result and then shows the form. The list
 * view holds no items itself: it reads the row count and each row through the callbacks set up in
 * InitForm. Each frame, OnUpdate picks which scroll arrow to show from the list offset. OnDraw
 * paints the background, then the particles, then the text, then the child components, so later
 * layers cover earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using UnityEngine;
using AdvGame.View.Forms.HeroView.Components;
using AdvGame.View.Components;
using Adventure.Client.Logic.Controller.Login;
using Adventure.Client.Entity.Character;
using AdvGame.View.Forms.Login.Components;
using Adventure.Client.Utils;

namespace AdvGame.View.Forms.Login
{
    class FrmLoginSelectHero : FrmRecordClient
    {
        public override FrmType Type
        {
            get
            {
                return FrmType.FillScreen;
            }
        }


        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get
            {
                return Adventure.Client.Entity.Common.WimdowsType.LoginSelectHero;
            }
        }
        /// <summary>
        /// Character rows in list order. The list view reads its length and row i from here, so
        /// SetInfo must fill it before the form is shown.
        /// </summary>
        List<CLoginSelectHeroItem> lstHeroItem = new List<CLoginSelectHeroItem>();
        /// <summary>
        /// Not registered as a child component, so OnDraw draws it by hand beneath the particles
        /// and every child.
        /// </summary>
        CImage m_background;
        CImage imgBG;
        CDataListView m_listView;
        CImage imgArrowDown;
        CImage imgArrowUp;

        UnityEngine.Color wanringColor = new Color(124f / 255, 213f / 255, 1);
        /// <summary>
        /// Live pool of first-kind particles, kept at no more than 20 by DrawAnimation.
        /// </summary>
        List<LoadingParticle_1> particles1 = new List<LoadingParticle_1>();
        LoadingParticle_2 particles2 = new LoadingParticle_2();
        FormComponentManager components = new FormComponentManager();


        string baseFolder = FScene.Content.FContent.PATH_UI + "login/";

        public FrmLoginSelectHero(Game game)
            : base(game)
        {

            InitForm();
        }



        protected override void OnUpdate(int milliseconds)
        {
            // With two rows or fewer the whole list fits the two-row viewport, so both arrows are
            // hidden.
            if (this.lstHeroItem.Count > 2)
            {
                // Rows are 180 high and two are visible. For 4 rows: tt = 720 and botoomLimit =
                // 720 - 360 - 90 = 270. An offset of 270 or more shows only the up arrow, and 90
                // or less shows only the down arrow. Anything in between keeps whichever arrows
                // were last set.
                var tt = lstHeroItem.Count * 180;//FLoginSelectHeroItem.Height
                var topLimit = 90;
                var botoomLimit = tt - 180 * 2 - topLimit;
                var curY = m_listView.OffsetY;
                if (curY >= botoomLimit)
                {
                    this.imgArrowUp.IsVisval = true;
                    this.imgArrowDown.IsVisval = false;
                }
                else if (curY <= topLimit)
                {
                    this.imgArrowUp.IsVisval = false;
                    this.imgArrowDown.IsVisval = true;
                }
            }
            else
            {
                imgArrowDown.IsVisval = false;
                imgArrowUp.IsVisval = false;
            }

            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            m_background.Draw(g);
            DrawAnimation(g);
            g.CenterText("抵制不良游戏 拒绝盗版游戏 注意自我保护 谨防受骗上当", 360, Game.LOGIC_HEIGHT - 64, wanringColor);
            g.CenterText("适度游戏益脑 沉迷游戏伤身 合理安排时间 享受健康生活", 360, Game.LOGIC_HEIGHT - 32, wanringColor);

            components.Draw(g);
        }

        private void DrawAnimation(FGraphics g)
        {
            // Dead particles are removed in place. i steps back so the element that slides into
            // the freed slot is still checked.
            for (int i = 0; i < particles1.Count; i++)
            {
                if (particles1[i].Life <= 0)
                {
                    particles1.RemoveAt(i);
                    i--;
                }
            }
            // At most one particle is spawned per draw, so the pool refills gradually up to 20
            // rather than all at once.
            if (particles1.Count < 20)
            {
                particles1.Add(new LoadingParticle_1());
            }
            foreach (var t in particles1)
            {
                t.Draw(g);
            }

            particles2.Draw(g);
        }




        protected override void OnShowed()
        {
            base.OnShowed();
        }


        /// <summary>
        /// 设置界面的基础信息
        /// </summary>
        public void SetInfo(LoginController.LoginServerResultEventArgs2 login2)
        {

            // Clearing first makes a repeated call replace the rows instead of appending. One row
            // is built per character, in the order the login result gives them.
            this.lstHeroItem.Clear();
            foreach (var hero in login2.Character)
            {
                var item = new CLoginSelectHeroItem(this);
                item.SetData(hero);
                this.lstHeroItem.Add(item);
            }


            this.Show();
        }




        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { this.baseFolder }; }
        }

        /// <summary>
        /// The form takes the size of the background image and is centred in the logical screen.
        /// Every other part is placed relative to the background or to imgBG.
        /// </summary>
        private void InitForm()
        {
            var img = FContent.LoadImage(baseFolder + "底图.png");
            this.Width = img.Width;
            this.Height = img.Height;

            this.X = (Game.LOGIC_WIDTH - Width) / 2f;
            this.Y = (Game.LOGIC_HEIGHT - Height) / 2f;

            m_background = ProgressBarExtend.CreateImage(this, img, 0, 0);
            // Moves the background up by half the amount it is taller than the logical height. For
            // example, an image 120 taller than the screen gets Y = -60.
            m_background.Y = (img.Height - Game.LOGIC_HEIGHT)/(-2f);

            img = FContent.LoadImage(baseFolder + "冒险替代名.png");
            AddChild(ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(m_background,img), 210));

            img = FContent.LoadImage(baseFolder + "底.png");
            imgBG = ProgressBarExtend.CreateImage(this, img, 0, 0);
            imgBG.SetXY(GloFunc.Ins.X(m_background,img), Game.LOGIC_HEIGHT * 0.359375f);
            AddChild(imgBG);

            CCenterTextArea lblDescription = new CCenterTextArea(this, 110);
            lblDescription.SetXY(imgBG.X + imgBG.Width / 2f, imgBG.Y + 40);
            lblDescription.FontColor = Color.white;
            lblDescription.Text = DogSE.Library.Util.Lang.Trans("请选择对应角色进入合服服务器");
            AddChild(lblDescription);


            m_listView = new CDataListView(this);
            // Each row is 628 by 180. The view is centred on imgBG (314 is half of 628), and it
            // both draws and takes input over exactly two rows.
            m_listView.DataSize = new Vector2(628, 180);
            m_listView.SetXY(imgBG.X + imgBG.Image.Width / 2f - 314, imgBG.Y + 80);
            m_listView.InputSize = m_listView.DrawSize = new Vector2(628, 180 * 2);

            m_listView.EnableMoveFixedY = true;
            m_listView.MAX_OVER_Y = 180 + 40;
            m_listView.EnableAnimation = true;
            m_listView.EnableYScroll = true;
            m_listView.EnableXScroll = false;
            m_listView.ColumnShowCount = 1;
            m_listView.ScrollTriggerDistance = 5;
            m_listView.SpeedTimes = -10;
            m_listView.ScrollSpeed = 2.5f;
            m_listView.ScrollSpeedx2 = 6f;

            m_listView.GetDataLength = () =>
            {
                return this.lstHeroItem.Count;
            };

            // The view passes absolute positions; subtracting the form's X and Y turns them into
            // the form-local coordinates the rows use. Indices outside lstHeroItem are ignored, so
            // requests for missing rows do nothing.
            m_listView.UpdataData = (i, timer, px, py) =>
            {
                if (i >= 0 && i < lstHeroItem.Count)
                {
                    var item = lstHeroItem[i];
                    item.X = px - X;
                    item.Y = py - Y;
                    item.Update(timer);
                }

            };


            // Positions are set again here so each row is drawn exactly where the view places it
            // this frame.
            m_listView.DrawData = (g, px, py, i) =>
            {
                if (i >= 0 && i < lstHeroItem.Count)
                {
                    var item = lstHeroItem[i];
                    item.X = px - X;
                    item.Y = py - Y;
                    item.Draw(g);
                }

            };


            AddChild(m_listView);

            img = FContent.LoadImage(baseFolder + "arrow_down.png");
            // Both arrows share one spot, 37 above the bottom of imgBG. OnUpdate switches their
            // visibility.
            imgArrowDown = ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(imgBG,img), imgBG.Y + imgBG.Height - 37);
            AddChild(imgArrowDown);

            img = FContent.LoadImage(baseFolder + "arrow_up.png");
            imgArrowUp = ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(imgBG,img), imgBG.Y + imgBG.Height - 37);
            AddChild(imgArrowUp);



        }


    }
}

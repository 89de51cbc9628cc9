/*
 * Shows a dialog reporting how many boxes were opened and what they gave, with icons of the team's
 * fighting heroes. InitForm builds the fixed frame once, in the constructor, and every part goes
 * into one FormComponentManager that OnUpdate and OnDraw forward to. SetData stores the rewards
 * and box count, then shows the dialog. OnShowed rebuilds the per-showing parts each time: hero
 * icons with shadows, the description text and a fresh panel of reward views. SetData must run
 * before the first showing, since OnShowed reads Rewards.Length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.FScene.Graphics;
using DogSE.Library.Util;
using AdvGame.FScene;
using UnityEngine;
using AdvGame.View.Components;
using AdvGame.FScene.Content;
using AdvGame.View.Forms.HeroView;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Hero;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Template;

namespace AdvGame.View.Forms.Box
{
    class FrmBox : FrmRecordClient
    {
        /// <summary>
        /// Count inserted into the description text; only SetData changes it.
        /// </summary>
        int BoxCount = 0;
        /// <summary>
        /// Rewards laid out by OnShowed; null until SetData runs.
        /// </summary>
        Adventure.Client.Entity.Adventure.ViewReward[] Rewards;
        public FrmBox(Game game)
            : base(game)
        {
            this.InitForm();
        }

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }
        FormComponentManager components = new FormComponentManager();
        string baseFolder = FContent.PATH_UI + "共用面板/";
        /// <summary>
        /// Byte RGB 98, 88, 52 scaled into the 0 to 1 range that UnityEngine.Color expects; used
        /// for the title and description text.
        /// </summary>
        Color fontColor = new Color(98f / 255, 88f / 255, 52f / 255);
        #region 组件
        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get { return Adventure.Client.Entity.Common.WimdowsType.FrmBox; }
        }
        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        /// <summary>
        /// Walks the team's heroes in stored order and makes an icon for each one with IsOutFight
        /// set, stopping at five; fewer such heroes give a shorter array, and none gives an empty
        /// one.
        /// </summary>
        private FSprite[] GetTop5Hero() {
            List<FSprite> lst = new List<FSprite>();
            foreach (Adventure.Client.Entity.Hero.Hero h in GameCenter.Controller.Model.HeroTeam.Heros) {
                if (h.IsOutFight) {
                    FSprite info = FSprite.CreateSpriteByID(h.IconId, this);
                    info.IsSplashGold = h.Quality == QualityType.SplashGold;
                    lst.Add(info);
                    if (lst.Count >= 5) {
                        break;
                    }
                }
            }
            return lst.ToArray();
        }
        FSprite[] m_sprites;
        FImage m_shadow;
        protected override void OnShowed()
        {
            // Earlier hero icons are removed by type, but shadows are removed through
            // lstAllComponent, because removing every CImage would also drop the title bar and
            // hero background built in InitForm.
            components.RemoveByType(typeof(FSprite));
            foreach (ComponentBase item in lstAllComponent)
            {
                components.Remove(item);
            }
            lstAllComponent.Clear();
            m_sprites = GetTop5Hero();
            m_shadow = FContent.LoadImage(baseFolder + "Shadow.png");
            // Start x that centres the row of icons, 82 apart, on imgHeroBG: with five icons the
            // offset is 4 * 82 / 2 = 164, giving icons at centre -164, -82, 0, +82, +164; the
            // result is truncated to int.
            int tempSpace = (int)(imgHeroBG.X + imgHeroBG.Image.Width / 2f - (m_sprites.Length - 1) * 82 / 2);
            for (int i = 0; i < m_sprites.Length; i++)
            {
                // Each shadow sits 53 left of its icon and 98 above the bottom of imgHeroBG, while
                // the icon sits 30 above that bottom.
                CImage c= ProgressBarExtend.CreateImage(this, m_shadow, i * 82 + tempSpace - 53, imgHeroBG.Y + imgHeroBG.Image.Height - 98);
                AddChild(c);
                lstAllComponent.Add(c);
                ProgressBarExtend.SetXY(m_sprites[i], i * 82 + tempSpace, imgHeroBG.Y + imgHeroBG.Image.Height - 30);
                AddChild(m_sprites[i]);
            }
            // A fixed width with AutoWidth off makes the multi-line text wrap, so GetTextHeight
            // below gives the wrapped height.
            lblDescribe.Width = 540;
            lblDescribe.Text = Lang.TransFormat("你开启了{0}个宝箱", BoxCount);
            // The panel from an earlier showing is dropped so rewards are not stacked twice.
            components.RemoveByType(typeof(CPanel2));
            pnl = new CPanel2(this);
            ProgressBarExtend.SetXY(pnl, imgHeroBG.X, lblDescribe.Y + lblDescribe.GetTextHeight() - 5);
            // The panel starts just below the description text and ends 35 above the close button.
            pnl.SetWH(imgHeroBG.Image.Width, (int)(this.btnClose.Y - 35 - this.pnl.Y));
            AddChild(pnl);
            int rewardPanelX = 0, rewardPanelY = 0;
            float month = 0f;
            for (int i = 0; i < Rewards.Length; i++)
            {
                var info = new Forms.Adv.CRewardView(this, null);
                // Two columns 280 apart and rows 50 apart: reward index 3 lands at (280, 50)
                // inside the panel.
                ProgressBarExtend.SetXY(info, (i % 2) * 280 + rewardPanelX, (i / 2) * 50 + rewardPanelY);
                info.SetDate(Rewards[i]);
                pnl.AddChild(info);
                // Keeps the y of the last reward so the bottom text goes 30 below it; with no
                // rewards it stays 0 and the text sits at y 30.
                month = info.Y;
            }

            //描述
            var lblBottom = ProgressBarExtend.CreateTextArea(this, rewardPanelX, month + 30);
            pnl.AddChild(lblBottom);

            base.OnShowed();
        }

        public void SetData(ViewReward[] Rewards, int boxCount)
        {
            this.BoxCount = boxCount;
            this.Rewards = Rewards;
            ShowDialog();
        }

        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { baseFolder };
            }
        }
        private CPanel2 pnl;
        #region 界面组件
        private List<ComponentBase> lstAllComponent = new List<ComponentBase>();
        C3Panel2 m_background;
        CImage imgTitleBG;
        CImage imgHeroBG;
        CTextArea lblDescribe;
        CButtonZoom btnClose;
        #endregion

        private void InitForm()
        {
            FImage img = FContent.LoadImage(baseFolder + "提示界面底框.png");
            this.Width = img.Width;
            this.Height = img.Height;
            // Size comes from the frame image, and the form is centred in the logical screen.
            this.X = (Game.LOGIC_WIDTH - Width) / 2f;
            this.Y = (Game.LOGIC_HEIGHT - Height) / 2f;
            m_background = new C3Panel2(this, img, 50, 50, 610);
            AddChild(m_background);
            img = FContent.LoadImage(baseFolder + "提示界面标题栏.png");
            // The title bar straddles the frame's top edge: raised by half its own height, then
            // moved 30 down.
            imgTitleBG = ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(m_background, img) + 5, m_background.Y - img.Height / 2f + 30);
            AddChild(imgTitleBG);
            //标题
            CTextArea lbltitle = new CTextArea(this);
            lbltitle.Text = Lang.Trans("开启宝箱");
            lbltitle.SetXY(GloFunc.Ins.X(imgTitleBG, lbltitle) - 5, GloFunc.Ins.Y(imgTitleBG, lbltitle) - 9);
            lbltitle.FontColor = fontColor;
            AddChild(lbltitle);
            img = FContent.LoadImage(baseFolder + "0.png");
            imgHeroBG = ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(m_background, img), imgTitleBG.Y + imgTitleBG.Image.Height + 5);
            AddChild(imgHeroBG);
            //描述
            this.lblDescribe = ProgressBarExtend.CreateTextArea(this, imgHeroBG.X, imgHeroBG.Y + imgHeroBG.Image.Height + 5);
            lblDescribe.FontColor = fontColor;
            lblDescribe.Text = "描述";
            lblDescribe.AllowMultiLine = true;
            lblDescribe.AutoWidth = false;
            lblDescribe.LineSpan = 8;
            AddChild(lblDescribe);
            //确定按钮
            img = FContent.LoadImage(baseFolder + "确定.png");
            btnClose = new CButtonZoom(this, img);
            btnClose.SetXY(GloFunc.Ins.X(m_background, img), m_background.Y + m_background.Height - img.Height + 10);
            AddChild(btnClose);
            // The button only closes the form; the rebuilt parts are cleared at the start of the
            // next OnShowed.
            btnClose.Click += (s, e) => Close();
        }
        #endregion
    }
}

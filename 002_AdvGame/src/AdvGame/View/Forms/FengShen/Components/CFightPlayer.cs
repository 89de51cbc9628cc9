/*
 * Shows one challenge target on a press-to-zoom panel: a highlight image, the target's sprite,
 * name, power and rank, all held in a sub-component list that this panel updates and draws itself.
 * The constructor calls Init to build the fixed layout, then wires the panel click and the hit
 * area click. SetFightInfo stores the target, swaps in its sprite and fills the texts, and
 * OnUpdate refreshes them every frame. A click on the panel sends a challenge for the stored
 * target's rank, limited by a click throttle shared by every panel and by the remaining challenge
 * count.
 */
using System;
using AdvGame.View.Components;
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using Adventure.Client.Entity.FS;
using AdvGame.View.Forms.HeroView.Components;
using MyEntity = Adventure.Client.Entity;
using UnityEngine;
using DogSE.Library.Util;

namespace AdvGame.View.Forms.FengShen.Components
{
    /// <summary>
    /// 挑战人员私人信息
    /// </summary>
    class CFightPlayer : CButtonZoom
    {
        /// <summary>
        /// Static, so the three-second click throttle is shared by every panel instance, and it
        /// starts from the time the type is initialized.
        /// </summary>
        static DateTime lastFightTime = DateTime.Now;
        private readonly static string baseFolder = FContent.PATH_UI + "封神之阶/";
        private readonly SubComponentManager components;

        #region Init
        private FImage m_background;
        CImage colorImg;
        private FSprite m_spriteHeroView;//飞行武将精灵
        private CHitArea m_hitHeroView;
        private CTextArea m_txtName;
        private CTextArea m_strHP;
        private CTextArea m_strRanking;
        private CTextArea m_HP;
        private CTextArea m_Ranking;
        Color titleColor = new Color(0.35686275f, 0.31764707f, 0.18431373f);
        #endregion

        /// <summary>
        /// Init must run before the hit area's Click is wired, because Init is what creates
        /// m_hitHeroView.
        /// </summary>
        public CFightPlayer(FrmBase parent)
            : base(parent, FContent.LoadImage(baseFolder + "挑战人员panel.png"), null, 0, 0, 0)
        {
            this.components = new SubComponentManager(this);

            Init();
            InitZoomInfo();
            Click += new EventHandler(m_btnFightHero_Click);
            m_hitHeroView.Click += new EventHandler(m_hitHeroView_Click);
        }

        /// <summary>
        /// Clicking the hero picture only writes a log line; the challenge itself is sent by the
        /// panel's own Click handler.
        /// </summary>
        private void m_hitHeroView_Click(object sender, EventArgs e)
        {
            Debug.Log("fight");
        }

        void m_btnFightHero_Click(object sender, EventArgs e)
        {
            // The timestamp is refreshed before the count check, so a second click within 3
            // seconds is ignored even when the first one only showed the no-challenges message.
            if ((DateTime.Now - lastFightTime).TotalSeconds < 3) return; //防止点击过快
            lastFightTime = DateTime.Now;
            if (GameCenter.Controller.Model.FSPlayer.LessChallengeCount > 0)
            {
                GameCenter.Controller.FS.Challenge(m_ft.Rank);
            }
            else
            {
                Parent.Game.FrmFengShen.NoChallengeCount();
            }
        }

        FightTarget m_ft;

        /// <summary>
        /// While a target is set, labels and values are rewritten every frame, so texts set
        /// elsewhere are replaced on the next update.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            if (m_ft != null)
            {
                m_strHP.Text = Lang.Trans("战力");
                m_strRanking.Text = Lang.Trans("排名");
                m_txtName.Text = m_ft.PlayerName;
                m_HP.Text = m_ft.HP.ToString();
                m_Ranking.Text = m_ft.Rank.ToString();
            }
            components.Update(milliseconds);
            base.OnUpdate(milliseconds);
        }

        /// <summary>
        /// When the press-zoom scale is not 1, the children are drawn scaled about the panel
        /// centre, half the background's width and height. The previous graphics scale is restored
        /// afterwards so later drawing is not affected.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g);
            if (CurrentScale != 1)
            {
                float scale = g.Scale;
                g.Scale = CurrentScale;
                components.ScaleDraw2(g, m_background.Width / 2, m_background.Height / 2, CurrentScale);
                g.Scale = scale;
            }
            else
                components.Draw(g);
        }

        /// <summary>
        /// Removes every FSprite child before adding the new one, so calling this again replaces
        /// the previous target's sprite rather than stacking a second one.
        /// </summary>
        public void SetFightInfo(FightTarget ft)
        {
            IsVisval = true;
            IsEnable = true;

            components.RemoveByType(typeof(FSprite));
            m_spriteHeroView = FSprite.CreateSpriteByID(ft.IconId, Parent);
            ProgressBarExtend.SetXY(m_spriteHeroView, colorImg.X + 50, colorImg.Y + 80);
            AddChild(m_spriteHeroView);
            m_ft = ft;
            m_hitHeroView.Tag = ft;

            m_txtName.Text = ft.PlayerName;
            m_HP.Text = ft.HP.ToString();
            m_Ranking.Text = ft.Rank.ToString();
        }


        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        void InitZoomInfo()
        {
            this.IsPressScale = true;
            this.MaxScaleRate = 1.0f;
        }

        /// <summary>
        /// colorImg is placed first because every other child is positioned from it. If it sits at
        /// (19,14), the name starts at (149,14), the power label at (149,44) and the rank label at
        /// (149,74).
        /// </summary>
        void Init()
        {
            m_background = FContent.LoadImage(baseFolder + "挑战人员panel.png");
            colorImg = ProgressBarExtend.CreateImage(Parent, FContent.LoadImage(baseFolder + "YellowLight.png"), 19, 14);
            AddChild(colorImg);

            m_hitHeroView = new CHitArea(Parent, 201);
            m_hitHeroView.X = colorImg.X;
            m_hitHeroView.Y = colorImg.Y;
            m_hitHeroView.Width = colorImg.Image.Width;
            m_hitHeroView.Height = colorImg.Image.Height;
            AddChild(m_hitHeroView);

            m_txtName = ProgressBarExtend.CreateTextArea(Parent, colorImg.X + 130, colorImg.Y, 110);
            m_txtName.FontColor = titleColor;
            m_txtName.Text = Lang.Trans("英雄名字");
            AddChild(m_txtName);

            m_strHP = ProgressBarExtend.CreateTextArea(Parent, m_txtName.X, m_txtName.Y + 30, 110);
            m_strHP.FontColor = titleColor;
            m_strHP.Text = Lang.Trans("战力");
            AddChild(m_strHP);

            m_strRanking = ProgressBarExtend.CreateTextArea(Parent, m_txtName.X, m_strHP.Y + 30, 110);
            m_strRanking.FontColor = titleColor;
            m_strRanking.Text = Lang.Trans("排名");
            AddChild(m_strRanking);

            // The value column starts 20 pixels to the right of the power label's width, and the
            // rank value reuses that X so the two values line up.
            m_HP = ProgressBarExtend.CreateTextArea(Parent, m_strHP.X + m_strHP.Width + 20, m_strHP.Y, 110);
            m_HP.FontColor = titleColor;
            m_HP.Text = Lang.Trans("9000");
            AddChild(m_HP);

            m_Ranking = ProgressBarExtend.CreateTextArea(Parent, m_HP.X, m_strRanking.Y, 110);
            m_Ranking.FontColor = titleColor;
            m_Ranking.Text = Lang.Trans("100");
            AddChild(m_Ranking);


        }

    }
}

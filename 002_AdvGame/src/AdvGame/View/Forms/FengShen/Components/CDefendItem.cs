/*
 * Renders one row of a defence log: a bar background, a hero sprite, the hero's level and name,
 * how long ago the log was recorded, a result badge, a rank-change arrow with its number, and a
 * reward button. InitForm builds the fixed widgets once into a SubComponentManager. SetData then
 * fills them from an FSChallengeLog and swaps the hero sprite. OnUpdate and OnDraw forward to that
 * manager, and clicking the button asks the FS controller for the log's reward while it is still
 * unclaimed.
 */
using System;
using AdvGame.View.Components;
using UnityEngine;
using DogSE.Library.Time;
using DogSE.Library.Util;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;

namespace AdvGame.View.Forms.FengShen.Components
{
    class CDefendItem:ComponentBase
    {
        /// <summary>
        /// Log currently shown; it stays null until SetData is called, and the reward click reads
        /// it.
        /// </summary>
        Adventure.Client.Entity.FS.FSChallengeLog m_item;
        /// <summary>
        /// Holds every child widget; update and draw go through it, and SetData removes sprites
        /// from it by type.
        /// </summary>
        HeroView.Components.SubComponentManager components;
        CImage m_background;
        CImage colorImg;
        AdvGame.FScene.FSprite m_spriteHero;

        CTextArea txtLv;
        CTextArea txtName;
        CTextArea txtTime;

        CImage imgWinOrFail;
        CImage imgUpOrDown;

        CTextArea txtUpOrDownNum;
        public CButtonZoom btnDefendReward;

        string baseFolder = FContent.PATH_UI + "封神之阶/";
        Color nameColor = new Color(0.30980393f, 0.28627452f, 0.18431373f);
        Color levelColor = new Color(1f, 0.9019608f, 0.53333336f);
        public CDefendItem(FrmBase parent) :base(parent)
        {
            components = new HeroView.Components.SubComponentManager(this);
            InitForm();
            // Subscribing must come after InitForm, because btnDefendReward is only created there.
            btnDefendReward.Click += new EventHandler(btnDefendReward_Click);
        }

        void btnDefendReward_Click(object sender, EventArgs e)
        {
            // Skips the request once the log's reward is marked as taken; SetData also hides and
            // disables the button in that case.
            if (!m_item.IsGetReward)
            {
                GameCenter.Controller.FS.GetChallengeLogReward(m_item.LogId);
            }
            
        }
        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
            base.OnUpdate(milliseconds);
        }
        protected override void OnDraw(AdvGame.FScene.Graphics.FGraphics g)
        {
            // Only the child manager draws; base drawing is not called here.
            components.Draw(g);
        }
        public void SetData(Adventure.Client.Entity.FS.FSChallengeLog item)
        {
            m_item = item;
            // Drops the previous hero sprite, meaning any FSprite child, so repeated SetData calls
            // on a reused row leave one hero instead of a stack.
            components.RemoveByType(typeof(AdvGame.FScene.FSprite));
            m_spriteHero = AdvGame.FScene.FSprite.CreateSpriteByID(item.IconId,this.Parent);
            // Offset from the colour frame made in InitForm, so the hero sits inside it.
            m_spriteHero.SetXY(colorImg.X + 50, colorImg.Y + 80);
            AddChild(m_spriteHero);

            txtName.Text = item.Name;
            txtLv.Text = string.Format("LV {0}",item.Level);

            TimeSpan ts =OneServer.NowTime - item.LogTime;

            string str =string.Empty;
            // Age buckets: under 60 minutes shows whole minutes, under 24 hours whole hours, up to
            // and including 7 days whole days, and anything older a fixed text. For example, 90
            // minutes gives 1 in the hour bucket, 30 hours gives 1 day, and 7.5 days falls to the
            // fixed text. Each value is truncated by the int cast.
            if (ts.TotalMinutes < 60)
            {
                str = string.Format("{0} 分钟前", (int)(ts.TotalMinutes));
            }
            else if (ts.TotalHours < 24)
            {
                str = string.Format("{0} 小时前", (int)ts.TotalHours);
            }
            else if (ts.TotalDays <= 7)
            {
                str = string.Format("{0} 天前", (int)ts.TotalDays);
            }
            else
            {
                str = string.Format("一个星期前");
            }

            // The formatted text, number included, is passed to Lang.Trans as a whole.
            txtTime.Text = Lang.Trans(str);

            btnDefendReward.IsVisval = !item.IsGetReward;
            btnDefendReward.IsEnable = !item.IsGetReward;
            // The arrow and the rank-change number are shown only when ChallengeWin is true;
            // otherwise both are hidden.
            if (!item.ChallengeWin)
            {
                imgWinOrFail.Image = FContent.LoadImage(baseFolder + "胜.png");
                imgUpOrDown.IsVisval = false;
                txtUpOrDownNum.IsVisval = false;
            }
            else
            {
                
                imgWinOrFail.Image = FContent.LoadImage(baseFolder + "败.png");
                imgUpOrDown.IsVisval = true;
                txtUpOrDownNum.IsVisval = true;
                // Shows the size of the rank move without a sign; for example, BeforeRank 120 and
                // AfterRank 95 give 25.
                txtUpOrDownNum.Text = Math.Abs( item.AfterRank - item.BeforeRank).ToString();
            }

        }
        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        /// <summary>
        /// Creates widgets in dependency order: each later position reads the X, Y or image size of
        /// one made earlier, so reordering these steps breaks the layout.
        /// </summary>
        void InitForm()
        {
            FImage background = FContent.LoadImage(baseFolder + "FriendBar.png");
            m_background = this.Parent.CreateImage(background);
            AddChild(m_background);
            #region 青铜
            colorImg = Parent.CreateImage(FContent.LoadImage(baseFolder + "YellowLight.png"), 18, 12);
            AddChild(colorImg);

            txtLv = Parent.CreateTextArea(colorImg.X + 20, colorImg.Y + colorImg.Image.Height - 5,110);
            txtLv.FontColor = levelColor;
            AddChild(txtLv);

            txtName = Parent.CreateTextArea(colorImg.X + colorImg.Image.Width + 20, colorImg.Y + colorImg.Image.Height / 2 - 10,110);
            txtName.FontColor = nameColor;
            txtName.Text = Lang.Trans("英雄名字");
            AddChild(txtName);

            txtTime = Parent.CreateTextArea(txtName.X, txtName.Y + 40,110);
            txtTime.FontColor = new Color(0.3137255f, 0.63529414f, 0.14901961f);
            AddChild(txtTime);
            #endregion 


            background = FContent.LoadImage(baseFolder + "败.png");
            // Starts horizontally at the bar's middle; vertically it is centred on the bar, then
            // raised by 20.
            imgWinOrFail = Parent.CreateImage(background, m_background.Image.Width/2, m_background.Image.Height / 2 - background.Height / 2-20);
            AddChild(imgWinOrFail);
            background = FContent.LoadImage(baseFolder + "箭头.png");
            imgUpOrDown = Parent.CreateImage(background, imgWinOrFail.X + imgWinOrFail.Image.Width + 5, imgWinOrFail.Y);
            AddChild(imgUpOrDown);

            txtUpOrDownNum = Parent.CreateTextArea(imgUpOrDown.X + imgUpOrDown.Image.Width+5, imgWinOrFail.Y-10,110);
            txtUpOrDownNum.FontColor = new Color(0.5803922f, 0.07450981f, 0.07058824f);
            AddChild(txtUpOrDownNum);

            background = FContent.LoadImage(baseFolder + "防御奖励.png");
            btnDefendReward = new CButtonZoom(Parent, background);
            AddChild(btnDefendReward);

            // Placed below the rank-change number and slightly to its right.
            btnDefendReward.SetXY(txtUpOrDownNum.X + 30, txtUpOrDownNum.Y + 35);

        }
    }
}

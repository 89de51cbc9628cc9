/*
 * Shows the highest-rank notice: a frame, a wooden header with a title image and a one-shot star
 * animation, and three labelled rows (previous best rank, current rank, reward). Each row has a
 * scaled number panel and an image-digit number. The form also has a rank-gain arrow with its
 * value, an ingot icon and a confirm button. InitForm builds and places everything. SetData writes
 * the three numbers from UpdateMaxRankEventArgs, right-aligns them, computes the rank gain and
 * opens the form with ShowDialog. OnShowed then starts the star animation. Confirm or an outside
 * click closes the form.
 */
using System;
using Adventure.Client.Entity.Common;
using AdvGame.View.Forms.HeroView.Components;
using AdvGame.View.Components;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using UnityEngine;
using DogSE.Library.Util;

namespace AdvGame.View.Forms.FengShen
{
    class FrmHighestRank:FrmRecordClient
    {
        CImage m_background;

        CImage m_topBG;
        CImage m_topFont;
        CAnimation m_aniStar;

        CTextArea str1;
        CTextArea str2;
        CTextArea str3;

        CImage strBG1;
        CImage strBG2;
        CImage strBG3;

        CImageNumberText imgNum1;
        CImageNumberText imgNum2;
        CImageNumberText imgNum3;

        CImage imgUpOrDown;
        CTextArea txtUpOrDownNum;

        CImage imgIngot;

        CButtonZoom btnOk;

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get { return WimdowsType.FrmHighestRank;}
        }

        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder }; }
        }

        /// <summary>
        /// Holds every widget; update and draw are forwarded only to it.
        /// </summary>
        FormComponentManager components = new FormComponentManager();
        string baseFolder = FContent.PATH_UI + "封神之阶/";
        public FrmHighestRank(AdvGame.Game game)
            : base(game)
        {
            InitForm(); //测试用的
            imgNum1.Text = "1234";
            imgNum2.Text = "123";
            imgNum3.Text = "12";
            float endX = strBG1.X + 130; 

            imgNum1.X = endX - imgNum1.Width;
            imgNum2.X = endX - imgNum2.Width;
            imgNum3.X = endX - imgNum3.Width;

            txtUpOrDownNum.Text = (Convert.ToInt32(imgNum1.Text) - Convert.ToInt32(imgNum2.Text)).ToString();
            this.OutsideClick += ((s, e) => this.Close());
        }

        protected override void OnShowed()
        {
            // Starts the star animation on each show; it does not loop and stops itself when Done
            // fires.
            m_aniStar.Play();
            base.OnShowed();
        }

        /// <summary>
        /// Fills the numbers and then opens the form, so calling SetData is enough to show the
        /// notice.
        /// </summary>
        public void SetData(Adventure.Client.Logic.Controller.FS.UpdateMaxRankEventArgs e)
        {
            imgNum1.Text = e.OldHightRank.ToString();
            imgNum2.Text = e.Rank.ToString();
            imgNum3.Text = e.GetIngot.ToString();
            // Each number's right edge is put at strBG1.X + 130 so the digits line up on the
            // right; for example, a number 60 wide starts at strBG1.X + 70.
            float endX = strBG1.X + 130; 
            imgNum1.X = endX - imgNum1.Width;
            imgNum2.X = endX - imgNum2.Width;
            imgNum3.X = endX - imgNum3.Width;
            // The shown value is the old best minus the new rank, parsed back from the texts just
            // set; old 50 and new 30 give 20.
            txtUpOrDownNum.Text = (Convert.ToInt32(imgNum1.Text) - Convert.ToInt32(imgNum2.Text)).ToString();
            this.ShowDialog();
        }

        void InitForm()
        {
            FImage background = FContent.LoadImage(baseFolder + "提示界面底框.png");
            this.Width = background.Width;
            this.Height =  background.Height;
            this.X = (Game.LOGIC_WIDTH - this.Width) / 2;
            this.Y = (Game.LOGIC_HEIGHT - this.Height) / 2;
            m_background = this.CreateImage(background);
            AddChild(m_background);

            background = FContent.LoadImage(baseFolder + "wood.png");
            m_topBG = this.CreateImage(background, (Width - background.Width) / 2, 0);
            AddChild(m_topBG);

            background = FContent.LoadImage(baseFolder + "high history.png");
            // Centres the title image on the wooden board; the position is computed in double,
            // then truncated to int.
            int offX = (int)(m_topBG.X + m_topBG.Image.Width / 2d - background.Width / 2d);
            m_topFont = this.CreateImage(background, offX, m_topBG.Y + 20);
            m_topFont.LayerDepth = 121;
            AddChild(m_topFont);

            #region 封装星光动画
            m_aniStar = new CAnimation(this, "po", 65, 2708, FContent.PATH_UI + "星光动画/", 120, 4);
            m_aniStar.IsLoop = false;
            // Kept stopped until OnShowed plays it; the Done handler stops it again, so it plays
            // once per show.
            m_aniStar.Stop();
            // Centred on the wooden board using the animation's own size.
            m_aniStar.SetXY(m_topBG.X + m_topBG.Image.Width / 2 - m_aniStar.Width / 2, m_topBG.Y + m_topBG.Image.Height / 2 - m_aniStar.Height / 2);
            AddChild(m_aniStar);
            m_aniStar.Done += ((s, e) => m_aniStar.Stop());
            #endregion

            str1 = this.CreateTextArea(m_topBG.X - 10, m_topBG.Y + 200,110);
            str1.Text = Lang.Trans("历史最高排名");
            AddChild(str1);
            str2 = this.CreateTextArea(m_topBG.X - 10, str1.Y + 90, 110);
            str2.Text = Lang.Trans("当前排名");
            AddChild(str2);
            str3 = this.CreateTextArea(m_topBG.X - 10, str2.Y + 90, 110);
            str3.Text =  Lang.Trans("获得奖励");
            AddChild(str3);
            // All three labels share one scale and one colour; strBG1 below reads str1.Width after
            // its text has been set.
            str1.FontScale = str2.FontScale = str3.FontScale = new Vector2(1.5f, 1.5f);
            str1.FontColor = str2.FontColor = str3.FontColor = new Color(0.22352941f, 0.1254902f, 0f);

            background = FContent.LoadImage(baseFolder + "数字panel.png");
            strBG1 = this.CreateImage(background, str1.X + str1.Width + 10, str1.Y);
            AddChild(strBG1);
            strBG2 = this.CreateImage(background, strBG1.X, str2.Y);
            AddChild(strBG2);
            strBG3 = this.CreateImage(background, strBG1.X, str3.Y);
            AddChild(strBG3);

            strBG1.Scale = strBG2.Scale = strBG3.Scale = new Vector2(1.5f, 1.5f);

            imgNum1 = new CImageNumberText(this, baseFolder,"",120);
            // Numbers start at board X + 120; SetData later moves their X to right-align them and
            // keeps this Y.
            imgNum1.SetXY(m_topBG.X + 120, strBG1.Y+7);
            AddChild(imgNum1);
            imgNum2 = new CImageNumberText(this, baseFolder, "",120);
            imgNum2.SetXY(imgNum1.X, strBG2.Y+7);
            AddChild(imgNum2);
            imgNum3 = new CImageNumberText(this, baseFolder, "",120);
            imgNum3.SetXY(imgNum1.X, strBG3.Y+7);
            AddChild(imgNum3);
            imgNum2.Space = imgNum1.Space = imgNum3.Space = -20;

            background = FContent.LoadImage(baseFolder + "arrow.png");
            // The arrow sits to the right of the current-rank panel; the gain text and the ingot
            // icon are aligned to it.
            imgUpOrDown = this.CreateImage(background, strBG2.X + strBG2.Image.Width / 2f + 80, strBG2.Y);
            AddChild(imgUpOrDown);
            txtUpOrDownNum = this.CreateTextArea(imgUpOrDown.X + imgUpOrDown.Image.Width + 10, strBG2.Y+10,110);
            txtUpOrDownNum.Text = Lang.Trans("155");
            txtUpOrDownNum.FontColor = Color.green;
            txtUpOrDownNum.FontScale = new Vector2(1.3f, 1.3f);
            AddChild(txtUpOrDownNum);

            background = FContent.LoadImage(baseFolder + "血钻.png");
            imgIngot = this.CreateImage(background, imgUpOrDown.X, strBG3.Y+10);
            AddChild(imgIngot);

            background = FContent.LoadImage(baseFolder + "确定.png");
            // Centred on the board like the title image, 500 below the board's top.
            offX = (int)(m_topBG.X + m_topBG.Image.Width / 2d - background.Width / 2d);
            btnOk = new CButtonZoom(this, background);
            btnOk.SetXY(offX, m_topBG.Y + 500);
            AddChild(btnOk);
            btnOk.Click += ((s, e) => this.Close());
        }
        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        protected override void OnDraw(AdvGame.FScene.Graphics.FGraphics g)
        {
            components.Draw(g);
        }
    }
}

/*
 * Shows a rule sheet: a framed background with a wooden title board, a confirm button, and a panel
 * (pnl). The panel holds a rich-text header, the fight rule title and body, the rank rule title,
 * and reward rows built from Templates.FSRankRewardTemplates. InitForm creates the fixed widgets.
 * Each OnShowed refills the header with the player's current rank, recomputes vertical positions
 * from measured text heights, clears pnl and re-adds the four fixed items. FillRankRuleItem and
 * FillMyReward then append icon rows. Clicking outside the form or on the button closes it.
 */
using System;
using Adventure.Client.Entity.Common;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Util;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using Adventure.Client.Entity.Template;
using AdvGame.FScene.Content;
using UnityEngine;


namespace AdvGame.View.Forms.FengShen
{
    class FrmFSRule : FrmRecordClient
    {
        C3Panel2 m_background;
        CImage imgWoodBG;
        CImage imgWoodFont;
        CButtonZoom btnClose;
        CPanel2 pnl;
        AdvGame.RichText.RichTextBlock2 rtfTopFont ;

        CTextArea txtTitleFightRule;
        CTextArea txtContentFightRule;

        CTextArea txtTitleRankRule;

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        /// <summary>
        /// Owns the form-level widgets; the children of pnl are added to pnl instead.
        /// </summary>
        FormComponentManager components = new FormComponentManager();

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get { return WimdowsType.FrmFSRule; }
        }

        string baseFolder = FContent.PATH_UI + "封神之阶/";

        Color titleColor = new Color(0.27058825f, 0.24705882f, 0.12941177f);
        Color contentColor = new Color(0.35686275f, 0.31764707f, 0.18431373f);

        public FrmFSRule(AdvGame.Game game)
            : base(game)
        {
            InitForm();
            this.OutsideClick += ((s, e) => this.Close());
        }


        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        protected override void OnDraw(AdvGame.FScene.Graphics.FGraphics g)
        {
            components.Draw(g);
        }

        protected override void OnShowed()
        {
            // The same rank feeds both the header text here and the reward lookup in FillMyReward.
            int rank = GameCenter.Controller.Model.FSPlayer.Rank;
            rtfTopFont.Text = Lang.TransFormat("封神之阶规则.排名{0}",rank);
            txtContentFightRule.Text = Lang.Trans("封神之阶规则.说明");
            rtfTopFont.SetXY(pnl.X-30, pnl.Y-100);
            // Size has to be recomputed after the text changes, because MaxHeight below drives
            // every lower position.
            rtfTopFont.ComputeSize();
            // Leaves a 170-unit gap under the header, where FillMyReward later places the player's
            // own reward icons at header bottom + 20.
            txtTitleFightRule.SetXY(rtfTopFont.X, rtfTopFont.Y + rtfTopFont.MaxHeight + 170);
            txtContentFightRule.SetXY(rtfTopFont.X, txtTitleFightRule.Y + 30);
            // The rank title goes 10 below the body text, using the height of the text just
            // assigned.
            txtTitleRankRule.SetXY(rtfTopFont.X, txtContentFightRule.Y + txtContentFightRule.GetTextHeight() + 10);
            // Clearing first keeps each re-show from piling duplicate children into the panel; the
            // fixed items are re-added, then the reward rows are rebuilt.
            pnl.ClearComponents();
            pnl.AddChild(rtfTopFont);
            pnl.AddChild(txtTitleFightRule);
            pnl.AddChild(txtContentFightRule);
            pnl.AddChild(txtTitleRankRule);

            
            FillRankRuleItem();
            FillMyReward();
            base.OnShowed();
        }

        void  FillRankRuleItem()
        {
            // Rows start 80 below the rank title and step 120 per template; for example, a title
            // at Y 400 gives rows at 480, 600 and 720.
            float offY = txtTitleRankRule.Y + 80;
            foreach (FSRankRewardTemplate t in Templates.FSRankRewardTemplates)
            {
                var txtTitle = this.CreateTextArea(rtfTopFont.X, offY, 110);
                txtTitle.Text = Lang.Trans(t.RankTitle);
                // A blank title ends the listing: a centred ellipsis is added and the method
                // returns. Later templates are then not shown, and that txtTitle is never added to
                // the panel.
                if (t.RankTitle.Trim() == "")
                {
                    var txtCenter = new CCenterTextArea(this, 110);
                    txtCenter.SetXY(pnl.X + pnl.DrawSize.x / 2-50, offY);
                    txtCenter.Text = "......";
                    txtCenter.FontColor = contentColor;
                    pnl.AddChild(txtCenter);
                    return;
                }
                txtTitle.FontColor = contentColor;
                pnl.AddChild(txtTitle);

                for (int i = 0; i < t.IconIds.Count; i++)
                {
                    // Icons sit 180 apart per index, each with its amount 100 to its right on the
                    // row's Y. IconIds and Num are read with the same index.
                    var img = this.CreateImage(FContent.LoadIcon(t.IconIds[i], IconType.Normal),
                        txtTitle.X + 50 + i * 180, offY - 40);
                    pnl.AddChild(img, img.Image.Height);
                    var txt = this.CreateTextArea(img.X + 100, offY, 110);
                    txt.Text = Lang.Trans(GloFunc.Ins.ToShortNum(t.Num[i]));
                    txt.FontColor = contentColor;
                    pnl.AddChild(txt, txt.GetTextHeight());
                }
                offY += 120;
            }

        }
        /// <summary>
        /// Finds the first template whose MinRank..MaxRank range contains the rank, both ends
        /// inclusive, and lays out its icons under the header. If no range matches, nothing is
        /// added.
        /// </summary>
        void FillMyReward()
        {
            int rank = GameCenter.Controller.Model.FSPlayer.Rank;
            foreach(FSRankRewardTemplate t in Templates.FSRankRewardTemplates)
            {
                if(rank >=t.MinRank && rank<=t.MaxRank)
                {
                    for (int i = 0; i < t.IconIds.Count; i++)
                    {
                        var img = this.CreateImage(FContent.LoadIcon(t.IconIds[i], IconType.Normal),
                            rtfTopFont.X+30+ i * 180, rtfTopFont.Y+rtfTopFont.MaxHeight+20);
                        pnl.AddChild(img);
                        var txt = this.CreateTextArea(img.X + 100, img.Y + 40, 110);
                        txt.Text = Lang.Trans(GloFunc.Ins.ToShortNum(t.Num[i]));
                        txt.FontColor = contentColor;
                        pnl.AddChild(txt);
                    }
                    // Stops after the first match, so overlapping ranges resolve to the earlier
                    // template.
                    return;
                }
            }
        }

        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder }; }
        }
        void InitForm()
        {
            FImage background = FContent.LoadImage(baseFolder + "提示界面底框.png");
            // Width is the frame image minus 10 and height is fixed at 820; the form is then
            // centred in the logical screen.
            this.Width = background.Width -10;
            this.Height = 820;
            this.X = (Game.LOGIC_WIDTH - this.Width) / 2;
            this.Y = (Game.LOGIC_HEIGHT - this.Height) / 2;
            m_background = new C3Panel2(this, background, 50, 50, 820);
            AddChild(m_background);

            background = FContent.LoadImage(baseFolder + "木板.png");
            imgWoodBG = this.CreateImage(background,m_background.X+m_background.Width/2-background.Width/2,m_background.Y-10);
            AddChild(imgWoodBG);

            background = FContent.LoadImage(baseFolder + "封神之阶规则说明.png");
            imgWoodFont = this.CreateImage(background, GloFunc.Ins.X(imgWoodBG, background), GloFunc.Ins.Y(imgWoodBG, background));
            AddChild(imgWoodFont);

            btnClose = new CButtonZoom(this, FContent.LoadImage(baseFolder + "确定.png"));
            btnClose.SetXY(m_background.X + m_background.Width / 2 - 85, m_background.Y + m_background.Height - 70);
            AddChild(btnClose);
            btnClose.Click += ((s, e) => this.Close());

            #region pnl
            pnl = new CPanel2(this);
            pnl.SetXY(m_background.X + 50, imgWoodBG.Y + imgWoodBG.Image.Height + 20);
            // The panel fills the frame from below the wooden board down to 80 above the frame's
            // bottom, leaving room for the confirm button placed 70 above that bottom.
            pnl.SetWH(m_background.Width - 100, (int)(m_background.Y + m_background.Height - 80 - pnl.Y));
            AddChild(pnl);

            rtfTopFont = new AdvGame.RichText.RichTextBlock2(this, null,300);
            // These initial positions are overwritten in OnShowed once the real text is known.
            rtfTopFont.SetXY(pnl.X-30, pnl.Y-30);
            rtfTopFont.MaxWidth = (int)pnl.DrawSize.x-40;
            rtfTopFont.Leading = 10;
            pnl.AddChild(rtfTopFont);
            rtfTopFont.ComputeSize();

            txtTitleFightRule = this.CreateTextArea(rtfTopFont.X,  rtfTopFont.Y+170, 110);
            txtTitleFightRule.Text =Lang.Trans("封神之阶战斗规则");
            txtTitleFightRule.FontColor = titleColor;
            pnl.AddChild(txtTitleFightRule);

            txtContentFightRule = this.CreateTextArea(rtfTopFont.X, txtTitleFightRule.Y + 30,110);
            txtContentFightRule.SetXY(rtfTopFont.X,  txtTitleFightRule.Y + 30);
            txtContentFightRule.FontColor = contentColor;
            // Fixed width with multi-line on and auto width off, so the rule body wraps to the
            // panel width minus 40.
            txtContentFightRule.Width =  pnl.DrawSize.x -40;
            txtContentFightRule.AllowMultiLine = true;
            txtContentFightRule.AutoWidth = false;
            txtContentFightRule.LineSpan = 8;
            pnl.AddChild(txtContentFightRule);

            // This height is measured before any body text is set; OnShowed repositions the rank
            // title once the text exists.
            txtTitleRankRule = this.CreateTextArea(rtfTopFont.X, txtContentFightRule.Y+txtContentFightRule.GetTextHeight() + 10,110);
            txtTitleRankRule.SetXY(rtfTopFont.X, txtContentFightRule.Y + txtContentFightRule.GetTextHeight() + 10);
            txtTitleRankRule.Text =Lang.Trans("每日排名规则");
            txtTitleRankRule.FontColor = titleColor;
            pnl.AddChild(txtTitleRankRule);


            #endregion
        }
    }
}

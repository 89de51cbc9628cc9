/*
 * A top-level confirmation dialog for spending detonators in the mining map, with two modes.
 * SetSpeedUpData works out how many detonators it takes to finish digging a tile, and SetRockData
 * checks the fixed count a rock tile needs to open. Both fill the title, description and alert,
 * enable the use button only when enough detonators are held, and open the dialog. The use button
 * reads the mode flag to pick the controller call, and in rock mode it sends the coordinates
 * stored by SetRockPosition, so those must be set before the player confirms.
 */
using Adventure.Client.Entity.Mining;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.RichText;
using AdvGame.View.Components;
using DogSE.Library.Util;
using System;
using UnityEngine;

namespace AdvGame.View.Forms.Bag
{
    class FrmMiningUseDetonator : FrmRecordClient
    {

        FImage m_imgBackground;

        CCenterTextArea m_txtTitle;
        RichTextBlock2 m_txtDesc;
        RichTextBlock2 m_txtAlert;
        CButton m_btnUse, m_btnCannecl;

        /// <summary>
        /// Set by whichever Set…Data method ran last; it decides which controller call the use
        /// button makes.
        /// </summary>
        bool m_isBumpForRock;
        /// <summary>
        /// Only written by SetRockPosition and only read in rock mode.
        /// </summary>
        byte m_rockX, m_rockY;
        public FrmMiningUseDetonator(Game game)
            : base(game)
        {
            m_imgBackground = FContent.LoadImage(FContent.PATH_UI + "挖矿其他界面/SmallPanel.png");
            m_txtDesc = new RichTextBlock2(this, null, 300);
            m_txtDesc.SetXY(100, 120);
            m_txtAlert = new RichTextBlock2(this, null, 300);
            m_txtAlert.SetXY(100, 200);

            m_btnUse = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "挖矿其他界面/使用.png"),
               FContent.LoadImage(FContent.PATH_UI + "挖矿其他界面/使用-灰色.png"));
            m_btnUse.X = 400;
            m_btnUse.Y = 300 + 10;
            m_btnUse.Click += (s, e) =>
            {
                if (!m_isBumpForRock)
                {
                    GameCenter.Controller.MiningMap.UseDetonator();
                }
                else
                {
                    // Sends the coordinates stored by SetRockPosition, whatever values they last
                    // held.
                    GameCenter.Controller.MiningMap.UseDetonatorForRock(this.m_rockX, this.m_rockY);
                }
                this.Close();
            };

            this.m_btnCannecl = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "挖矿其他界面/取消.png"));
            m_btnCannecl.X = 100;
            m_btnCannecl.Y = 300 + 10;
            m_btnCannecl.Click += (s, e) => this.Close();

            m_txtTitle = new CCenterTextArea(this, 110);
            // Centres the title horizontally on the panel's width.
            m_txtTitle.SetXY(m_imgBackground.Width / 2, 24);
            m_txtTitle.FontColor = new Color(98 / 255f, 81 / 255f, 39 / 255f);

            this.Y = (Game.LOGIC_HEIGHT - m_imgBackground.Height) / 2;
            this.X = (Game.LOGIC_WIDTH - m_imgBackground.Width) / 2;
            this.Width = m_imgBackground.Width;
            this.Height = m_imgBackground.Height;
        }

        public void SetSpeedUpData(int tileTemplateId, int haveCount, long passTime)
        {
            this.m_txtTitle.Text = Lang.Trans("挖矿.标题.加速采掘");
            this.m_txtDesc.Text = Lang.Trans("挖矿.使用雷管.加速采掘");
            TileTemplate tile = Templates.GetTileTemplate(tileTemplateId);
            m_isBumpForRock = false;
            // The dig-time table is indexed by pick level minus one, so pick level 1 reads entry
            // 0.
            int needTime = tile.DigCostTime[((MiningMapBase)GameCenter.Controller.Model.MiningMap).MiningPickLevel - 1];
            // Returns without opening the dialog; if the times are equal it goes on and asks for 0
            // detonators.
            if (needTime < passTime) return;//已经够了，不用雷管
            long canEqueTime = needTime - passTime;
            //需要使用几个雷管
            long needUseDetonator = canEqueTime / GlobalTemplate.MiningMap.DetonatorEqueTime;
            // Rounds up. For example, 250 remaining with 100 per detonator gives 2 with 50 left
            // over, so 3 are needed.
            if (canEqueTime % GlobalTemplate.MiningMap.DetonatorEqueTime != 0) needUseDetonator++;
            // The comparison is against the haveCount argument, which is also the number shown in
            // the alert.
            if (needUseDetonator > haveCount)
            {//雷管不够。。。
                m_btnUse.IsEnable = false;
                this.m_txtAlert.Text = Lang.TransFormat("挖矿.使用雷管.加速采掘.雷管不足.需要雷管{0}.当前雷管{1}", needUseDetonator, haveCount);
            }
            else
            {
                m_btnUse.IsEnable = true;
                this.m_txtAlert.Text = Lang.TransFormat("挖矿.使用雷管.加速采掘.可以使用.需要雷管{0}.当前雷管{1}", needUseDetonator, haveCount);
            }
            // Opens the dialog only after the button state and texts are set.
            this.ShowDialog();
        }
        /// <summary>
        /// 炸紫金岩
        /// </summary>
        /// <param name="tileTemplateId"></param>
        /// <param name="haveCount"></param>
        public void SetRockData(int tileTemplateId, int haveCount)
        {
            m_txtTitle.Text = Lang.Trans("挖矿.标题.炸紫金岩");
            m_txtDesc.Text = Lang.Trans("挖矿.使用雷管.炸开紫金岩");
            TileTemplate tile = Templates.GetTileTemplate(tileTemplateId);
            this.m_isBumpForRock = true;

            // Compares the tile's fixed requirement with the haveCount argument.
            if (tile.OpenNeedResNum > haveCount)
            {//个数不够
                m_btnUse.IsEnable = false;
                // The current count shown here is read from the model's resources, not from
                // haveCount.
                this.m_txtAlert.Text = Lang.TransFormat("挖矿.使用雷管.炸开紫金岩.雷管不足.需要雷管{0}.当前雷管{1}", tile.OpenNeedResNum, GameCenter.Controller.Model.Res.Detonator);
            }
            else
            {//个数足够
                m_btnUse.IsEnable = true;
                this.m_txtAlert.Text = Lang.TransFormat("挖矿.使用雷管.炸开紫金岩.可以使用.需要雷管{0}.当前雷管{1}", tile.OpenNeedResNum, GameCenter.Controller.Model.Res.Detonator);
            }
            this.ShowDialog();
        }

        public void SetRockPosition(byte x, byte y)
        {
            // Must be called before the use button is clicked in rock mode.
            this.m_rockX = x;
            this.m_rockY = y;
        }

        protected override void OnUpdate(int milliseconds)
        {
            // The title is not updated here, only drawn.
            m_btnCannecl.Update(milliseconds);
            m_btnUse.Update(milliseconds);
            m_txtAlert.Update(milliseconds);
            m_txtDesc.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            // The background is drawn first so the texts and buttons appear on top of it.
            g.Draw(this.m_imgBackground, this.X, this.Y);
            m_txtTitle.Draw(g);
            m_txtAlert.Draw(g);
            m_txtDesc.Draw(g);
            m_btnCannecl.Draw(g);
            m_btnUse.Draw(g);
        }

        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get
            {
                return Adventure.Client.Entity.Common.WimdowsType.MiningUseDetonator;
            }
        }

        public override string[] UsingImageRoot
        {
            get { return new[] { FContent.PATH_UI + "挖矿其他界面" }; }
        }
    }
}

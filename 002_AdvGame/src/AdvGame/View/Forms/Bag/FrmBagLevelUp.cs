/*
 * A centred top-level dialog for raising the bag's unlock level. Each time it is shown, it looks
 * up the cost entry for the level after the current one. If none exists, the text switches to the
 * top-level message and the upgrade button is neither updated nor drawn, so it cannot be clicked.
 * The cost resources are drawn into a two-by-three grid of cells, each showing an icon, a name and
 * a right-aligned amount. The upgrade button sends the unlock request and closes at once; the
 * result arrives later through an event hooked up in the constructor, which floats a message only
 * on failure.
 */
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Fight;
using Adventure.Client.Entity.Template.Global;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.RichText;
using AdvGame.View.Components;
using AdvGame.View.Forms.Bag.Components;
using DogSE.Library.Util;
using System;
using System.Linq;
using UnityEngine;
namespace AdvGame.View.Forms.Bag
{
    /// <summary>
    /// 背包升级界面
    /// </summary>
    class FrmBagLevelUp : FrmRecordClient
    {
        /// <summary>
        /// Null means the bag is at its top level; this gates the upgrade button and the cost
        /// cells.
        /// </summary>
        private UnLockBagCost m_nextLevelCost;
        private CButton m_btnLevelUp;
        private CButton m_btnCannecl;
        private CDataListView m_dataView;
        private CTextArea m_textArea;
        private string m_txtBagLevelUp;
        private string m_txtCenter;
        private Color m_colBagLevelUp;
        private FImage m_imgBackground;
        public FrmBagLevelUp(Game game)
            : base(game)
        {

            m_imgBackground = FContent.LoadImage(FContent.PATH_UI + "背包/panel.png");

            this.Width = m_imgBackground.Width;
            this.Height = m_imgBackground.Height;

            m_colBagLevelUp = new Color(227 / 255f, 175 / 255f, 84 / 255f);
            m_txtBagLevelUp = Lang.Trans("背包升级");
            m_txtCenter = Lang.Trans("增加背包容量2");

            m_dataView = new CDataListView(this);
            m_dataView.DataSize = new Vector2(252, 54);
            // 252×54 cells give a 504×162 area, which is two columns by three rows.
            m_dataView.DrawSize = new Vector2(m_dataView.DataSize.x * 2, m_dataView.DataSize.y * 3);
            // Always reports six cells; DrawItem leaves any cell past the cost list empty.
            m_dataView.GetDataLength = () => 6;
            m_dataView.DrawData = DrawItem;
            m_dataView.Y = 360;
            m_dataView.X = 118;


            m_btnLevelUp = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "背包/升级.png"), FContent.LoadImage(FContent.PATH_UI + "背包/升级-灰色.png"));
            m_btnLevelUp.X = 427;
            m_btnLevelUp.Y = 566;
            m_btnLevelUp.Click += (s, e) =>
            {
                GameCenter.Controller.Bag.UnlockBag();
                // Closes without waiting for the server; the result event handles the reply.
                this.Close();
            };

            m_btnCannecl = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "背包/取消.png"));
            m_btnCannecl.X = 134;
            m_btnCannecl.Y = 566;
            m_btnCannecl.Click += (s, e) =>
            {
                this.Close();
            };

            m_textArea = new CTextArea(this, 110);
            m_textArea.AllowMultiLine = true;
            m_textArea.AutoWidth = false;
            m_textArea.Width = 546;
            m_textArea.X = 100;
            m_textArea.Y = 168;
            m_textArea.FontColor = new Color(120 / 255f, 112 / 255f, 74 / 255f, 1f);
            m_textArea.Text = m_txtCenter;

            // Centres the form on the logical screen using the background's size.
            this.X = (Game.LOGIC_WIDTH - m_imgBackground.Width) / 2;
            this.Y = (Game.LOGIC_HEIGHT - m_imgBackground.Height) / 2;

            // The unlock request is answered here once the form has closed: a refusal is floated.
            GameCenter.Controller.Bag.UnlockBagResultEvent += (s, e) =>
            {
                if (e.Result != OpenBagGridResult.Success)
                {
                    // The message text comes from the result enum's description.
                    FrmMessage.Float(Adventure.Client.Utils.UIUtils.GetEnumDescription(e.Result), 2000, width: 380);
                }
            };
        }

        protected override void OnShowed()
        {
            // FirstOrDefault returns null when no entry exists for the current level + 1, which is
            // taken as the top level.
            m_nextLevelCost = Templates.BagCost.FirstOrDefault(X => X.UnlockLevel == GameCenter.Controller.Model.Bag.UnlockLevel + 1);

            if (m_nextLevelCost == null)
            {
                m_textArea.Text = Lang.Trans("背包已经到顶级");
            }
            else
            {
                m_textArea.Text = m_txtCenter;
            }

            base.OnShowed();
        }

        protected override void OnUpdate(int milliseconds)
        {
            // With no next level the button gets no updates, so it cannot react to clicks.
            if (this.m_nextLevelCost != null)
            {
                m_btnLevelUp.Update(milliseconds);
            }
            m_btnCannecl.Update(milliseconds);

            m_dataView.Update(milliseconds);
            m_textArea.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            g.Draw(m_imgBackground, this.X, this.Y);

            g.HCenterText(m_txtBagLevelUp, this.OffsetX + Game.LOGIC_WIDTH / 2,
                this.Y + 104, new Color(120 / 255f, 112 / 255f, 74 / 255f));
            Color colorPay = new Color(253 / 255f, 210 / 255f, 79 / 255f, 1f);
            g.Text(Lang.Trans("花费"), this.X + 115, this.Y + 330, colorPay);
            g.Text(Lang.Trans(""), this.X + 512, this.Y + 260, colorPay);
            if (this.m_nextLevelCost != null)
            {
                // The same null check as in OnUpdate keeps the button hidden at the top level.
                m_btnLevelUp.Draw(g);
            }
            m_btnCannecl.Draw(g);
            m_dataView.Draw(g);
            m_textArea.Draw(g);
        }

        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }
        public override WimdowsType WimdowsType
        {
            get
            {
                return WimdowsType.BagLevelUp;
            }
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { FContent.PATH_UI + "背包" };
            }
        }


        private void DrawItem(FGraphics g, float ox, float oy, int index)
        {
            float tx = ox + 10;
            float ty = oy + 10;
            // Needed because the data view asks for all six cells even when there is no cost
            // entry.
            if (this.m_nextLevelCost == null) return;
            if (index < this.m_nextLevelCost.CostResId.Count)
            {
                int id = m_nextLevelCost.CostResId[index];
                // CostResNum is read with the same index as CostResId, so the two lists must line
                // up entry by entry.
                int num = m_nextLevelCost.CostResNum[index];

                IResouceTemplate res = Templates.GetResouceTemplate(id);
                // The icon is scaled to 70% and shifted up and left by 22 px from the cell's
                // padded corner.
                g.Draw(FContent.LoadIcon(res.IconId), tx - 22, ty - 22, Color.white, Vector2.zero, 0f, new Vector2(0.7f, 0.7f));
                string txtCost = num.ToString();
                g.Text(res.Name, tx + 60, ty + 9);
                Vector2 ss = FGraphics.MeasureString(txtCost);
                // Right-aligns the amount 50 px inside the cell's right edge. For example, with a
                // 252 px cell and "300" measuring 30 px, it starts at tx + 172.
                g.Text(txtCost, tx + m_dataView.DataSize.x - 50 - ss.x, ty + 9);
            }
        }
    }
}

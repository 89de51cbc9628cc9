/*
 * Shows a two-column grid of resource templates with the player's unlock state and amounts. The
 * constructor builds the controls and gives the grid two callbacks: GetLength for the entry count
 * and DrawResource to paint one entry. Each time the form is about to show, OnShowing rebuilds the
 * template list, loads icons and takes the current Res from the model, so the grid reads state
 * captured at that moment. OnDraw paints the background image first and the components over it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Common;
using AdvGame.View.Components;
using UnityEngine;
using AdvGame.FScene.Content;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Character;

namespace AdvGame.View.Forms.Common
{
    public class FrmResouceView : FrmRecordClient
    {
        public FrmResouceView(Game game)
            : base(game)
        {
            this.InitForm();
            this.btnOK.Click += new EventHandler(OnbtnOKClick);
            this.gridResouceView.GetDataLength = GetLength;
            this.gridResouceView.DrawData = DrawResource;
            // Centres the form vertically from the background height; X is left unchanged here.
            this.Y = (Game.LOGIC_HEIGHT - this.m_background.Height) / 2f;
        }

        private ResouceTemplate[] resouceTemplates;
        private Res m_res;

        /// <summary>
        /// Icons keyed by template Id and filled in OnShowing; a later showing overwrites entries
        /// rather than adding duplicates.
        /// </summary>
        Dictionary<int, FImage> icons = new Dictionary<int, FImage>();

        private void OnbtnOKClick(object sender, EventArgs e) {
            Close();
        }
        private int GetLength()
        {
            return resouceTemplates.Length;
        }
        protected override bool OnShowing()
        {
            // Templates with Id 100 to 150 inclusive, with the one of Id 5 placed first; First
            // throws if no template has Id 5.
            var reses = Templates.Resouces.Where(o => o.Id >= 100 && o.Id <= 150).ToList();
            var mo声望= Templates.Resouces.First(o=>o.Id == 5);
            reses.Insert(0, mo声望);
            resouceTemplates = reses.ToArray();
            DogSE.Library.Log.Logs.Info("ore templaet count {0}", resouceTemplates.Length);
            foreach (var r in resouceTemplates)
            {
                icons[r.Id] = FContent.LoadIcon(r.IconId, IconType.Normal);
            }
            m_res = GameCenter.Controller.Model.Res;
            return base.OnShowing();
        }
        /// <summary>
        /// Unlocked entries show the icon at 0.6 scale, the name and an amount, and locked ones
        /// show the lock image and a placeholder name. The amount is the matching ore's Num, or 0
        /// when Ores has no entry, but Id 5 always uses Res.Statue instead.
        /// </summary>
        private void DrawResource(FGraphics g, float x, float y, int index)
        {
            var t = resouceTemplates[index];
            var t1 = m_res.Ores.FirstOrDefault(o => o.ResId == t.Id);
            if (m_res.UnlockResIds.Contains(t.Id))
            {
                var img = icons[t.Id];
                g.Draw(img, x, y, scale: scale);
                g.Text(t.Name, x + 52 + 20, y + 8 + 10, ProgressBarExtend.GetColor(DefaultColor.土黄色), layerDepth: 110);
                var num = 0;
                if (t1 != null)
                {
                    num = t1.Num;
                }
                if (t.Id == 5) {
                    num = GameCenter.Controller.Model.Res.Statue;
                }
                g.Text(num.ToString(), x + 152 + 20, y + 8 + 10, Color.white, layerDepth: 110);
            }
            else
            {
                g.Draw(imgLock, x, y);
                g.Text("? ? ?", x + 52 + 20, y + 8 + 10, ProgressBarExtend.GetColor(DefaultColor.土黄色), layerDepth: 110);
            }
        }

        /// <summary>
        /// Applied only to icons of unlocked entries; the lock image is drawn at its own size.
        /// </summary>
        private readonly Vector2 scale=new Vector2(0.6f,0.6f);

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }
        FormComponentManager components = new FormComponentManager();
        string baseFolder = FContent.PATH_UI + "宿命武器1280/";
        #region 组件
        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get { return Adventure.Client.Entity.Common.WimdowsType.ResouceView; }
        }
        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        FImage m_background;
        FImage imgLock;
        protected override void OnDraw(FGraphics g)
        {
            g.Draw(m_background, X, Y);
            components.Draw(g);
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
        #region 控件
        CButton btnOK;
        CDataListView gridResouceView;
        #endregion

        private void InitForm()
        {
            m_background = FContent.LoadImage(baseFolder + "成员-详细界面-宿命武器-我的矿石库-1280-ye_02.png");
            imgLock = FContent.LoadImage(baseFolder + "未解锁_02.png");
            var img = FContent.LoadImage(baseFolder + "ConfirmButton.png");
            btnOK = new CButtonZoom(this, img, img);
            btnOK.SetXY(274, 788);
            AddChild(btnOK);

            gridResouceView = new CDataListView(this);
            gridResouceView.SetXY(112, 196);
            gridResouceView.ColumnShowCount = 2;
            // Each cell is 252 by 70, so the 504 by 560 draw area holds exactly two columns and
            // eight visible rows.
            gridResouceView.DataSize = new Vector2(252, 70);
            gridResouceView.DrawSize = new Vector2(504, 560);
            AddChild(gridResouceView);
            // Form size follows the background image, which OnDraw paints at X, Y.
            Width = m_background.Width;
            Height = m_background.Height;
        }
        #endregion
    }
}

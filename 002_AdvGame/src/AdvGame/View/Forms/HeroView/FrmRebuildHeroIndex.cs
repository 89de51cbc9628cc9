/*
 * Shows a centered panel of six buttons that act on the whole hero team. Four buttons reorder the
 * team through the hero controller's ReBuildIndex, each with its own RebuildType, and two set all
 * heroes to work or to rest. Each button makes its one call and closes the form. The four reorder
 * buttons close through Close2, which also refreshes the hero list and hero info forms, while the
 * work and rest buttons close without that refresh. A hit area covering the whole screen closes
 * the form without any action.
 */
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Common;
using DogSE.Library.Util;
using System;
using UnityEngine;

namespace AdvGame.View.Forms.HeroView {
    class FrmRebuildHeroIndex : FrmRecordClient {
        FormComponentManager components = new FormComponentManager();
        string baseFolder = FContent.PATH_UI + "成员列表/";

        private CImage bg;
        private CHitArea btnClose;

        private CButtonZoom btnHpDown;
        private CButtonZoom btnLevelDown;
        private CButtonZoom btnQualityDown;
        private CButtonZoom btnWorkFirst;
        private CButtonZoom btnAllWork;
        private CButtonZoom btnAllRest;

        void AddChild(ComponentBase c) { components.Add(c); }

        public FrmRebuildHeroIndex(Game game) : base(game) {
            InitForm();
            btnClose.Click += OnbtnCloseClick;
            btnHpDown.Click += btnHpDown_Click;
            btnLevelDown.Click += btnLevelDown_Click;
            btnQualityDown.Click += btnQualityDown_Click;
            btnWorkFirst.Click += btnWorkFirst_Click;
            btnAllWork.Click += btnAllWork_Click;
            btnAllRest.Click += btnAllRest_Click;
        }

        /// <summary>
        /// Refreshes the hero list and the hero info form before closing, so both show the new team
        /// order. The hero info form is passed null rather than a hero.
        /// </summary>
        void Close2() {
            Game.FrmHeroList.ResetIndex();
            Game.FrmHeroInfo.ResetIndex(null);
            Close();
        }

        /// <summary>
        /// Closes through plain Close, so the hero list and hero info forms are not refreshed here.
        /// </summary>
        void btnAllWork_Click(object sender, EventArgs e) {
            GameCenter.Controller.Hero.AllWork();
            Close();
        }
        void btnAllRest_Click(object sender, EventArgs e) {
            GameCenter.Controller.Hero.AllRest();
            Close();
        }
        void btnWorkFirst_Click(object sender, EventArgs e) {
            // The four reorder handlers differ only in the RebuildType they pass to the
            // controller.
            GameCenter.Controller.Hero.ReBuildIndex(Adventure.Client.Logic.Controller.Hero.RebuildType.WorkFist);
            Close2();
        }
        void btnQualityDown_Click(object sender, EventArgs e) {
            GameCenter.Controller.Hero.ReBuildIndex(Adventure.Client.Logic.Controller.Hero.RebuildType.QualityDesc);
            Close2();
        }
        void btnLevelDown_Click(object sender, EventArgs e) {
            GameCenter.Controller.Hero.ReBuildIndex(Adventure.Client.Logic.Controller.Hero.RebuildType.LevelDesc);
            Close2();
        }
        void btnHpDown_Click(object sender, EventArgs e) {
            GameCenter.Controller.Hero.ReBuildIndex(Adventure.Client.Logic.Controller.Hero.RebuildType.HPDesc);
            Close2();
        }

        void OnbtnCloseClick(object sender, EventArgs e) { Close(); }

        public override FrmType Type { get { return FrmType.Top; } }

        private static string[] UsingImageRootEmpty = new string[0];
        public override string[] UsingImageRoot { get { return UsingImageRootEmpty; } }

        private void InitForm() {
            bg = ProgressBarExtend.CreateImage2(this, $"{baseFolder}panel.png", 0, 0);
            AddChild(bg);
            // The form takes its size from the panel image, so the image must be loaded before the
            // centering on the next lines.
            Width = bg.Image.Width;
            Height = bg.Image.Height;

            X = (Game.LOGIC_WIDTH - Width) / 2;
            Y = (Game.LOGIC_HEIGHT - Height) / 2;

            AddChild(ProgressBarExtend.CreateImage2(this, $"{baseFolder}text.png", 0 + 260, 0 + 20));

            // Children are placed relative to the form, so offsetting by -X and -Y makes this hit
            // area cover the entire logical screen. A tap that reaches it closes the form with no
            // action. It is added before the buttons.
            btnClose = ProgressBarExtend.CreateHitArea(this, -X, -Y, Game.LOGIC_WIDTH, Game.LOGIC_HEIGHT);
            AddChild(btnClose);

            // The buttons sit in two rows of three, at y 150 and 260 and at x 74, 260 and 440. The
            // top row holds HPDesc, LevelDesc and QualityDesc; the bottom row holds work-first,
            // all-work and all-rest.
            FImage img = FContent.LoadImage($"{baseFolder}战力排序.png");
            btnHpDown = new CButtonZoom(this, img, null);
            ProgressBarExtend.SetXY(btnHpDown, 0 + 74, 0 + 150);
            AddChild(btnHpDown);
            img = FContent.LoadImage($"{baseFolder}等级排序.png");
            btnLevelDown = new CButtonZoom(this, img, null);
            ProgressBarExtend.SetXY(btnLevelDown, 0 + 260, 0 + 150);
            AddChild(btnLevelDown);
            img = FContent.LoadImage($"{baseFolder}品质排序.png");
            btnQualityDown = new CButtonZoom(this, img, null);
            ProgressBarExtend.SetXY(btnQualityDown, 0 + 440, 0 + 150);
            AddChild(btnQualityDown);

            img = FContent.LoadImage($"{baseFolder}出战靠前.png");
            btnWorkFirst = new CButtonZoom(this, img, null);
            ProgressBarExtend.SetXY(btnWorkFirst, 0 + 74, 0 + 260);
            AddChild(btnWorkFirst);
            img = FContent.LoadImage($"{baseFolder}全体出战.png");
            btnAllWork = new CButtonZoom(this, img, null);
            ProgressBarExtend.SetXY(btnAllWork, 0 + 260, 0 + 260);
            AddChild(btnAllWork);
            img = FContent.LoadImage($"{baseFolder}全体休息.png");
            btnAllRest = new CButtonZoom(this, img, null);
            ProgressBarExtend.SetXY(btnAllRest, 0 + 440, 0 + 260);
            AddChild(btnAllRest);
        }

        protected override void OnUpdate(int milliseconds) {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g) {
            components.Draw(g);
        }

        public override WimdowsType WimdowsType {
            get { return WimdowsType.RebuildHeroIndex; }
        }
    }
}

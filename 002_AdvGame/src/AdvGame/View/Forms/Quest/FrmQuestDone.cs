/*
 * Shows a small top-level popup with a rich-text message that closes on the next click; a click
 * inside the panel first opens the form chosen by OpenWin. After each click the target and text
 * fall back to their defaults, so callers set OpenWin, troopType or the message just before
 * showing it.
 */
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.RichText;
using Adventure.Client.Entity.TradeTroop;
using UnityEngine;
using Lang = DogSE.Library.Util.Lang;

namespace AdvGame.View.Forms.Quest
{
    /// <summary>
    /// Targets the popup can open when its panel is clicked.
    /// </summary>
    enum Wins
    {
        FrmQuest,
        FrmTradeTroop,
        Friends,
    };
    internal class FrmQuestDone : FrmBase
    {
        public Wins OpenWin = Wins.FrmQuest;
        public override FrmType Type {
            get { return FrmType.Top; }
        }

        public override string[] UsingImageRoot {
            get {
                return new string[] {
					baseFolder
				};
            }
        }
        /// <summary>
        /// Only read when OpenWin is FrmTradeTroop, to choose the trade troop tab.
        /// </summary>
        public TroopType troopType = TroopType.General;
        private string defaultMsg = "<c r=101 g=93 b=57>你完成了一个成就</c><n></n><c r=101 g=93 b=57>(点击面板区域直接进入成就界面)</c>";
        public string Msg = "";
        private string baseFolder = FContent.PATH_UI + "新手引导-1280/";
        FImage imgIcon, imgPanel;
        RichTextBlock2 richText;
        public FrmQuestDone(Game game) : base(game) {
            imgIcon = FContent.LoadImage(baseFolder + "navi_s0003.png");
            imgPanel = FContent.LoadImage(baseFolder + "新手引导底-小_02_02.png");
            richText = new RichTextBlock2(this);
            richText.Text = Lang.Trans(defaultMsg);
            richText.MaxWidth = imgPanel.Width - 80;
            richText.X = 40;
            richText.Y = 30;
            Width = imgPanel.Width;
            Height = imgPanel.Height;
            // Centred on the logical screen, then shifted 60 units right.
            X = (Game.LOGIC_WIDTH - imgPanel.Width) / 2f + 60;
            Y = (Game.LOGIC_HEIGHT - imgPanel.Height) / 2f;
        }

        /// <summary>
        /// Replaces the message with the translated text and shows the popup as a dialog; the text
        /// stays until the next click resets it.
        /// </summary>
        public void ShowWin(string msg) {
            richText.Text = Lang.Trans(msg);
            ShowDialog();
        }

        protected override void OnShowed() {
            base.OnShowed();
        }

        protected override void OnUpdate(int milliseconds) {
            var x = FInput.MouseX;
            var y = FInput.MouseY;
            if (FInput.MouseType == FMouseType.Clicked) {
                // The bounds test uses the form's X, Y, Width and Height, set in the constructor
                // to match the panel image.
                if (x >= X && x <= X + Width && y >= Y && y <= Y + Height) {
                    switch (OpenWin) {
                        case Wins.FrmQuest:
                            Game.FrmQuest.ReturnToWhere = ReturnWhere.Adv;
                            Game.FrmQuest.Show();
                            break;
                        case Wins.FrmTradeTroop:
                            Game.FrmTradeTroop.SetTab(troopType);
                            Game.FrmTradeTroop.Show();
                            break;
                        case Wins.Friends:
                            Game.FrmQuest.ReturnToWhere = ReturnWhere.Friends;
                            Game.FrmQuest.Show();
                            break;
                        default:
                            break;
                    }
                }
                // Runs on every click, inside or outside the panel, so the next plain ShowDialog
                // starts from the defaults.
                OpenWin = Wins.FrmQuest;
                richText.Text = Lang.Trans(defaultMsg);
                Close();
            }
        }

        protected override void OnDraw(FGraphics g) {
            g.Draw(imgPanel, X, Y);
            // The icon is bottom-aligned with the panel and overlaps its left edge by 80 units.
            g.Draw(imgIcon, X - imgIcon.Width + 80, Y + imgPanel.Height - imgIcon.Height);
            richText.Draw(g);
        }
    }
}

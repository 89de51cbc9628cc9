/*
 * Shows a centered confirmation dialog for an adventure or rift event. One of the two ShowDialog
 * overloads stores the event, its index and the AdvType, fills in the title, text and food cost,
 * then opens the form. The confirm handler wired in the constructor reads that stored state to
 * work out the food cost again. It calls the matching controller method when the player's Strength
 * covers the cost, or shows the not-enough tip otherwise, and closes the form in both cases. Every
 * widget goes through AddChild into one component manager, which OnUpdate and OnDraw drive.
 */
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Rift;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.Prompt
{
    public class FrmPromptEventDescription : FrmRecordClient
    {
        /// <summary>
        /// Holds every widget registered through AddChild; OnUpdate and OnDraw only forward to this
        /// manager, so a widget that is not added here is neither updated nor drawn.
        /// </summary>
        private readonly FormComponentManager components = new FormComponentManager();

        private readonly string baseFolder = FContent.PATH_UI + "提示界面1280point/";

        private CButton btnLeave;
        private CButton btnDone;
        private CTextArea labContent;
        /// <summary>
        /// Set only by the GameLevelEvent overload and read by the confirm handler when curAdvType
        /// is Adv; riftEvt plays the same role for Rift.
        /// </summary>
        private GameLevelEvent evt;
        private Color fontColor = new Color(72 / 255f, 62 / 255f, 30 / 255f);
        private RiftEvent riftEvt;

        private CProgressBarMask food;
        /// <summary>
        /// Index handed back to the controller when the event is triggered; both ShowDialog
        /// overloads set it.
        /// </summary>
        private int evtIndex;
        private AdvType curAdvType;
        private CImage m_background;
        private CImage m_foodBackground;
        private CCenterTextArea labTitle;
        private CTextArea labCostFood;
        private Color titleColor = new Color(79 / 255f, 73 / 255f, 47 / 255f);

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.AdventureEventForDescription; }
        }

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder, FContent.PATH_ICON }; }
        }

        /// <summary>
        /// Builds the layout once. The form takes its Width and Height from the background image,
        /// and the constructor later centers the form using that same image.
        /// </summary>
        private void InitFrom()
        {
            var image = FContent.LoadImage(baseFolder + "触发事件-描述提示框1-1280.png");
            m_background = ProgressBarExtend.CreateImage(this, image, 0f, 0f);
            AddChild(m_background);
            Width = m_background.Image.Width;
            Height = m_background.Image.Height;


            image = FContent.LoadImage(baseFolder + "物品使用不足.png");
            m_foodBackground = ProgressBarExtend.CreateImage(this, image, 234f, 157f);
            m_foodBackground.Scale = new Vector2(0.7f, 0.55f);
            AddChild(m_foodBackground);

            var lbl = new CTextArea(this);
            lbl.Text = Lang.Trans("饱足度");
            lbl.FontColor = GloFunc.Ins.BrownColor;
            // Right-aligns the caption to the bar: X is the bar background's X minus the text
            // width minus 25, and Y sits 3 above the bar background.
            lbl.SetXY(m_foodBackground.X - lbl.GetTextSize().x - 25f, m_foodBackground.Y - 3);
            AddChild(lbl);


            var lblCostFood = new CTextArea(this);
            lblCostFood.Text = Lang.Trans("消耗饱足度");
            lblCostFood.FontColor = GloFunc.Ins.BrownColor;
            // Stacked under the first caption at the same X, one text height plus 18 lower.
            lblCostFood.SetXY(lbl.X, lbl.Y + lbl.GetTextHeight() + 18f);
            AddChild(lblCostFood);

            image = FContent.LoadImage(baseFolder + "取消.png");
            btnLeave = new CButtonZoom(this, image, image);
            btnLeave.SetXY(130f, 466f);
            AddChild(btnLeave);

            image = FContent.LoadImage(baseFolder + "确定.png");
            btnDone = new CButtonZoom(this, image, image) { GuidName = "给予" };
            btnDone.SetXY(430f, 466f);
            AddChild(btnDone);


            // The fill bar is inset 5 right and 4 down inside the scaled bar background.
            food = ProgressBarExtend.CreateProcessBarMask(this, baseFolder + "Progress.png", (int)m_foodBackground.X + 5, (int)m_foodBackground.Y + 4);
            AddChild(food);

            // The cost value starts 10 units after the end of its caption's measured text.
            labCostFood = ProgressBarExtend.CreateTextArea(this, lblCostFood.X + lblCostFood.GetTextSize().x + 10f, lblCostFood.Y);
            labCostFood.FontColor = titleColor;
            AddChild(labCostFood);

            labContent = ProgressBarExtend.CreateMultiLineTextArea(this, 130f, 286f, 480);
            labContent.FontColor = fontColor;
            AddChild(labContent);

            labTitle = ProgressBarExtend.CreateCenterTextArea(this, 300f, 34f, 110);
            labTitle.FontColor = titleColor;
            AddChild(labTitle);
        }

        public FrmPromptEventDescription(Game game) : base(game)
        {
            InitFrom();

            btnLeave.Click += (s, e) => { Close(); };
            // Recomputes the cost from stored state rather than from the label: Adv uses
            // evt.CostFood, and Rift looks up the template for riftEvt.EventId. Any other AdvType
            // leaves the cost at 0 and triggers nothing.
            btnDone.Click += (s, e) =>
            {
                int needFood = 0;
                switch (curAdvType)
                {
                    case AdvType.Adv:
                        needFood = evt.CostFood;
                        break;
                    case AdvType.Rift:
                        needFood = Templates.GetGameRiftEventTemplate(riftEvt.EventId).CostFood;
                        break;
                }

                // Equality passes, so with Strength 20 and a cost of 20 the event fires.
                if (GameCenter.Controller.Model.Res.Strength >= needFood)
                {
                    Game.EnableCheckUserGuid = false;
                    switch (curAdvType)
                    {
                        case AdvType.Adv:
                            GameCenter.Controller.Adventure.AdventureEvent(evtIndex);
                            break;
                        case AdvType.Rift:
                            // Rift events are addressed by the current rift level's Id plus the
                            // stored event index, not by riftEvt.
                            var riftId = GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel.Id;
                            GameCenter.Controller.GameRift.TriggerRiftEvent(riftId, evtIndex);
                            break;
                    }
                }
                else
                {
                    Game.FrmFood.ShowStrengthNotEnoughTips();
                }
                // Closes whether or not the event fired.
                Close();
            };

            // Centers the dialog on the logical screen; this depends on InitFrom having already
            // created m_background.
            X = (Game.LOGIC_WIDTH - m_background.Image.Width) / 2f;
            Y = (Game.LOGIC_HEIGHT - m_background.Image.Height) / 2f;
        }

        /// <summary>
        /// Fills the dialog for a regular event and opens it. The cost turns red when Strength is
        /// below CostFood, and the bar shows Strength as a fraction of MaxStrength, so 30 of 120
        /// gives 0.25.
        /// </summary>
        public void ShowDialog(GameLevelEvent @event, int eventIndex, AdvType curAdvType)
        {
            evt = @event;
            this.curAdvType = curAdvType;
            evtIndex = eventIndex;
            labContent.Text = @event.Context;
            labTitle.Text = @event.Title;
            labCostFood.Text = @event.CostFood.ToString();
            labCostFood.FontColor = GameCenter.Controller.Model.Res.Strength < evt.CostFood ? ProgressBarExtend.GetColor(DefaultColor.资源不足红色) : titleColor;
            // The float cast keeps the division from truncating to 0 for any Strength below the
            // maximum.
            food.Value = ((float)GameCenter.Controller.Model.Res.Strength) / GlobalTemplate.Player.MaxStrength;
            ShowDialog();
        }

        public void ShowDialog(RiftEvent @event, int eventIndex, AdvType curAdvType)
        {
            this.riftEvt = @event;
            this.curAdvType = curAdvType;
            evtIndex = eventIndex;
            // This local evt is the rift template and shadows the evt field, which this overload
            // leaves untouched; riftEvt is what the confirm handler reads.
            var evt = Templates.GetGameRiftEventTemplate(riftEvt.EventId);
            var foodNeed = evt.CostFood;
            labContent.Text = evt.Context;
            labTitle.Text = evt.Title;
            labCostFood.Text = foodNeed.ToString();
            labCostFood.FontColor = GameCenter.Controller.Model.Res.Strength < evt.CostFood ? ProgressBarExtend.GetColor(DefaultColor.资源不足红色) : titleColor;
            food.Value = ((float)GameCenter.Controller.Model.Res.Strength) / GlobalTemplate.Player.MaxStrength;
            ShowDialog();
        }

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }
    }
}

/*
 * Shows a prompt for an adventure level event or a rift event that costs strength plus an item or
 * a resource, and on confirmation sends the matching trigger request to the game controller.
 * InitFrom builds the fixed widgets once in the constructor. A ShowDialog overload then stores the
 * event, its index and the adventure type, fills the labels and cost icon, and opens the form. The
 * confirm handler picks the stored event by curAdvType, so it depends on ShowDialog having been
 * called with the matching overload. Updating and drawing go only through the component manager.
 */
using System;
using System.Linq;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using UnityEngine;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Entity.Rift;
using Adventure.Client.Entity.Common;
using DogSE.Library.Util;

namespace AdvGame.View.Forms.Prompt
{
    internal class FrmPromptGiveItem : FrmRecordClient
    {
        /// <summary>
        /// Every widget passed to AddChild is updated and drawn through this manager; this form has
        /// no separate sprite.
        /// </summary>
        private readonly FormComponentManager components = new FormComponentManager();
        private readonly string baseFolder = FContent.PATH_UI + "提示界面1280point/";
        private readonly Color fontColor = new Color(0x48 / 255f, 0x3e / 255f, 0x1e / 255f);
        private readonly Color titleColor = new Color(0x4f / 255f, 0x49 / 255f, 0x2f / 255f);

        CButton btnLeave;
        CButton btnDone;
        CTextArea labContent;

        /// <summary>
        /// Each ShowDialog overload sets only one of these; the confirm handler reads the one
        /// matching curAdvType.
        /// </summary>
        GameLevelEvent evt;
        RiftEvent riftEvt;
        int evtIndex;
        CProgressBarMask food;
        /// <summary>
        /// Cost icon, created without an image in InitFrom and given a resource or item icon in
        /// ShowDialog.
        /// </summary>
        CImage item;

        public FrmPromptGiveItem(Game game) : base(game)
        {
            InitFrom();
            this.btnLeave.Click += (s, e) => this.Close();
            // Only strength is compared before the request is sent; the item and resource colors
            // set in ShowDialog are for display. An unknown type leaves the cost at 0 and closes
            // without a request.
            btnDone.Click += (s, e) =>
                {
                    int costFood = 0;
                    switch (curAdvType)
                    {
                        case AdvType.Adv:
                            costFood = evt.CostFood;
                            break;

                        case AdvType.Rift:
                            costFood = Templates.GetGameRiftEventTemplate(riftEvt.EventId).CostFood;
                            
                            break;

                        default:
                            break;
                    }
                    if (GameCenter.Controller.Model.Res.Strength >= costFood)
                    {
                        Game.EnableCheckUserGuid = false;
                        switch (curAdvType)
                        {
                            case AdvType.Adv:
                                GameCenter.Controller.Adventure.AdventureEvent(evtIndex);
                                break;

                            case AdvType.Rift:
                                // Rift triggers also need the current rift level id, read from the
                                // model at click time.
                                int gameLevelId = GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel.Id;
                                GameCenter.Controller.GameRift.TriggerRiftEvent(gameLevelId, evtIndex);
                               
                                break;

                            default:
                                break;
                        }
                    }
                    else
                    {
                        this.Game.FrmFood.ShowStrengthNotEnoughTips();
                    }
                    // Closes in every case, after the request or after the strength tip.
                    this.Close();
                };

            // Centers the form using the background size measured in InitFrom.
            this.X = (Game.LOGIC_WIDTH - m_background.Image.Width) / 2f;
            this.Y = (Game.LOGIC_HEIGHT - m_background.Image.Height) / 2f;
        }
        AdvType curAdvType;

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.AdventureEventForGiveSomething; }
        }

        /// <summary>
        /// isres selects the cost kind. True shows a resource and compares the bag's amount with
        /// evt.Num; false looks up an item template and only checks that the bag holds the item.
        /// Labels and icon are not cleared first.
        /// </summary>
        public void ShowDialog(GameLevelEvent @event, int eventIndex, bool isres,AdvType curAdvTyp)
        {
            this.evt = @event;
            this.curAdvType = curAdvTyp;
            this.evtIndex = eventIndex;
            this.labContent.Text = @event.Context;
            this.labTitle.Text = @event.Title;
            if (isres)
            {
                var res = Templates.GetResouceTemplate(evt.ResId);
                item.Image = FContent.LoadIcon(res.IconId, IconType.Normal);
                // string.Format puts evt.Num into any {0} placeholder of the translated text.
                labCostItemTitle.Text = string.Format(Lang.Trans("事件消耗资源"), evt.Num);
                labCostItemName.Text = Lang.TransFormat("事件消耗资源2", res.Name, evt.Num);

                var currres = GameCenter.Controller.Bag.GetResouce(evt.ResId);
                // Red when the bag holds fewer than Num; e.g. 2 held against Num 3 is red, and 3
                // held is not.
                labCostItemName.FontColor = currres < evt.Num ?
                    ProgressBarExtend.GetColor(DefaultColor.资源不足红色) :
                    titleColor;
            }
            else
            {
                // Picks the first item template with the event's ItemId. When none matches, the
                // icon and both item labels keep the values from the previous showing.
                var item = Templates.Items.FirstOrDefault((o) => { return o.Id == evt.ItemId; });
                if (item != null)
                {
                    this.item.Image = FContent.LoadIcon(item.IconId, IconType.Normal);
                    labCostItemTitle.Text = Lang.Trans("事件消耗物品");
                    labCostItemName.Text = Lang.TransFormat("事件消耗物品2", item.Name, evt.Num);
                    var isHas = GameCenter.Controller.Bag.HasGameItem(evt.ItemId);
                    // Checks presence only: holding the item at all gives the normal color,
                    // whatever evt.Num is.
                    labCostItemName.FontColor = isHas ? titleColor : ProgressBarExtend.GetColor(DefaultColor.资源不足红色);
                }
            }
            this.labCostFood.Text = @event.CostFood.ToString();
            // Red when strength is below the cost. The bar fill is strength over maximum; e.g. 45
            // of 90 gives 0.5.
            labCostFood.FontColor = GameCenter.Controller.Model.Res.Strength < evt.CostFood ?
                ProgressBarExtend.GetColor(DefaultColor.资源不足红色) :
                titleColor;
            this.food.Value = GameCenter.Controller.Model.Res.Strength / (float)GlobalTemplate.Player.MaxStrength;
            this.ShowDialog();
        }


        /// <summary>
        /// Same layout as the level overload, but title, text, cost, resource or item id and Num
        /// all come from the rift event template looked up by EventId.
        /// </summary>
        public void ShowDialog(RiftEvent @event, int eventIndex, bool isres, AdvType curAdvTyp)
        {
            this.riftEvt = @event;
            this.curAdvType = curAdvTyp;
            this.evtIndex = eventIndex;
            RiftEventTemplate template = Templates.GetGameRiftEventTemplate(riftEvt.EventId);
            this.labContent.Text = template.Context;
            this.labTitle.Text = template.Title;
            if (isres)
            {
                var res = Templates.GetResouceTemplate(template.ResId);
                item.Image = FContent.LoadIcon(res.IconId, IconType.Normal);
                labCostItemTitle.Text = string.Format(Lang.Trans("事件消耗资源"), template.Num);
                labCostItemName.Text = Lang.TransFormat("事件消耗资源2", res.Name, template.Num);

                var currres = GameCenter.Controller.Bag.GetResouce(template.ResId);
                labCostItemName.FontColor = currres < template.Num ?
                    ProgressBarExtend.GetColor(DefaultColor.资源不足红色) :
                    titleColor;
            }
            else
            {
                var item = Templates.Items.FirstOrDefault((o) => { return o.Id == template.ItemId; });
                if (item != null)
                {
                    this.item.Image = FContent.LoadIcon(item.IconId, IconType.Normal);
                    labCostItemTitle.Text = Lang.Trans("事件消耗物品");
                    labCostItemName.Text = Lang.TransFormat("事件消耗物品2", item.Name, template.Num);
                    var isHas = GameCenter.Controller.Bag.HasGameItem(template.ItemId);
                    labCostItemName.FontColor = isHas ? titleColor : ProgressBarExtend.GetColor(DefaultColor.资源不足红色);
                }
            }

            this.labCostFood.Text = template.CostFood.ToString();
            labCostFood.FontColor = GameCenter.Controller.Model.Res.Strength < template.CostFood ?
                ProgressBarExtend.GetColor(DefaultColor.资源不足红色) :
                titleColor;
            this.food.Value = GameCenter.Controller.Model.Res.Strength / (float)GlobalTemplate.Player.MaxStrength;
            this.ShowDialog();
        }

        #region 初始化界面

        CImage m_background;
        CImage m_foodBackground;
        CImage herobackground;
        CCenterTextArea labTitle;
        CTextArea labCostFood;

        CTextArea labCostItemTitle;
        CTextArea labCostItemName;

        void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { baseFolder, AdvGame.FScene.Content.FContent.PATH_ICON };
            }
        }

        /// <summary>
        /// The background sets the form's Width and Height, and the strength labels are placed from
        /// the scaled bar frame.
        /// </summary>
        void InitFrom()
        {
            var image = FContent.LoadImage(baseFolder + "触发事件-战斗及npc提示框2-1280.png");
            
            m_background = ProgressBarExtend.CreateImage(this, image, 0, 0);
            AddChild(m_background);
            this.Width = m_background.Image.Width;
            this.Height = m_background.Image.Height;

            image = FContent.LoadImage(baseFolder + "物品使用不足.png");
            m_foodBackground = ProgressBarExtend.CreateImage(this, image, 234, 228);
            m_foodBackground.Scale = new Vector2(0.7f, 0.55f);
            AddChild(m_foodBackground);

            //文字
            //饱足度
            var text = new CTextArea(this, 110) { Text = Lang.Trans("饱足度") };
            text.FontColor = GloFunc.Ins.BrownColor;
            // Right-aligns the label 25 units left of the frame using its measured width, and
            // raises it 3 units.
            ProgressBarExtend.SetXY(text,
                m_foodBackground.X - text.GetTextSize().x - 25,
                m_foodBackground.Y - 3);
            this.AddChild(text);
            var text1 = new CTextArea(this, 110) { Text = Lang.Trans("消耗饱足度") };
            text1.FontColor = GloFunc.Ins.BrownColor;
            ProgressBarExtend.SetXY(text1,
                text.X,
                text.Y + text.GetTextHeight() + 18);
            this.AddChild(text1);

            image = FContent.LoadImage(baseFolder + "人物物品底框-1280.png");
            this.herobackground = ProgressBarExtend.CreateImage(this, image, 124, 100);
            this.AddChild(herobackground);

            // Placed at the hero frame's corner with no image; ShowDialog supplies the icon.
            item = ProgressBarExtend.CreateImage(this, null, (int)herobackground.X, (int)herobackground.Y);
            this.AddChild(item);

            //取消
            image = FContent.LoadImage(baseFolder + "取消.png");
            btnLeave = new CButtonZoom(this, image, image);
            ProgressBarExtend.SetXY(btnLeave, 130, 466);
            AddChild(btnLeave);
            //给予
            image = FContent.LoadImage(baseFolder + "给予.png");
            btnDone = new CButtonZoom(this, image, image,0,0,0)
            {
                GuidName = "给予"
            };
            ProgressBarExtend.SetXY(btnDone, 430, 466);
            AddChild(btnDone);

            // Bar inset 5 and 4 units from the frame; its Value is a 0–1 fraction.
            this.food = ProgressBarExtend.CreateProcessBarMask(this, this.baseFolder + "Progress.png", (int)m_foodBackground.X+5, (int)m_foodBackground.Y + 4);

            AddChild(food);

            // Cost value placed 10 units right of the measured caption.
            this.labCostFood = ProgressBarExtend.CreateTextArea(this, text1.X + text1.GetTextSize().x + 10, text1.Y, 110);
            this.labCostFood.FontColor = titleColor;
            AddChild(labCostFood);

            this.labContent = ProgressBarExtend.CreateMultiLineTextArea(this, 140, 334, 460);
            this.labContent.FontColor = fontColor;
            AddChild(this.labContent);

            this.labTitle = ProgressBarExtend.CreateCenterTextArea(this, 300, 34, 110);
            this.labTitle.FontColor = titleColor;
            this.AddChild(this.labTitle);

            // Item caption and item name share X 266 and sit 44 units apart.
            labCostItemTitle = ProgressBarExtend.CreateTextArea(this, 266, 120, 110);
            labCostItemTitle.FontColor = titleColor;
            AddChild(labCostItemTitle);

            labCostItemName = ProgressBarExtend.CreateTextArea(this, 266, (int)labCostItemTitle.Y + 44, 110);
            AddChild(labCostItemName);
        }

       
        #endregion

        /// <summary>
        /// There is no countdown or sprite here, so the only per-frame work is the component
        /// manager's.
        /// </summary>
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

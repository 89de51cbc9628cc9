/*
 * Shows a pre-fight prompt for either an adventure level event or a rift event, and on
 * confirmation sends the matching trigger request to the game controller. The constructor builds
 * every widget through InitFrom, then wires the two buttons and subscribes to the controller's
 * fight-cooling reply. A ShowDialog overload must be called before the confirm button is used: it
 * stores the event, its index and the adventure type, fills the labels, asks for the cooling time
 * and opens the form. While the countdown is visible the confirm button stays disabled, and
 * OnUpdate re-enables it once the countdown reports time over.
 */
using System;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using UnityEngine;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller;
using Adventure.Client.Entity.Rift;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Entity.Common;
using DogSE.Library.Util;

namespace AdvGame.View.Forms.Prompt
{
    internal class FrmPromptPreFight : FrmRecordClient
    {
        /// <summary>
        /// Holds every widget passed to AddChild; OnUpdate and OnDraw forward to it, so a widget
        /// that is never added is neither updated nor drawn.
        /// </summary>
        private readonly FormComponentManager components = new FormComponentManager();

        /// <summary>
        /// Each channel is a byte scaled into Unity's 0–1 range, e.g. 0x48 = 72 gives 72/255 ≈
        /// 0.28.
        /// </summary>
        private readonly Color fontColor = new Color(0x48 / 255f, 0x3e / 255f, 0x1e / 255f);
        private readonly Color titleColor = new Color(0x4f / 255f, 0x49 / 255f, 0x2f / 255f);
        private readonly string baseFolder = FContent.PATH_UI + "提示界面1280point/";

        CButtonZoom btnLeave;
        CButtonZoom btnDone;
        CTextArea labContent;

        /// <summary>
        /// Each ShowDialog overload sets only one of evt and riftEvt; the confirm handler reads the
        /// one that matches curAdvType, so the other may be null or left from an earlier showing.
        /// </summary>
        GameLevelEvent evt;
        RiftEvent riftEvt;
        /// <summary>
        /// Index of the shown event, passed unchanged to the controller on confirm.
        /// </summary>
        int evtIndex;
        CProgressBarMask food;

        /// <summary>
        /// Hero figure built in ShowDialog; it is null until the first showing, hence the null
        /// checks in OnUpdate and OnDraw.
        /// </summary>
        FSprite sprite;
        public FrmPromptPreFight(Game game) : base(game)
        {
            // InitFrom must run first: the handlers and the centering below use the buttons,
            // background and labels it creates.
            InitFrom();
            this.btnLeave.Click += (s, e) => this.Close();
            btnDone.Click += (s, e) =>
            {
                // Cost stays 0 for any type other than Adv or Rift, so the strength check passes
                // but neither trigger branch runs and the form just closes.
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
                // This is the same comparison as the cost label's red coloring in ShowDialog: e.g.
                // strength 5 against cost 5 passes, strength 4 does not.
                if (GameCenter.Controller.Model.Res.Strength >= costFood)
                {
                    Game.EnableCheckUserGuid = false;
                    switch (curAdvType)
                    {
                        case AdvType.Adv:
                            GameCenter.Controller.Adventure.AdventureEvent(evtIndex);
                            break;

                        case AdvType.Rift:
                            // The rift request also needs the current rift level id, read from the
                            // model at click time rather than stored with the event.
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
                // Runs on both branches, so the prompt closes whether the request was sent or the
                // strength tip was shown.
                this.Close();
            };

            // Centers the form on the logical screen; e.g. a logical width of 1280 and an 800-wide
            // background give X = 240.
            this.X = (Game.LOGIC_WIDTH - m_background.Image.Width) / 2f;
            this.Y = (Game.LOGIC_HEIGHT - m_background.Image.Height) / 2f;

            // Subscribed once per form instance. The handler toggles the cooling widgets as a
            // group, with the alert background following the countdown's visibility.
            GameCenter.Controller.Adventure.GetFightCoolingTimeEvent +=
                (s, e) =>
                {
                    // A positive remaining time starts the countdown and locks the confirm button;
                    // zero or less restores the fight state.
                    if (e.LeftTime > 0)
                    {
                        coolingText.SetLessTimeSec(e.LeftTime);
                        coolingText.IsVisval = true;
                        labCooling.IsVisval = true;
                        m_alertBackground.IsVisval = coolingText.IsVisval;
                        btnDone.IsEnable = false;
                    }
                    else
                    {
                        SetStateToCanFight();
                    }
                };
        }

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.AdventureEventForFight; }
        }

        /// <summary>
        /// Hides the cooling label, countdown and alert background and enables the confirm button.
        /// The last two lines read coolingText.IsVisval after it has been set false, so they always
        /// end hidden and enabled.
        /// </summary>
        void SetStateToCanFight()
        {
            coolingText.IsVisval = false;
            labCooling.IsVisval = false;
            m_alertBackground.IsVisval = coolingText.IsVisval;
            btnDone.IsEnable = !coolingText.IsVisval;
        }

        AdvType curAdvType;
        /// <summary>
        /// The cooling request goes out first; SetStateToCanFight then clears any lock left from an
        /// earlier showing, and the cooling handler disables the button again when a reply reports
        /// time left.
        /// </summary>
        public void ShowDialog(GameLevelEvent @event, int eventIndex, AdvType curAdvType)
        {
            evt = @event;
            this.curAdvType = curAdvType;
            GameCenter.Controller.Adventure.GetFightCoolingTime(evt.Num);
            labContent.Text = @event.Context;
            evtIndex = eventIndex;
            // A new sprite replaces the previous one on each showing; the offsets place it 60 and
            // 92 units from the hero frame's corner.
            sprite = FSprite.CreateSpriteByID(evt.HeroTemplateId, this);
            sprite.X = herobackground.X + 22 + 32 + 6;
            sprite.Y = herobackground.Y + 24 + 64 + 4;
            labHP.Text = Lang.TransFormat("战力 {0}", evt.HP.ToString());
            labRisk.Text = GetRiskString(evt.HP);
            labRisk.FontColor = GetRiskColor(evt.HP);


            this.labTitle.Text = evt.Title;
            this.labCostFood.Text = evt.CostFood.ToString();
            // Red when current strength is below the cost, matching the check made on confirm.
            labCostFood.FontColor = GameCenter.Controller.Model.Res.Strength < evt.CostFood ?
               ProgressBarExtend.GetColor(DefaultColor.资源不足红色) :
               titleColor;
            // The float cast avoids integer division; e.g. strength 30 of a maximum 120 gives 0.25
            // rather than 0.
            this.food.Value = GameCenter.Controller.Model.Res.Strength / (float)GlobalTemplate.Player.MaxStrength;
            SetStateToCanFight();
            this.ShowDialog();
        }

        public void ShowDialog(RiftEvent @event, int eventIndex, AdvType curAdvType)
        {
            riftEvt = @event;
            this.curAdvType = curAdvType;
            // The rift event supplies only its id and Hp here. Text, title, cost, hero and cooling
            // number all come from the rift event template.
            RiftEventTemplate template = Templates.GetGameRiftEventTemplate(riftEvt.EventId);
            GameCenter.Controller.Adventure.GetFightCoolingTime(template.Num);
            labContent.Text = template.Context;
            evtIndex = eventIndex;
            sprite = FSprite.CreateSpriteByID(template.HeroTemplateId, this);
            sprite.X = herobackground.X + 22 + 32 + 6;
            sprite.Y = herobackground.Y + 24 + 64 + 4;
            labHP.Text = Lang.TransFormat("战力 {0}", riftEvt.Hp.ToString());
            labRisk.Text = GetRiskString(riftEvt.Hp);
            labRisk.FontColor = GetRiskColor(riftEvt.Hp);


            this.labTitle.Text = template.Title;
            this.labCostFood.Text = template.CostFood.ToString();
            labCostFood.FontColor = GameCenter.Controller.Model.Res.Strength < template.CostFood ?
               ProgressBarExtend.GetColor(DefaultColor.资源不足红色) :
               titleColor;
            this.food.Value = GameCenter.Controller.Model.Res.Strength / (float)GlobalTemplate.Player.MaxStrength;

            SetStateToCanFight();
            this.ShowDialog();
        }

        #region 初始化界面

        CImage m_background;
        CImage m_foodBackground;
        CImage m_alertBackground;
        CCenterTextArea labTitle;
        CImage riskbackground;
        CImage herobackground;

        CTextArea labCostFood;
        CTextArea labHP;
        CTextArea labRiskTitle;
        CTextArea labRisk;
        CTextArea labCooling;
        CTextCountdown coolingText;

        void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }

        /// <summary>
        /// Returns a new array on each call, holding the UI folder and the icon folder.
        /// </summary>
        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { baseFolder, AdvGame.FScene.Content.FContent.PATH_ICON };
            }
        }

        void InitFrom()
        {
            // The form's Width and Height come from this image, and the constructor also centers
            // the form from its size.
            var image = FContent.LoadImage(baseFolder + "触发事件-战斗及npc提示框2-1280.png");
            m_background = ProgressBarExtend.CreateImage(this, image, 0, 0);
            AddChild(m_background);

            this.Width = m_background.Image.Width;
            this.Height = m_background.Image.Height;
           
            image = FContent.LoadImage(baseFolder + "物品使用不足.png");
            m_foodBackground = ProgressBarExtend.CreateImage(this, image, 234, 237);
            // Shrinks the bar frame to 70% width and 55% height; the strength bar and both
            // strength labels are positioned from its X and Y.
            m_foodBackground.Scale = new Vector2(0.7f, 0.55f);
            AddChild(m_foodBackground);
            //文字
            //饱足度
            var text = new CTextArea(this, 110) { Text = Lang.Trans("饱足度") };
            text.FontColor = GloFunc.Ins.BrownColor;
            // Right-aligns the label 25 units left of the bar frame using its measured text width,
            // and lifts it 3 units to line up with the bar.
            ProgressBarExtend.SetXY(text,
                m_foodBackground.X - text.GetTextSize().x - 25,
                m_foodBackground.Y - 3);
            AddChild(text);
            var text1 = new CTextArea(this, 110) { Text = Lang.Trans("消耗饱足度") };
            text1.FontColor = GloFunc.Ins.BrownColor;
            // The cost caption sits under the first label at the same X, one text height plus 18
            // units lower.
            ProgressBarExtend.SetXY(text1,
                text.X,
                text.Y + text.GetTextHeight() + 18);
            AddChild(text1);

            image = FContent.LoadImage(baseFolder + "人物物品底框-1280.png");
            herobackground = ProgressBarExtend.CreateImage(this, image, 124, 100);
            AddChild(herobackground);
          

            //取消
            image = FContent.LoadImage(baseFolder + "取消.png");
            btnLeave = new CButtonZoom(this, image, null);
            ProgressBarExtend.SetXY(btnLeave, 130, 466);
            AddChild(btnLeave);
            //战斗-灰色
            image = FContent.LoadImage(baseFolder + "战斗.png");
            btnDone = new CButtonZoom(this, image, FContent.LoadImage(baseFolder + "战斗-灰色.png"))
            {
                GuidName = "给予"
            };
            ProgressBarExtend.SetXY(btnDone, 430, 466);
            AddChild(btnDone);


            image = FContent.LoadImage(baseFolder + "文字底框-1280.png");
            // Backdrop for the cooling label and countdown; its visibility is tied to the
            // countdown in SetStateToCanFight and the cooling handler.
            this.m_alertBackground = new CImage(this);
            this.m_alertBackground.Image = image;
            ProgressBarExtend.SetXY(m_alertBackground, 360, 410);
            AddChild(m_alertBackground);

            // Strength bar inset 5 and 4 units from the scaled frame's corner; ShowDialog sets its
            // Value as a 0–1 fraction.
            food = ProgressBarExtend.CreateProcessBarMask(this, this.baseFolder + "Progress.png", (int)m_foodBackground.X + 5, (int)m_foodBackground.Y + 4);

            AddChild(food);

            // Cost value placed 10 units right of the measured cost caption, on the same line.
            this.labCostFood = ProgressBarExtend.CreateTextArea(this, text1.X + text1.GetTextSize().x + 10, text1.Y, 110);

            this.labCostFood.FontColor = titleColor;
            AddChild(labCostFood);

            labContent = ProgressBarExtend.CreateMultiLineTextArea(this, 140, 334, 460);
            labContent.FontColor = fontColor;
            AddChild(labContent);

            labHP = ProgressBarExtend.CreateTextArea(this, 266, 120, 110);
            labHP.FontColor = titleColor;
            AddChild(labHP);

            // Risk caption sits 44 units below the power label; the risk background and risk text
            // are lined up on this row.
            labRiskTitle = ProgressBarExtend.CreateTextArea(this, 266, (int)labHP.Y + 44, 110);
            labRiskTitle.Text = Lang.Trans("风险评估");
            labRiskTitle.FontColor = titleColor;
            AddChild(labRiskTitle);

            image = FContent.LoadImage(baseFolder + "文字底框-1280.png");
            riskbackground = ProgressBarExtend.CreateImage(this, image, 370, (int)labHP.Y + 41);
            AddChild(riskbackground);

            // Risk text starts 18 units inside its background; its color is set on each showing by
            // GetRiskColor.
            labRisk = ProgressBarExtend.CreateTextArea(this, (int)riskbackground.X + 18, (int)labRiskTitle.Y, 110);
            
            AddChild(labRisk);

            labTitle = ProgressBarExtend.CreateCenterTextArea(this, 300, 34, 110);
            labTitle.FontColor = titleColor;
            AddChild(labTitle);

            // Cooling widgets start hidden; the countdown is placed 5 units to the right of the
            // cooling label's width.
            this.labCooling = ProgressBarExtend.CreateTextArea(this, (int)m_alertBackground.X + 30, (int)m_alertBackground.Y + 2, 110);
            labCooling.Text = Lang.Trans("冷却中");
            labCooling.IsVisval = false;
            AddChild(labCooling);
            coolingText = new CTextCountdown(this);
            coolingText.AutoWidth = true;
            coolingText.IsVisval = false;
            ProgressBarExtend.SetXY(coolingText, (int)(labCooling.X + labCooling.Width + 5), (int)labCooling.Y);
            AddChild(coolingText);

        }
       
        #endregion

        /// <summary>
        /// Components update first, then the sprite if one exists. A visible countdown that reports
        /// time over unlocks the confirm button, which covers expiry while the form stays open.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
            if (sprite != null)
            {
                sprite.Update(milliseconds);
            }

            if (coolingText.IsVisval)
            {
                if (coolingText.IsTimeOver())
                {
                    SetStateToCanFight();
                } 
            }
        }

        /// <summary>
        /// The sprite is drawn after the components, so it appears over the hero frame.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
            if (sprite != null)
            {
                sprite.Draw(g);
            }
        }

        /// <summary>
        /// Ratio of the target's power to the team's MaxHP, in three bands. E.g. MaxHP 1000: 650
        /// gives 0.65 (first band), 1000 gives 1.0 (second), and 1300 gives exactly 1.3 (third). A
        /// MaxHP of 0 gives Infinity or NaN, both of which fail the comparisons and land in the
        /// third band.
        /// </summary>
        string GetRiskString(int targetHp)

        {
            float p = targetHp/(float)GameCenter.Controller.Model.HeroTeam.MaxHP;
            if (p < 0.7)
            {
                return Lang.Trans("他看起来弱不禁风");
            }
            else if (p < 1.3)
            {
                return Lang.Trans("他和你实力相当");
            }
            else
            {
                return Lang.Trans("他看起来非常危险");
            }

        }
        /// <summary>
        /// Uses the same bands as GetRiskString, so text and color agree: green, yellow, red.
        /// </summary>
        Color GetRiskColor(int targetHP)
        {
            float p = targetHP / (float)GameCenter.Controller.Model.HeroTeam.MaxHP;
            if (p < 0.7)
            {
                return ProgressBarExtend.GetColor(DefaultColor.战斗力绿色);
            }
            else if (p < 1.3)
            {
                return ProgressBarExtend.GetColor(DefaultColor.战斗力黄色);
            }
            else
            {
                return ProgressBarExtend.GetColor(DefaultColor.战斗力红色);
            }
        }
    }
}

/*
 * Builds a centered top-level dialog that shows a hero template's details: portrait, name, power,
 * awakening bar, weapon level, spell, description and any combination spell. InitForm creates the
 * fixed layout once, and every element goes into one FormComponentManager. Show(Hero) fills those
 * elements from the template. It counts matching heroes among the current team members flagged
 * IsOutFight and adds one colored label per required hero. It then opens the dialog. OnUpdate and
 * OnDraw pass the frame to the component manager first and then to the portrait sprite, which Show
 * creates each time.
 */
using System;
using System.Linq;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client;
using Adventure.Client.Controller.Hero;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Entity.Template.Fight;
using DogSE.Library.Util;
using UnityEngine;
using Hero = Adventure.Client.Logic.Entity.Template.Fight.Hero;

namespace AdvGame.View.Forms.HeroView
{
    internal class FrmRechargeHeroView : FrmRecordClient
    {
        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.RechargeHeroView; }
        }
        readonly Color cSpellCanColor = new Color(0x01 / 255f, 124 / 255f, 0x0a / 255f);
        readonly Color cSpellNoCanColor = new Color(107 / 255f, 48 / 255F, 154 / 255F);
        private CImage m_background;
        private CTextArea m_labName;
        private CImage imgPlayerBG;
        private CImage imgColor;
        private CCenterTextArea m_labLevel;
        private CTextArea m_labHP;
        private CTextArea m_labEthnicityAndProfession;
        private CTextArea m_labSpellName;
        private CTextArea m_labSpellDescription;
        private CStartProgressBar m_startProgressBar;
        private CCenterTextArea m_labWeapon;
        private CButtonZoom m_btnClose;
        private CTextArea m_labHeroDescription;

        private CTextArea m_labCombinationSpellName;
        private CTextArea m_labCombinationSpellDescription;
        /// <summary>
        /// Holds the per-hero requirement labels that Show creates, so that the next Show can take
        /// them back out of the component manager before it adds new ones.
        /// </summary>
        private readonly System.Collections.Generic.List<ComponentBase> combinationSpellComponent = new System.Collections.Generic.List<ComponentBase>();
        private CTextArea labCombinationNotifySpell;

        /// <summary>
        /// Stays null until the first Show, so OnUpdate and OnDraw check it before use.
        /// </summary>
        private FSprite m_sprite;

        FormComponentManager components = new FormComponentManager();
        /// <summary>
        /// Every image path in this form is built from this root, and UsingImageRoot reports it as
        /// well.
        /// </summary>
        private string baseFolder = FContent.PATH_UI + "成员详细/";

        public FrmRechargeHeroView(Game game)
            : base(game)
        {
            // InitForm must run before the Click subscription because it is what creates
            // m_btnClose.
            InitForm();

            this.m_btnClose.Click += new EventHandler(this.OnbtnCloseClick);
        }

        private void OnbtnCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        public void Show(Hero template)
        {
            // The sprite is centered in a 64x128 area inset 18 px inside the quality frame. With
            // imgColor at (74, 150), it lands at (124, 232).
            m_sprite = FSprite.CreateSpriteByID(template.IconId, this);
            m_sprite.X = imgColor.X + 18 + 64 / 2;
            m_sprite.Y = imgColor.Y + 18 + 128 / 2;
            m_sprite.IsSplashGold = (template.QualityType == QualityType.SplashGold);
            m_labName.Text = template.Name;

            // The frame image depends on the quality type.
            var imgCorner = FContent.LoadImage(this.baseFolder + HeroViewExtend.GetQualityTypePng(template.QualityType));
            this.imgColor.Image = imgCorner;
            // Level 1, weapon level 0 and one awakening step show the template's starting values,
            // not those of an owned hero.
            this.m_labLevel.Text = Lang.TransFormat("LV {0}", 1);
            // Power is BaseHP plus Coefficient, cut to an int. For example, 1200 + 35.6 shows as
            // 1235.
            this.m_labHP.Text = Lang.TransFormat("战力 {0}", (int)(template.BaseHP + template.Coefficient));
            this.m_labEthnicityAndProfession.Text = string.Format("{0}/{1}", template.Ethnicity, template.Profession);
            this.m_labHeroDescription.Text = template.Description;

            m_startProgressBar.MaxValue = template.AwakeCount;
            m_startProgressBar.CurrentValue = 1;

            // The upper bound is the number of WeaponCost entries.
            this.m_labWeapon.Text = Lang.TransFormat("武器等级 {0} / {1}", 0, Templates.WeaponCost.Count);


            // If no spell template is found, fallback text is shown instead of a name and
            // description.
            Spell skill = Templates.GetSpellTemplate(template.SpellId);
            if (null == skill)
            {
                m_labSpellName.Text = Lang.Trans("技能");
                m_labSpellDescription.Text = Lang.Trans("该英雄未曾学得一技之长");
            }
            else
            {
                m_labSpellName.Text = Lang.TransFormat("技能.{0}", skill.Name);
                m_labSpellDescription.Text = skill.Description;
            }

            // Drops the requirement labels that earlier calls added, so repeated Show calls do not
            // stack labels.
            combinationSpellComponent.ForEach(o => this.components.Remove(o));
            var team = HeroExtend.GetCombinationSpellTemplate(template);
            // A null result means the hero has no combination spell. The combination labels are
            // blanked and the trigger caption is hidden.
            if (team == null)
            {
                m_labCombinationSpellName.Text = "";
                m_labCombinationSpellDescription.Text = "";
                labCombinationNotifySpell.IsVisval = false;
            }
            else
            {
                skill = team.Spell;
                m_labCombinationSpellName.Text = Lang.TransFormat("武将合作技能 - {0}", skill.Name);
                m_labCombinationSpellDescription.Text = skill.Description;
                labCombinationNotifySpell.IsVisval = true;

                //获取阵形所有武将
                var heros = GameCenter.Controller.Model.HeroTeam.Heros.Where(o => o.IsOutFight).ToArray();

                // The requirement labels begin just right of the "trigger condition" caption, on
                // its row.
                float lastX = labCombinationNotifySpell.Width + labCombinationNotifySpell.X;
                float lastY = labCombinationNotifySpell.Y;
                bool canUse = true;
                // HeroList and HeroNumList are read as parallel lists: index i gives a hero id and
                // the number of copies needed.
                for (int i = 0; i < team.HeroList.Count; i++)
                {
                    int heroid = team.HeroList[i];
                    int num = team.HeroNumList[i];
                    var hero = Templates.GetHeroTemplate(heroid);

                    int currentNum = 0;
                    foreach (var o in heros)
                    {
                        if (o.HeroTemplateId == heroid)
                            currentNum++;
                    }

                    // A requirement is met when the team holds at least num copies. Any unmet
                    // entry makes the whole combination unusable.
                    var canBool = currentNum >= num;
                    if (!canBool)
                        canUse = false;

                    var name = hero.Name;
                    // The count suffix appears only when more than one copy is needed, e.g. "( 1 /
                    // 2 )".
                    if (num > 1)
                        name += string.Format("( {0} / {1} )", currentNum, num);
                    var c = ProgressBarExtend.CreateTextArea(this, 0, 0, 110);
                    c.Text = name;
                    // Met requirements use the full quality color and unmet ones use the A50
                    // variant.
                    c.FontColor = canBool ? hero.QualityType.GetColor() : hero.QualityType.GetColorA50();
                    combinationSpellComponent.Add(c);
                    AddChild(c);
                    var textWidth = FGraphics.MeasureString(name).x;
                    // The labels wrap at x 520. With lastX 400 and a width of 150, 550 is over
                    // 520, so the label moves down 30 and back to the caption's X, not past it.
                    if (lastX + textWidth > 520)
                    {
                        lastY += 30;
                        lastX = labCombinationNotifySpell.X;
                    }
                    c.X = lastX;
                    c.Y = lastY;
                    // Leaves a 15 px gap before the next label.
                    lastX += textWidth + 15;
                }
                // The combination name is colored like a normal spell name only when every
                // requirement is met; otherwise it is grey.
                if (canUse)
                {
                    m_labCombinationSpellName.FontColor = spellNameColor;
                }
                else
                {
                    m_labCombinationSpellName.FontColor = new Color((byte)0x76 / 255f, (byte)0x76 / 255f, (byte)0x76 / 255f);
                }
            }

            // The dialog opens only after every label has been filled.
            ShowDialog();
        }

        Color levelColor = new Color(0xFF / 255f, 0xe6 / 255f, 0x88 / 255f);
        Color weaponLevelColor = new Color(0xba / 255f, 0x42 / 255F, 0x03 / 255f);
        private Color spellNameColor = new Color(0x1e / 255f, 0x77 / 255f, 0x7b / 255f);
        private Color spellDescriptionColor = new Color(0x69 / 255f, 0x60 / 255f, 0x37 / 255f);

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
            if (m_sprite != null)
                m_sprite.Update(milliseconds);
        }

        /// <summary>
        /// The sprite is drawn after the components, so the portrait appears on top of the frame
        /// image.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
            if (m_sprite != null)
                m_sprite.Draw(g);
        }

        private void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] {
                    this.baseFolder
                };
            }
        }

        void InitForm()
        {
            // Every element below is shifted down by this same 107 px offset.
            int yDistance = 107;
            // The form takes the size of the background image and is centered in the logical
            // screen.
            var img = FContent.LoadImage(this.baseFolder + "Panel_BG.png");
            this.Width = img.Width;
            this.Height = img.Height;
            this.X = (Game.LOGIC_WIDTH - Width) / 2;
            this.Y = (Game.LOGIC_HEIGHT - Height) / 2;
            this.m_background = ProgressBarExtend.CreateImage(this, img, 0, 0);
            this.AddChild(this.m_background);

            //名字
            AddChild(ProgressBarExtend.CreateImage2(this, this.baseFolder + "title.png", 436, 34 + yDistance));

            this.m_labName = ProgressBarExtend.CreateTextArea(this, 190, 94 + yDistance);
            this.AddChild(this.m_labName);


            //头像背景
            this.imgPlayerBG = ProgressBarExtend.CreateImage(this, null, 58, 44 + yDistance + 2 - 18 - 6);
            this.AddChild(this.imgPlayerBG);
            this.imgColor = ProgressBarExtend.CreateImage(this, null, 74, 44 + yDistance - 1);
            this.AddChild(this.imgColor);

            //等级
            this.m_labLevel = ProgressBarExtend.CreateCenterTextArea(this, 120, 150 + yDistance);
            this.m_labLevel.FontColor = this.levelColor;
            this.AddChild(this.m_labLevel);

            //战力
            var hpImg = ProgressBarExtend.CreateImage2(this, this.baseFolder + "战力.png", 186, 126 + yDistance);
            hpImg.Scale = new Vector2(0.8f, 0.8f);
            this.AddChild(hpImg);
            this.m_labHP = ProgressBarExtend.CreateTextArea(this, 230, 138 + yDistance);
            this.AddChild(this.m_labHP);

            this.m_labEthnicityAndProfession = ProgressBarExtend.CreateTextArea(this, 425, 94 + yDistance);
            this.AddChild(this.m_labEthnicityAndProfession);


            //觉醒
            this.m_startProgressBar = ProgressBarExtend.CreateAwakeProcess(this, "成员详细/" + "Ruby.png", "成员详细/" + "Ruby_panel.png", 128, 282 + yDistance + 6 + 38);
            this.AddChild(this.m_startProgressBar);


            //武器cost
            this.m_labWeapon = ProgressBarExtend.CreateCenterTextArea(this, 508, 290 + yDistance + 6 + 38);
            this.m_labWeapon.FontColor = weaponLevelColor;
            this.AddChild(this.m_labWeapon);

            //技能 
            this.m_labSpellName = ProgressBarExtend.CreateTextArea(this, 98, 460 + yDistance + 10);
            this.m_labSpellName.FontColor = spellNameColor;
            this.AddChild(this.m_labSpellName);

            // The description is placed 30 px below the spell name and wraps within 530 px.
            this.m_labSpellDescription = ProgressBarExtend.CreateMultiLineTextArea(this, 98, (int)m_labSpellName.Y + 30, 530);
            this.m_labSpellDescription.FontColor = spellDescriptionColor;
            this.AddChild(this.m_labSpellDescription);

            // The hero description header sits at y 660 + 107 - 50 - 30 = 687. The combination
            // section below it is positioned relative to this label.
            var s = ProgressBarExtend.CreateTextArea(this, 98, 660 + yDistance - 50 - 30);
            s.FontColor = spellNameColor;
            s.Text = Lang.Trans("武将描述");
            this.AddChild(s);

            this.m_labHeroDescription = ProgressBarExtend.CreateMultiLineTextArea(this, 98, (int)s.Y + 30, 530);
            this.m_labHeroDescription.FontColor = spellDescriptionColor;
            this.AddChild(this.m_labHeroDescription);

            // This label is at 687 + 120 = 807, so the trigger caption added later lands at 807 +
            // 90 = 897.
            this.m_labCombinationSpellName = ProgressBarExtend.CreateTextArea(this, 98, (int)s.Y + 120);
            this.m_labCombinationSpellName.FontColor = spellNameColor;
            this.AddChild(this.m_labCombinationSpellName);

            this.m_labCombinationSpellDescription = ProgressBarExtend.CreateMultiLineTextArea(this, 98, (int)m_labCombinationSpellName.Y + 30, 530);
            this.m_labCombinationSpellDescription.FontColor = spellDescriptionColor;
            this.AddChild(this.m_labCombinationSpellDescription);

            int startX = 97;
            this.labCombinationNotifySpell = ProgressBarExtend.CreateTextArea(this, startX, (int)m_labCombinationSpellName.Y + 90);
            this.labCombinationNotifySpell.Text = Lang.Trans("触发条件：");
            this.labCombinationNotifySpell.FontColor = spellDescriptionColor;
            this.AddChild(this.labCombinationNotifySpell);

            //关闭
            int yBottom = 708 + 318 + yDistance - 50;
            var closeImg = FContent.LoadImage(this.baseFolder + "BackButton.png");
            this.m_btnClose = new CButtonZoom(this, closeImg, null);
            m_btnClose.SetXY(80, yBottom - 14 - 10);
            this.AddChild(this.m_btnClose);

        }
    }
}

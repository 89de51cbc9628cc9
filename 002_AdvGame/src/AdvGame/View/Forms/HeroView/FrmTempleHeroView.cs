/*
 * Shows one temple hero's detail panel: stats, own skill, the requirements for its cooperation
 * skill, its price, the player's fragments, and a buy button. The constructor builds the fixed
 * layout through InitFrom, wires both buttons and subscribes to the temple trade result.
 * Show(viewHero) must be called to fill the data; it rebuilds the per-hero requirement labels and
 * only then opens the dialog. Buying records the hero on FrmTemple and sends the trade request;
 * the result either floats an error or returns to FrmTemple. Update and Draw go through the
 * component manager first and then the hero sprite, which is kept outside the manager.
 */
using DogSE.Library.Util;
using DogSE.Library.Log;
using System;
using Adventure.Client.Entity.Template;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using UnityEngine;
using Adventure.Client.Entity.Temples;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Logic.Entity.Template.Fight;
using Adventure.Client.Controller.Hero;
using Adventure.Client.Entity.Common;
using Adventure.Client.Utils;
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using AdvGame.View.Forms.Prompt;

namespace AdvGame.View.Forms.HeroView
{
    /// <summary>
    /// 神殿英雄界面
    /// </summary>
    class FrmTempleHeroView : FrmRecordClient
    {
        /// <summary>
        /// Channels are written as 0–255 values scaled by 1/255, so 124 becomes about 0.486.
        /// </summary>
        readonly Color cSpellCanColor = new Color(1f / 255f * 1, 1f / 255f * 124, 1f / 255 * 10);
        readonly Color cSpellNoCanColor = new Color(1f / 255f * 107, 1f / 255f * 48, 1f / 255 * 154);

        /// <summary>
        /// Hero icon sprite. A new one is created on each Show, and it is updated and drawn
        /// separately from the component manager.
        /// </summary>
        FSprite m_sprite;
        CImage m_background;
        CImage imgHeroColor;
        FImage m_span;
        CTextArea labCurrentFragments; //当前拥有的碎片
        CTextArea labPrice; //英雄的价格
        CTextArea m_labName;
        CTextArea m_labCombinationSpellName;
        CTextArea m_labCombinationSpellDescription;
        CTextArea labCombinationNotifySpell;
        CTextArea m_labHP;
        CTextArea m_labEthnicityAndProfession;
        CTextArea m_labHeroDescription;
        CButtonZoom btnTrade;
        CButtonZoom btnClose;
        /// <summary>
        /// Requirement labels created by the last Show, kept so the next Show can take them out of
        /// the component manager before it adds fresh ones.
        /// </summary>
        readonly List<ComponentBase> combinationSpellComponent = new List<ComponentBase>();
        CStartProgressBar m_startProgressBar;
        CTextArea m_labSpellName;
        CTextArea m_labSpellDescription;

        /// <summary>
        /// Every child passed to AddChild lands here, and OnUpdate and OnDraw drive them through
        /// this manager.
        /// </summary>
        FormComponentManager components = new FormComponentManager();
        TempleViewHero hero;

        /// <summary>
        /// Used both to load this form's images and to report its image root through
        /// UsingImageRoot.
        /// </summary>
        string baseFolder = FScene.Content.FContent.PATH_UI + "神殿/";
        Color levelColor = new Color(1f, 0.90196078f, 0.53333336f);
        Color weaponLevelColor = new Color(0.72941179f, 0.25882354f, 0.01176471f);
        Color spellNameColor = new Color(30f / 255f, 119f / 255f, 123f / 255f);
        Color spellDescriptionColor = new Color(0.4117647f, 0.3764706f, 0.21568628f);

        /// <summary>
        /// 神殿英雄构造函数
        /// </summary>
        /// <param name="game"></param>
        public FrmTempleHeroView(Game game)
            : base(game)
        {
            // Must run first, because btnTrade, btnClose and m_background are only created inside
            // InitFrom and are used on the next lines.
            InitFrom();

            this.btnTrade.Click += new EventHandler(btnTrade_Click);
            this.btnClose.Click += new EventHandler(btnClose_Click);

            // Centres the form on the logical screen by the background size; for example, a
            // 600-wide background on a 640-wide screen gives X = 20.
            X = (Game.LOGIC_WIDTH - m_background.Image.Width) / 2f;
            Y = (Game.LOGIC_HEIGHT - m_background.Image.Height) / 2f;            

            // Subscribed once, in the constructor, so the handler covers every trade request sent
            // while this form exists.
            GameCenter.Controller.Temple.TradeTempleHeroResul += OnTradeTempleHeroResult;
        }

        /// <summary>
        /// 购买英雄成功或者失败的回调
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">参数</param>
        void OnTradeTempleHeroResult(object sender, Adventure.Client.Logic.Controller.Temple.TradeTempleHeroResulArgs e)
        {
            // A failed result floats its enum description and leaves this view open. Success
            // switches back to the temple list.
            if (e.Result != TradeTempleHeroResult.Success)
            {
                FrmMessage.Float(e.Result.GetEnumDescription());
            }
            else
                Game.FrmTemple.Show();
        }

        //点击关闭按钮
        void btnClose_Click(object sender, EventArgs e)
        {
            Game.FrmTemple.Show();
        }

        //购买英雄
        void btnTrade_Click(object sender, EventArgs e)
        {
            // hero stays null until Show has accepted a non-null viewHero, so a click before that
            // does nothing.
            if (hero != null)
            {
                // The hero is recorded and the stamp animation flag cleared on the temple form
                // before the request goes out, so both are set by the time the result arrives.
                this.Game.FrmTemple.SetLastTradeHero(hero);

                Game.FrmTemple.IsPlayedStampAnim = false;
                GameCenter.Controller.Temple.TradeTempleHero(hero.Hero.HeroTemplateId);
            }
        }

        public override FrmType Type
        {
            get { return FrmType.FillScreen; }
        }

        /// <summary>
        /// 窗口类型
        /// </summary>
        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get { return WimdowsType.TempleHeroView; }
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        /// <param name="viewHero">要显示的英雄</param>
        public void Show(TempleViewHero viewHero)
        {
            // Each failed check below logs and returns before ShowDialog, so the form is not
            // opened with partial data.
            if (viewHero == null)
            {
                Logs.Error("神殿查看传入的英雄数据为空");
                return;
            }

            hero = viewHero;
            if (hero.Hero == null)
            {
                Logs.Error("神殿英雄参看的英雄对象为空");
                return;
            }
            // A hero that has already been traded gets no buy button: it is both disabled and
            // hidden.
            btnTrade.IsEnable = !hero.Hero.IsTrade;  //是否已经交易了
            btnTrade.IsVisval = !hero.Hero.IsTrade;

            Hero heroTemplate = Templates.GetHeroTemplate(hero.Hero.HeroTemplateId);
            if (heroTemplate == null)
            {
                Logs.Error("神殿英雄.英雄模板为空 英雄模板id {0}", hero.Hero.HeroTemplateId.ToString());
                return;
            }

            // The sprite is offset from the quality frame by 18+32 and 18+64. With imgHeroColor at
            // (73, 41), it lands at (123, 123).
            m_sprite = FSprite.CreateSpriteByID(heroTemplate.IconId, this);
            m_sprite.X = imgHeroColor.X + 18 + 32;
            m_sprite.Y = imgHeroColor.Y + 18 + 64;
            // Only SplashGold quality heroes get the gold splash effect.
            m_sprite.IsSplashGold = heroTemplate.QualityType == QualityType.SplashGold;

            m_labName.Text = heroTemplate.Name;

            // The frame image is chosen by the quality type's image name inside the temple folder.
            var img = FScene.Content.FContent.LoadImage(baseFolder + heroTemplate.QualityType.GetQualityTypePng());
            imgHeroColor.Image = img;

            // Power is BaseHP plus Coefficient, truncated to an int. A sum of 123.7 shows as 123.
            m_labHP.Text = Lang.TransFormat("战力 {0}", (int)(heroTemplate.BaseHP + heroTemplate.Coefficient));
            m_labEthnicityAndProfession.Text = string.Format("{0}/{1}", heroTemplate.Ethnicity, heroTemplate.Profession);
            m_labHeroDescription.Text = heroTemplate.Description;

            //武将技能
            Spell skillTempalte = Templates.GetSpellTemplate(heroTemplate.SpellId);
            // With no spell template, the labels show a generic title and a "no skill" text
            // instead of being left from the previous hero.
            if (skillTempalte == null)
            {
                m_labSpellName.Text = Lang.Trans("技能");
                m_labSpellDescription.Text = Lang.Trans("该英雄未曾学得一技之长");
            }
            else
            {
                m_labSpellName.Text = Lang.TransFormat("技能.{0}", skillTempalte.Name);
                m_labSpellDescription.Text = skillTempalte.Description;
            }

            labPrice.Text = hero.Hero.Cost.ToString();

            int res_forTmp = GameCenter.Controller.Model.Res.Fragments;
            labCurrentFragments.Text = res_forTmp.ToString();

            // Removes the labels built by an earlier Show from the manager so they are no longer
            // updated or drawn.
            combinationSpellComponent.ForEach(o => components.Remove(o));
            CombinationSpell combinationSkillTemplate = heroTemplate.GetCombinationSpellTemplate();
            if (combinationSkillTemplate == null)
            {
                m_labCombinationSpellName.Text = "";
                m_labCombinationSpellDescription.Text = "";
                labCombinationNotifySpell.IsVisval = false;
            }
            else
            {
                // The skillTempalte variable is reused for the cooperation spell. The own-skill
                // labels were already filled above, so they are unaffected.
                skillTempalte = combinationSkillTemplate.Spell;
                m_labCombinationSpellName.Text = Lang.TransFormat("武将合作技能 - {0}", skillTempalte.Name);
                m_labCombinationSpellDescription.Text = skillTempalte.Description;
                labCombinationNotifySpell.IsVisval = true;

                // Only team heroes marked IsOutFight count toward the cooperation requirements.
                var outHeros = GameCenter.Controller.Model.HeroTeam.Heros.Where(o => o.IsOutFight).ToArray();
                // Requirement labels start right after the condition label and flow left to right
                // on its row.
                float startX = labCombinationNotifySpell.Width + labCombinationNotifySpell.X;
                float startY = labCombinationNotifySpell.Y;
                bool allFlg = true;
                // HeroList and HeroNumList are read in parallel: index i gives a hero template id
                // and how many of that hero are needed.
                for (int i = 0; i < combinationSkillTemplate.HeroList.Count; i++)
                {
                    int heroID = combinationSkillTemplate.HeroList[i];
                    int num = combinationSkillTemplate.HeroNumList[i];
                    Hero template = Templates.GetHeroTemplate(heroID);
                    int existNum = 0;
                    foreach (Adventure.Client.Entity.Hero.Hero h in outHeros)
                    {
                        if (h.HeroTemplateId == heroID)
                        {
                            existNum++;
                        }
                    }

                    // A requirement is met when the fielded count reaches num. Any unmet entry
                    // makes allFlg false.
                    bool flg = existNum >= num;

                    if (!flg)
                        allFlg = false;

                    string text = template.Name;
                    // The count is only appended when more than one is needed. With 1 of 2
                    // fielded, the text becomes "Name( 1 / 2 )".
                    if (num > 1)
                    {
                        text += string.Format("( {0} / {1} )", existNum, num);
                    }
                    CTextArea area = ProgressBarExtend.CreateTextArea(this, 0, 0, 110);
                    area.Text = text;
                    // Met requirements use the full quality colour, unmet ones the GetColorA50
                    // variant of it.
                    area.FontColor = flg ? ProgressBarExtend.GetColor(template.QualityType) : ProgressBarExtend.GetColorA50(template.QualityType);
                    combinationSpellComponent.Add(area);
                    AddChild(area);
                    float width = FGraphics.MeasureString(text).x;
                    // Wraps when a label would pass x = 520: startY drops by 30 and startX returns
                    // to the condition label's X. For example, startX 480 plus width 60 gives 540,
                    // so the label wraps. Each placed label then advances startX by its width plus
                    // a 15 gap.
                    if (startX + width > 520)
                    {
                        startY += 30;
                        startX = labCombinationNotifySpell.X;
                    }
                    area.X = startX;
                    area.Y = startY;
                    startX += width + 15;

                }

                // The cooperation title keeps the normal spell colour only when every requirement
                // is met; otherwise it turns grey.
                m_labCombinationSpellName.FontColor = allFlg ? spellNameColor : new Color(0.4627451f, 0.4627451f, 0.4627451f);
            }

            // Opened only after every label has been filled for this hero.
            ShowDialog();           
        }

        #region Update & Draw & AddChild

        /// <summary>
        /// The sprite is handled after the components, so in OnDraw it is drawn over the background
        /// and the quality frame.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
            if (m_sprite != null)
                m_sprite.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
            if (m_sprite != null)
                m_sprite.Draw(g);
        }

        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        #endregion

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { baseFolder };
            }
        }

        #region Init From By Script

        /// <summary>
        /// Builds the fixed layout once, at absolute positions relative to the form. The labels
        /// filled by Show are kept as fields; decorative images are only added to the manager.
        /// </summary>
        void InitFrom()
        {
            FImage image = FScene.Content.FContent.LoadImage(baseFolder + "详情底板_02.png");
            m_background = ProgressBarExtend.CreateImage(this, image, 0, 0);
            AddChild(m_background);

            //标题 ：武将详情
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "武将详情文字_01.png", 460, 30));

            //战力
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "战力.png", 190, 126));

            //图标：货币
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "货币文字_01.png", 70, 222));

            //图标：荣誉碎片
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "荣誉碎片_01.png", 190, 208));

            //图标：荣誉碎片2
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "荣誉碎片_01.png", 498, 208));

            //底板：武将
            imgHeroColor = new CImage(this);
            ProgressBarExtend.SetXY(imgHeroColor, 73, 41);
            AddChild(imgHeroColor);

            //文字：武将名称
            m_labName = ProgressBarExtend.CreateTextArea(this, 210, 92, 110);
            AddChild(m_labName);

            //文字：战力数值
            m_labHP = ProgressBarExtend.CreateTextArea(this, 240, 140, 110);
            AddChild(m_labHP);

            //文字：种族 职业
            m_labEthnicityAndProfession = ProgressBarExtend.CreateTextArea(this, 420, 92, 110);
            AddChild(m_labEthnicityAndProfession);

            //文字：拥有荣誉碎片数量
            labCurrentFragments = ProgressBarExtend.CreateTextArea(this, 240, 220, 110);
            AddChild(labCurrentFragments);

            //文字：英雄价格
            labPrice = ProgressBarExtend.CreateTextArea(this, 545, 220, 110);
            AddChild(labPrice);

            //文字：武将技能名
            int margin = 97;

            // Base width for the multi-line text areas below, widened by 8 for the skill text and
            // by 10 for the hero text.
            int size = 520;

            m_labSpellName = ProgressBarExtend.CreateTextArea(this, margin, 340);
            m_labSpellName.FontColor = spellNameColor;
            AddChild(m_labSpellName);

            //文字：武将技能描述
            m_labSpellDescription = ProgressBarExtend.CreateMultiLineTextArea(this, margin, (int)m_labSpellName.Y + 42, size + 8);
            m_labSpellDescription.FontColor = spellDescriptionColor;
            AddChild(m_labSpellDescription);

            //武将描述
            CTextArea tempdes = ProgressBarExtend.CreateTextArea(this, margin, 500);
            tempdes.FontColor = spellNameColor;
            tempdes.Text = Lang.Trans("武将描述");
            AddChild(tempdes);

            //文字：武将 - 描述
            m_labHeroDescription = ProgressBarExtend.CreateMultiLineTextArea(this, margin, (int)tempdes.Y + 34, size + 10);
            m_labHeroDescription.FontColor = spellDescriptionColor;
            AddChild(m_labHeroDescription);

            //文字：合作技能标题
            m_labCombinationSpellName = ProgressBarExtend.CreateTextArea(this, margin, (int)tempdes.Y + 120);
            m_labCombinationSpellName.FontColor = spellNameColor;
            AddChild(m_labCombinationSpellName);

            //文字：合作技能内容描述
            m_labCombinationSpellDescription = ProgressBarExtend.CreateMultiLineTextArea(this, margin, (int)m_labCombinationSpellName.Y + 30, size);
            m_labCombinationSpellDescription.FontColor = spellDescriptionColor;
            AddChild(m_labCombinationSpellDescription);

            //文字：触发条件
            labCombinationNotifySpell = ProgressBarExtend.CreateTextArea(this, margin, (int)m_labCombinationSpellName.Y + 90);
            labCombinationNotifySpell.Text = Lang.Trans("触发条件：");
            labCombinationNotifySpell.FontColor = spellDescriptionColor;
            AddChild(labCombinationNotifySpell);

            //关闭按钮
            FImage image2 = FScene.Content.FContent.LoadImage(baseFolder + "BackButton.png");
            // The same image is passed for both button states.
            btnClose = new CButtonZoom(this, image2, image2);
            ProgressBarExtend.SetXY(btnClose, 110, 952);
            AddChild(btnClose);

            //购买按钮
            FImage image3 = FScene.Content.FContent.LoadImage(baseFolder + "购买.png");
            btnTrade = new CButtonZoom(this, image3, image3);
            ProgressBarExtend.SetXY(btnTrade, 450, 966);
            AddChild(btnTrade);
        }

        #endregion
    }
}

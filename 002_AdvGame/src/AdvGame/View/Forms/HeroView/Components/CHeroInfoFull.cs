/*
 * Builds and refreshes a detail panel for a single hero. The constructor runs InitForm once to lay
 * out every image, label, button and animation. Assigning Hero, directly or through Show, calls
 * BindHero to fill those controls from the hero, its template, spell templates, artifact status
 * and the player's menu unlocks. BindHero rebuilds the hero sprite and the combination-spell name
 * labels on each call, so the level-up and awakening animations can rerun it. OnUpdate polls the
 * fight/rest state every frame to swap buttons and animations, and forwards update and draw to a
 * SubComponentManager that holds every child. Button handlers open other forms or send rest, work
 * and dismissal requests through GameCenter.Controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Controller;
using Adventure.Client.Controller.Hero;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Logic.Entity.Template.Fight;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Util;
using Adventure.Client.Entity.Template;
using UnityEngine;
using Hero = Adventure.Client.Entity.Hero.Hero;

namespace AdvGame.View.Forms.HeroView.Components
{
    /// <summary>
    /// Shows one hero's full details. The hero is supplied through Hero or Show, and nothing is
    /// bound until then.
    /// </summary>
    class CHeroInfoFull : ComponentBase
    {
        /// <summary>
        /// Backing field for Hero. While it is null, BindHero returns at once and OnUpdate only
        /// forwards the update to the children.
        /// </summary>
        private Hero m_hero;
        /// <summary>
        /// Holds every child added through AddChild. OnUpdate and OnDraw only delegate to it, so a
        /// control that is never added here is neither updated nor drawn.
        /// </summary>
        private SubComponentManager components;
        /// <summary>
        /// Folder for this panel's images; the two awakening animations are also loaded from it.
        /// </summary>
        private String baseFolder = FContent.PATH_UI + "成员详细/";
        /// <summary>
        /// Folder for the experience, sleep, level-up and earnings animations.
        /// </summary>
        private static readonly String baseAniFolder = FContent.PATH_UI + "成员动画/";

        //all kinds of Component item

        CImage m_background;
        CTextArea m_labName;
        CCenterTextArea m_labLevel;
        CTextArea m_labHP;
        CTextArea m_labEthnicityAndProfession;
        CProgressBarMask m_ProExp;
        CTextArea m_labHeroDescription;
        CStartProgressBar m_startProgressBar;
        CButtonMenuLock m_btnAwake;
        CCenterTextArea m_labAwakeFull;
        CCenterTextArea m_labIndex;
        CCenterTextArea m_labWeapon;
        CButtonMenuLock m_btnWeaponUp;
        CButtonZoom m_btnArtifactWeaponUp;
        CTextArea m_labSpellName;
        CTextArea m_labSpellDescription;
        CTextArea m_labCombinationSpellName;
        CTextArea m_labCombinationSpellDescription;
        CTextArea labCombinationNotifySpell;
        CButtonZoom m_btnOutFight;
        CButtonZoom m_btnRest;

        CButtonZoom m_btnClose;
        FSprite m_sprite;
        CButtonMenuLock m_btnUnEmploy;
        CButtonMenuLock m_btnSetIndex;

        /// <summary>
        /// Tracks the hero-name labels that BindHero creates for the combination spell's trigger
        /// condition, so the next bind can take them out of components before adding new ones.
        /// </summary>
        readonly List<ComponentBase> combinationSpellComponent = new List<ComponentBase>();

        CImage imgPlayerBG;
        CImage imgColor;
        CImage imgAwakeHint;
        CImage imgWeaponUpHint;

        /// <summary>
        /// Fixed RGB font colours set in InitForm and BindHero. spellNameColor also marks a
        /// combination spell whose every trigger condition is met.
        /// </summary>
        private Color levelColor = new Color(1f, 0.9019608f, 0.5333334f);
        private Color weaponLevelColor = new Color(0.7294118f, 0.2588235f, 0.01176471f);
        private Color spellNameColor = new Color(0.1176471f, 0.4666667f, 0.4823529f);
        private Color spellDescriptionColor = new Color(0.4117647f, 0.3764706f, 0.2156863f);

        /// <summary>
        /// aniExpPro and aniExpFloat follow the experience bar while the hero fights, and aniRest
        /// shows while the hero rests. The awakening and level-up animations do not loop, start
        /// stopped and are played through Parent.AniQueue.
        /// </summary>
        CAnimation aniExpPro;
        CAnimation aniExpFloat;
        CAnimation aniRest;
        CAnimation aniAwakeNew;
        CAnimation aniAwakeHero;
        CAnimation aniLevelUp;
        private CAnimation aniStopEarnings;
        private CAnimation aniHalfEarnings;

        /// <summary>
        /// InitForm must run before the subscriptions because it creates the buttons. The fight and
        /// rest buttons share one handler that picks the action from the current state.
        /// </summary>
        public CHeroInfoFull(FrmBase parent)
            : base(parent)
        {
            components = new SubComponentManager(this);
            InitForm();
            m_btnAwake.Click += OnbtnAwakeClick;
            m_btnWeaponUp.Click += OnbtnWeaponUpClick;
            m_btnOutFight.Click += OnbtnOutFightClick;
            m_btnRest.Click += OnbtnOutFightClick;
            m_btnUnEmploy.Click += OnbtnUnEmployClick;
            m_btnSetIndex.Click += m_btnSetIndex_Click;
            m_btnClose.Click += OnbtnCloseClick;
            m_btnArtifactWeaponUp.Click += OnBtnArtifactWeaponUpClick;
        }

        /// <summary>
        /// 设置序号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_btnSetIndex_Click(object sender, EventArgs e)
        {
            // Opens the index form for the hero currently shown.
            Parent.Game.FrmReSetIndex.Show(Hero);
        }

        /// <summary>
        /// Queues the level-up animation. Its callback plays the sound and calls BindHero, so the
        /// new level and stats appear only once that callback runs.
        /// </summary>
        public void PlayerHeroLevelUp()
        {
            Parent.AniQueue.Append(aniLevelUp, ()=>
            {
                //动画播放完毕后,设置等级UI
                AudioManager.Play("resources/audios/LevelUp", Vector3.zero, false, 1, null);
                BindHero();
            }, null);
        }

        void OnBtnArtifactWeaponUpClick(object sender, EventArgs e)
        {
            Parent.Game.FrmArtifact.Show();
        }

        /// <summary>
        /// Moves the diamond animation onto the newest awakening slot, then queues it with a rebind
        /// callback run through Game.Invoke, followed by the hero awakening animation. For example,
        /// AwakeCount 3 with ImgWidth 40 and StartSpan 10 gives localSpan 2 and l2 = 80 + 20 = 100,
        /// so X = bar.X - 49 + 100.
        /// </summary>
        public void PlayerAwakeAni()
        {
            // With AwakeCount 1, localSpan is 0, so the first slot uses bar.X - 49, the same X
            // that InitForm set.
            int localSpan = Hero.AwakeCount - 1;
            int l2 = localSpan * m_startProgressBar.ImgWidth + localSpan * m_startProgressBar.StartSpan;
            aniAwakeNew.X = (int)m_startProgressBar.X - 49 + l2;
            Parent.AniQueue.Append(aniAwakeNew,
                null,
                ()=>{
                    //释放钻石动画
                    Game.Invoke(t=>
                    {
                        //显示觉醒钻石升级动画
                        BindHero();
                        return true;
                    });
                });
            Parent.AniQueue.Append(aniAwakeHero);
        }

        /// <summary>
        /// The setter stores the hero and, only when it is non-null, rebinds and sets the lead
        /// frame. Assigning null keeps whatever the controls last showed.
        /// </summary>
        public Hero Hero
        {
            get
            {
                return m_hero;
            }
            set
            {
                m_hero = value;
                if (m_hero != null)
                {
                    BindHero();

                    FImage imgHero = null;
                    if (m_hero.IsPlayer)
                    {
                        imgHero = FContent.LoadImage(baseFolder + "LeadFrame.png");
                    }
                    // This is assigned even when null so that a frame left from an earlier player
                    // hero disappears for a non-player hero.
                    imgPlayerBG.Image = imgHero;
                }
            }
        }

        /// <summary>
        /// Does nothing when no hero is bound.
        /// </summary>
        void OnbtnWeaponUpClick(object sender, EventArgs e)
        {
            if (m_hero != null)
            {
                this.Parent.Game.FrmWeapon.Show(m_hero);
            }
        }
        /// <summary>
        /// SetData must come before ShowDialog so the awakening dialog opens with this hero.
        /// </summary>
        void OnbtnAwakeClick(object sender, EventArgs e)
        {
            Parent.Game.FrmAwake.SetData(m_hero);
            Parent.Game.FrmAwake.ShowDialog();
        }
        /// <summary>
        /// Closes the panel through its parent form, which is cast to FrmHeroInfo.
        /// </summary>
        void OnbtnCloseClick(object sender, EventArgs e)
        {
            (Parent as FrmHeroInfo).SelfClose();
        }
        /// <summary>
        /// Asks for confirmation first. The dismissal request is sent only when the popup reports a
        /// true result.
        /// </summary>
        void OnbtnUnEmployClick(object sender, EventArgs e)
        {
            int num = m_hero.HeroTemplate.HonorDebris;
            FrmMessage.Popup(Lang.TransFormat("是否解雇英雄?", num), PopupStyle.OKCannecl, (result) =>
            {
                if (result)
                {
                    GameCenter.Controller.Hero.UnEmploy(m_hero.HeroId);
                }
            });

        }
        /// <summary>
        /// Sends Rest when the hero is fighting and Work otherwise. The visible button switches
        /// only after IsOutFight changes, which OnUpdate picks up on a later frame.
        /// </summary>
        void OnbtnOutFightClick(object sender, EventArgs e)
        {
            if (m_hero.IsOutFight)
            {
                GameCenter.Controller.Hero.Rest(m_hero.HeroId);
            }
            else
            {
                GameCenter.Controller.Hero.Work(m_hero.HeroId);
            }
        }
        /// <summary>
        /// Equivalent to assigning Hero, including the rebind.
        /// </summary>
        public void Show(Hero hero)
        {
            Hero = hero;
        }

        /// <summary>
        /// Fills every control from m_hero. It is safe to call repeatedly because the sprite and
        /// the combination labels are removed before being recreated.
        /// </summary>
        public void BindHero()
        {
            if (m_hero == null) return;
            m_labIndex.Text = m_hero.Index.ToString();
            // Each function button is locked until the player has unlocked the matching menu. The
            // dismiss button is also hidden and disabled for the player's own hero.
            m_btnUnEmploy.IsLocked = !GameCenter.Controller.Player.IsOpenMenu(MenuTypes.UnEmploy);
            //如果是玩家,则不能解雇
            m_btnUnEmploy.IsVisval = !m_hero.IsPlayer; m_btnUnEmploy.IsEnable = !m_hero.IsPlayer;
            m_btnSetIndex.IsLocked = !GameCenter.Controller.Player.IsOpenMenu(MenuTypes.HeroIndex);
            m_btnAwake.IsLocked = !GameCenter.Controller.Player.IsOpenMenu(MenuTypes.Awaken);
            m_btnWeaponUp.IsLocked = !GameCenter.Controller.Player.IsOpenMenu(MenuTypes.WeaponUpgrade);

            //基础信息
            Hero hero = m_hero;

            // Removal is by exact type, which clears the previous hero sprite so repeated binds do
            // not stack sprites.
            components.RemoveByType(typeof(FSprite));
            m_sprite = FSprite.CreateSpriteByID(hero.IconId, Parent);
            m_sprite.X = 124;
            m_sprite.Y = 196;
            m_sprite.IsSplashGold = hero.Quality == QualityType.SplashGold;
            AddChild(m_sprite);

            m_labName.Text = hero.Name;
            // A quality with no image clears imgColor instead of keeping the previous hero's
            // frame.
            var qualityPngFile = HeroViewExtend.GetQualityTypePng(hero.Quality);
            if (qualityPngFile != null)
            {
                imgColor.Image = FContent.LoadImage(baseFolder + qualityPngFile);
            }
            else
            {
                imgColor.Image = null;
            }
            m_labLevel.Text = Lang.TransFormat("LV {0}" ,hero.Level);
            m_labHP.Text = hero.HP.ToString();

            //基础模版
            var heroTemplate = hero.HeroTemplate;

            m_labEthnicityAndProfession.Text = string.Format("{0}/{1}", heroTemplate.Ethnicity , heroTemplate.Profession);
            m_labHeroDescription.Text = heroTemplate.Description;
            // Awakening: with a template maximum of 5 and a hero count of 5, the full label shows
            // and the awaken button is hidden and disabled. Below 5, the button shows and the
            // label is hidden.
            m_startProgressBar.MaxValue = heroTemplate.AwakeCount;
            m_startProgressBar.CurrentValue = hero.AwakeCount;
            m_labAwakeFull.IsVisval = hero.AwakeCount == heroTemplate.AwakeCount;
            m_btnAwake.IsVisval = hero.AwakeCount < heroTemplate.AwakeCount;
            m_btnAwake.IsEnable = m_btnAwake.IsVisval;
            // The player's weapon is shown out of a fixed 10. Other heroes are measured against
            // WeaponCost.Count: with Count 20, level 12 reads "12 / 20", and level 20 or higher
            // switches to an advanced or can-advance text depending on WeaponAdvanceLevel.
            if (hero.IsPlayer)
            {
                m_labWeapon.Text = Lang.TransFormat("武器等级 {0} / {1}", hero.WeaponLevel, 10);
            }
            else
            {
                if (hero.WeaponLevel >= Templates.WeaponCost.Count)
                {
                    if (hero.WeaponAdvanceLevel > 0)
                        m_labWeapon.Text = Lang.Trans("武器已进阶");
                    else
                        m_labWeapon.Text = Lang.Trans("武器可进阶");
                }
                else
                {
                    m_labWeapon.Text = Lang.TransFormat("武器等级 {0} / {1}", hero.WeaponLevel, Templates.WeaponCost.Count);
                }
            }

            // Non-player heroes take their spell from the hero template's SpellId. The player
            // takes it from the first artifact whose status is Use. If neither yields a spell,
            // placeholder texts are shown.
            Spell spellTemplate = null;
            if (!hero.IsPlayer)
            {
                spellTemplate = Templates.GetSpellTemplate(heroTemplate.SpellId);
            }
            else
            {
                ArtifactStatus selSpell = GameCenter.Controller.Model.Artifact.Status.FirstOrDefault(o => o.Status == ArtifactStatusType.Use);
                if (selSpell != null)
                {
                    spellTemplate = selSpell.Spell;
                }
            }

            if (spellTemplate == null)
            {
                m_labSpellName.Text = Lang.Trans("技能");
                m_labSpellDescription.Text = Lang.Trans("该英雄未曾学得一技之长");
            }
            else
            {
                m_labSpellName.Text = Lang.TransFormat("技能 - {0}", spellTemplate.Name);
                m_labSpellDescription.Text = spellTemplate.Description;
            }

            //组合技能
            combinationSpellComponent.ForEach(o => components.Remove(o));
            // Without a combination spell, both texts are emptied and the trigger label is hidden.
            var cspell = hero.GetCombinationSpellTemplate();
            if (cspell == null)
            {
                m_labCombinationSpellName.Text = "";
                m_labCombinationSpellDescription.Text = "";
                labCombinationNotifySpell.IsVisval = false;
            }
            else
            {
                spellTemplate = cspell.Spell;
                m_labCombinationSpellName.Text = Lang.TransFormat("武将合作技能 - {0}", spellTemplate.Name);
                m_labCombinationSpellDescription.Text = spellTemplate.Description;
                labCombinationNotifySpell.IsVisval = true;
                // Only heroes in the team that are currently fighting count toward the trigger
                // conditions.
                var useHeroSum = GameCenter.Controller.Model.HeroTeam.Heros.Where(o=>o.IsOutFight).ToArray();
                // Name labels start right of the trigger label and flow left to right across rows.
                float localX = labCombinationNotifySpell.Width + labCombinationNotifySpell.X;//The first heroName show after labCombinationNotifySpell.
                float localY = labCombinationNotifySpell.Y;
                var isOpen = true;
                // For each required hero template, counts the fighting heroes with that template
                // id. The condition is met when that count reaches the required number, and any
                // unmet condition turns isOpen false. For example, a requirement of 2 with one
                // fighting hero gives "(1 / 2)" drawn in the half colour.
                for (int m=0;m<cspell.HeroList.Count;++m)
                {
                    var spellHeroTemplateId = cspell.HeroList[m];
                    var spellHeroNum = cspell.HeroNumList[m];
                    var heroTemplate1 = Templates.GetHeroTemplate(spellHeroTemplateId);

                    int havenum = 0;
                    foreach (var current in useHeroSum)
                    {
                        if (current.HeroTemplateId == spellHeroTemplateId)
                        {
                           havenum++;
                        }
                    }

                    bool hasActive = havenum >= spellHeroNum;
                    if (!hasActive) isOpen = false;
                    var text = heroTemplate1.Name;
                    // The count suffix is added only when more than one hero of that template is
                    // required.
                    if(spellHeroNum>1)
                        text += string.Format("( {0} / {1} )", havenum, spellHeroNum);
                    var heroName = ProgressBarExtend.CreateTextArea(Parent, 0, 0);
                    heroName.Text = text;
                    heroName.FontColor = hasActive? ProgressBarExtend.GetColor(heroTemplate1.QualityType) : ProgressBarExtend.GetColorA50(heroTemplate1.QualityType);
                    combinationSpellComponent.Add(heroName);
                    AddChild(heroName);
                    var width = FGraphics.MeasureString(text).x;
                    // Wraps to a new row 30 lower, starting at the trigger label's X, when the
                    // label would pass x = 520. For example, localX 480 with width 60 reaches 540
                    // and wraps. Each label is followed by a 15 px gap.
                    if (localX + width > 520)
                    {
                        localY += 30;
                        localX = labCombinationNotifySpell.X;
                    }
                    heroName.X = localX;
                    heroName.Y = localY;
                    localX += width + 15;
                }
                // The spell name turns grey unless every condition is met.
                if (isOpen)
                {
                    m_labCombinationSpellName.FontColor = spellNameColor;
                }
                else
                {
                    m_labCombinationSpellName.FontColor = new Color(0.4627451f, 0.4627451f, 0.4627451f);
                }
            }

            //注:武器可以升级和进阶,玩家不是武器形式,而是宿命武器,可以升级
            m_btnArtifactWeaponUp.IsVisval = hero.IsPlayer;
            m_btnArtifactWeaponUp.IsEnable = hero.IsPlayer;
            // Both weapon buttons sit at the same position, so exactly one of them is visible and
            // enabled, chosen by IsPlayer.
            m_btnWeaponUp.IsVisval = !hero.IsPlayer;
            m_btnWeaponUp.IsEnable = !hero.IsPlayer;
        }

        /// <summary>
        /// Runs every frame. It refreshes the experience fill, the fight/rest button pair and the
        /// state animations from the hero. The children are updated even when no hero is bound.
        /// </summary>
        protected override void OnUpdate(Int32 milliseconds)
        {
            if (m_hero != null)
            {
                m_ProExp.Value = HeroExtend.GetHeroExpPre(m_hero);
                
                m_btnRest.IsVisval = m_hero.IsOutFight;
                m_btnRest.IsEnable = m_hero.IsOutFight;
                m_btnOutFight.IsVisval = !m_hero.IsOutFight;
                m_btnOutFight.IsEnable = !m_hero.IsOutFight;
                
                // The hint checks run only on every 15th frame, not every frame.
                if (Time.frameCount % 15 == 0)
                {
                    imgAwakeHint.IsVisval = Parent.Game.FrmHeroList.CanShowHeroAwakeHint(m_hero);
                    imgWeaponUpHint.IsVisval = Parent.Game.FrmHeroList.CanShowWeaponUpHint(m_hero);
                }
                
                aniRest.IsVisval = !m_hero.IsOutFight;
                aniExpFloat.IsVisval = m_hero.IsOutFight;
                if (aniExpFloat.IsVisval)
                {
                    // Keeps the effect at the fill's end. With Value 0.5 and MaxWidth 400,
                    // aniExpFloat sits 190 px right of the bar's X, and aniExpPro sits 130 px
                    // right of it.
                    aniExpFloat.X = m_ProExp.X - 10 + m_ProExp.Value * m_ProExp.MaxWidth;
                }
                aniExpPro.IsVisval = m_hero.IsOutFight;
                if (aniExpPro.IsVisval)
                {
                    aniExpPro.X = m_ProExp.X - 70 + m_ProExp.Value * m_ProExp.MaxWidth;
                }
                // The earnings animations show only while the hero fights, chosen by the player's
                // ActiveType.
                aniStopEarnings.IsVisval = m_hero.IsOutFight && GameCenter.Controller.Model.Player.ActiveType == ActiveType.NoHP;
                aniHalfEarnings.IsVisval = m_hero.IsOutFight && GameCenter.Controller.Model.Player.ActiveType == ActiveType.Half;
            }
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        /// <summary>
        /// Every child must go through here to be updated and drawn.
        /// </summary>
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        /// <summary>
        /// Creates all controls at fixed coordinates, mostly offset by iYPos (68). The fight/rest
        /// buttons and the two weapon buttons share positions, and the visibility logic in BindHero
        /// and OnUpdate decides which one of each pair shows. Hint images are placed at their
        /// button's right edge minus 15.
        /// </summary>
        private void InitForm()
        {
            int iYPos = 68;
            var imgDecorate = FContent.LoadImage(baseFolder + "Panel_BG.png");
            m_background = ProgressBarExtend.CreateImage(Parent, imgDecorate, 0,  -40, 0);
            AddChild(m_background);
            var imgHeroName = ProgressBarExtend.CreateImage2(Parent, baseFolder + "title.png", 436, 34 + iYPos);
            AddChild(imgHeroName);
            m_labName = ProgressBarExtend.CreateTextArea(Parent, 190, 94 + iYPos);
            AddChild(m_labName);

            imgPlayerBG = ProgressBarExtend.CreateImage(Parent, null, 58, 44 + iYPos + 2 - 18 - 6);
            AddChild(imgPlayerBG);
            imgColor = ProgressBarExtend.CreateImage(Parent, null, 74, 44 + iYPos - 1);
            AddChild(imgColor);
            m_labLevel = ProgressBarExtend.CreateCenterTextArea(Parent, 120, 150 + iYPos);
            m_labLevel.FontColor = this.levelColor;
            AddChild(m_labLevel);
            var imgWarValue = ProgressBarExtend.CreateImage2(Parent, this.baseFolder + "战力.png",186, 126 + iYPos, 0);
            imgWarValue.Scale = new Vector2(0.8f, 0.8f);
            AddChild(imgWarValue);
            m_labHP = ProgressBarExtend.CreateTextArea(Parent, 230, 138 + iYPos);
            AddChild(m_labHP);

            m_labEthnicityAndProfession = ProgressBarExtend.CreateTextArea(Parent, 425, 94 + iYPos);
            AddChild(m_labEthnicityAndProfession);
            m_ProExp = ProgressBarExtend.CreateProcessBarMask(Parent, baseFolder + "progress.png", 172, 197 + iYPos);
            AddChild(m_ProExp);

            // These image paths are relative and do not include baseFolder.
            m_startProgressBar = ProgressBarExtend.CreateAwakeProcess(Parent, "成员详细/Ruby.png", "成员详细/Ruby_panel.png", 128, 282 + iYPos + 6);
            AddChild(m_startProgressBar);

            FImage imgBtnBattle = FContent.LoadImage(baseFolder + "BattleButton.png");
            m_btnOutFight = new CButtonZoom(Parent, imgBtnBattle, null);
            ProgressBarExtend.SetXY(m_btnOutFight, 530, 174 + iYPos);
            AddChild(m_btnOutFight);

            FImage imgBtnRest = FContent.LoadImage(baseFolder + "RestButton.png");
            m_btnRest = new CButtonZoom(Parent, imgBtnRest, null);
            ProgressBarExtend.SetXY(m_btnRest, 530, 174 + iYPos);
            AddChild(m_btnRest);

            // This lock image is reused by every CButtonMenuLock on the panel.
            FImage imgBtnAwakeLock = FContent.LoadImage(baseFolder + "未开启.png");
            FImage imgBtnAwake = FContent.LoadImage(baseFolder + "WakeUpButton.png");
            m_btnAwake = new CButtonMenuLock(Parent, imgBtnAwake, imgBtnAwakeLock, MenuTypes.Awaken);
            ProgressBarExtend.SetXY(m_btnAwake, 152, 330 + iYPos);
            m_btnAwake.LockImageScale = new Vector2(0.75f, 0.75f);
            AddChild(m_btnAwake);
            // The hint stays hidden until OnUpdate's periodic check.
            imgAwakeHint = ProgressBarExtend.CreateImage(Parent, FContent.LoadImage(FContent.PATH_UI + "成就/hint.png"), m_btnAwake.X + m_btnAwake.Width - 15, m_btnAwake.Y);
            AddChild(imgAwakeHint);
            imgAwakeHint.IsVisval = false;
            m_labAwakeFull = ProgressBarExtend.CreateCenterTextArea(Parent, m_btnAwake.X + 70, m_btnAwake.Y + 24);
            m_labAwakeFull.FontColor = spellDescriptionColor;
            m_labAwakeFull.Text = Lang.Trans("觉醒满级");
            AddChild(m_labAwakeFull);

            m_labWeapon = ProgressBarExtend.CreateCenterTextArea(Parent, 508, 290 + iYPos + 6);
            m_labWeapon.FontColor = this.weaponLevelColor;
            AddChild(m_labWeapon);

            FImage imgBtnWeaponDone = FContent.LoadImage(baseFolder + "WeaponUpgradeButton.png");
            m_btnWeaponUp = new CButtonMenuLock(Parent, imgBtnWeaponDone, imgBtnAwakeLock, MenuTypes.WeaponUpgrade);
            m_btnWeaponUp.GuidName = "武器升级";
            ProgressBarExtend.SetXY(m_btnWeaponUp, 436, 330 + iYPos);
            m_btnWeaponUp.LockImageScale = new Vector2(0.86f, 0.75f);
            AddChild(m_btnWeaponUp);
            imgBtnWeaponDone = FContent.LoadImage(baseFolder + "WeaponFateButton.png");
            m_btnArtifactWeaponUp = new CButtonZoom(Parent, imgBtnWeaponDone, null);
            m_btnArtifactWeaponUp.GuidName = "宿命武器";
            ProgressBarExtend.SetXY(m_btnArtifactWeaponUp, 436, 330 + iYPos);
            AddChild(m_btnArtifactWeaponUp);

            imgWeaponUpHint = ProgressBarExtend.CreateImage(Parent, FContent.LoadImage(FContent.PATH_UI + "成就/hint.png"), m_btnWeaponUp.X + m_btnWeaponUp.Width - 15, m_btnWeaponUp.Y);
            AddChild(imgWeaponUpHint);
            imgWeaponUpHint.IsVisval = false;

            m_labSpellName = ProgressBarExtend.CreateTextArea(Parent, 98, 460 + iYPos + 10);
            m_labSpellName.FontColor = spellNameColor;
            AddChild(m_labSpellName);
            // Multi-line descriptions wrap at width 530 and sit 30 below their title.
            m_labSpellDescription = ProgressBarExtend.CreateMultiLineTextArea(Parent, 98, (int)m_labSpellName.Y + 30, 530);
            m_labSpellDescription.FontColor = spellDescriptionColor;
            AddChild(m_labSpellDescription);

            var labHeroDescription = ProgressBarExtend.CreateTextArea(Parent, 98, 660 + iYPos - 50 - 30);
            labHeroDescription.FontColor = spellNameColor;
            labHeroDescription.Text = Lang.Trans("武将描述");
            AddChild(labHeroDescription);

            m_labHeroDescription = ProgressBarExtend.CreateMultiLineTextArea(Parent, 98, (int)labHeroDescription.Y + 30, 530);
            m_labHeroDescription.FontColor = spellDescriptionColor;
            AddChild(m_labHeroDescription);

            // The combination name sits 120 below the hero description title. The trigger label
            // sits 90 below the combination name, and BindHero starts the hero-name row from
            // there.
            m_labCombinationSpellName = ProgressBarExtend.CreateTextArea(Parent, 98, (int)labHeroDescription.Y + 120);
            m_labCombinationSpellName.FontColor = spellNameColor;
            AddChild(m_labCombinationSpellName);
            m_labCombinationSpellDescription = ProgressBarExtend.CreateMultiLineTextArea(Parent, 98, (int)m_labCombinationSpellName.Y + 30, 530);
            m_labCombinationSpellDescription.FontColor = spellDescriptionColor;
            AddChild(m_labCombinationSpellDescription);

            labCombinationNotifySpell = ProgressBarExtend.CreateTextArea(Parent, 98, (int)m_labCombinationSpellName.Y + 90);
            labCombinationNotifySpell.Text = Lang.Trans("触发条件：");
            labCombinationNotifySpell.FontColor = spellDescriptionColor;
            AddChild(labCombinationNotifySpell);


            m_labIndex = ProgressBarExtend.CreateCenterTextArea(Parent, 648, iYPos + 52 - 4);
            AddChild(m_labIndex);

            // The bottom button row: 1026 + 68 - 50 = 1044.
            int iYPos2 = 1026 + iYPos - 50;

            FImage imgCashierButton = FContent.LoadImage(baseFolder + "CashierButton.png");
            m_btnUnEmploy = new CButtonMenuLock(Parent, imgCashierButton, imgBtnAwakeLock, MenuTypes.UnEmploy);
            ProgressBarExtend.SetXY(m_btnUnEmploy, 240, iYPos2 - 5);
            AddChild(m_btnUnEmploy);
            FImage imgMemberSequenceButton = FContent.LoadImage(baseFolder + "MemberSequenceButton.png");
            m_btnSetIndex = new CButtonMenuLock(Parent, imgMemberSequenceButton, imgBtnAwakeLock, MenuTypes.HeroIndex);
            ProgressBarExtend.SetXY(m_btnSetIndex, 440, iYPos2 - 5);
            AddChild(m_btnSetIndex);

            FImage imgBtnReturn = FContent.LoadImage(baseFolder + "BackButton.png");
            m_btnClose = new CButtonZoom(Parent, imgBtnReturn, null);
            ProgressBarExtend.SetXY(m_btnClose, 80, iYPos2 - 14 - 15);
            m_btnClose.GuidName = "返回";
            AddChild(m_btnClose);

            // The experience animations start relative to the experience bar, and OnUpdate then
            // moves their X along the fill.
            aniExpPro = new CAnimation(Parent, "flame", 16, 667, baseAniFolder, 120, 4);
            ProgressBarExtend.SetXY(aniExpPro, (Int32)m_ProExp.X - 70, (Int32)m_ProExp.Y - 16);
            AddChild(aniExpPro);
            aniExpFloat = new CAnimation(Parent, "EXP", 15, 625, baseAniFolder, 120, 4);
            ProgressBarExtend.SetXY(aniExpFloat, (Int32)m_ProExp.X - 10, (Int32)m_ProExp.Y - 60);
            AddChild(aniExpFloat);
            aniRest = new CAnimation(Parent, "Sleep", 25, 1042, baseAniFolder, 120, 4);
            ProgressBarExtend.SetXY(aniRest, 138, iYPos + 34);
            AddChild(aniRest);
            // These do not loop and are stopped at creation, so they play only when queued.
            aniAwakeNew = new CAnimation(Parent, "dimaond", 21, 875, baseFolder, 120, 4);
            ProgressBarExtend.SetXY(aniAwakeNew, (Int32)m_startProgressBar.X - 49, (Int32)m_startProgressBar.Y - 32);
            aniAwakeNew.IsLoop = false;
            aniAwakeNew.Stop();
            AddChild(aniAwakeNew);
            aniAwakeHero = new CAnimation(Parent, "wake", 22, 916, baseFolder, 120, 4);
            ProgressBarExtend.SetXY(aniAwakeHero, 56, iYPos + 34 - 10);
            aniAwakeHero.IsLoop = false;
            aniAwakeHero.Stop();
            AddChild(aniAwakeHero);
            aniLevelUp = new CAnimation(Parent, "LevelUp", 17, 708, baseAniFolder, 120, 4);
            ProgressBarExtend.SetXY(aniLevelUp, 52, -66 + iYPos);
            aniLevelUp.IsLoop = false;
            aniLevelUp.Stop();
            AddChild(aniLevelUp);

            // The earnings animations start hidden with a 500 PreDelay, and OnUpdate shows them
            // according to the player's ActiveType.
            aniStopEarnings = new CAnimation(Parent, "stop earnings", 18, 750, baseAniFolder, 120, 4);
            ProgressBarExtend.SetXY(aniStopEarnings, (Int32)m_ProExp.X + 66, (Int32)m_ProExp.Y - 20);
            aniStopEarnings.IsVisval = false;
            aniStopEarnings.PreDelay = 500;
            AddChild(aniStopEarnings);

            aniHalfEarnings = new CAnimation(Parent, "HalfEarning", 18, 750, baseAniFolder, 120, 4);
            ProgressBarExtend.SetXY(aniHalfEarnings, (Int32)m_ProExp.X + 66, (Int32)m_ProExp.Y - 20);
            aniHalfEarnings.IsVisval = false;
            aniHalfEarnings.PreDelay = 500;
            AddChild(aniHalfEarnings);
        }

    }
}

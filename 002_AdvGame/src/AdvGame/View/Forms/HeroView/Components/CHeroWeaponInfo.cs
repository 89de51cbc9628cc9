/*
 * Shows and drives a hero's weapon forge and advance panel. The constructor builds every child
 * control through InitForm and wires the button handlers. SetDate stores the hero and calls
 * BindData, which reads templates and bag counts to fill the labels, works out resource
 * shortfalls, and switches the layout between the forge state and the top-level advance state.
 * BindData sets isTopLevel, upCostIngot and isOkAdvance, and the click handlers and OnUpdate read
 * them. OnUpdate runs each update and reads m_hero without a null check, so SetDate must be called
 * before the first update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.CLient.Entity.Template.Fight;
using DogSE.Library.Util;
using UnityEngine;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.Arena;
using HeroExtend = Adventure.Client.Controller.Hero.HeroExtend;

namespace AdvGame.View.Forms.HeroView.Components
{
    internal class CHeroWeaponInfo : ComponentBase
    {
        /// <summary>
        /// Folder under FContent.PATH_UI that every static image on this panel is loaded from.
        /// </summary>
        private readonly string baseFolder = FContent.PATH_UI + @"武器强化1280/";
        /// <summary>
        /// Folder handed to each CAnimation as the place its frames are loaded from.
        /// </summary>
        private static readonly string baseAniFolder = FContent.PATH_UI + @"成员动画/";
        /// <summary>
        /// Font colour of the level label under the portrait, roughly RGB 255, 230, 136.
        /// </summary>
        private Color levelColor = new Color(1, 0.9019608f, 0.53333336f);
        /// <summary>
        /// Rebuilt by BindData from each forge shortfall: the missing amount followed by the
        /// resource name.
        /// </summary>
        private string upLessOreStr;
        /// <summary>
        /// Rounded-up sum of each forge shortfall times that resource's UpgradeWeaponCost.
        /// OnbtnUpWeaponClick refuses to forge while it is above zero.
        /// </summary>
        private int upCostIngot = 0;
        /// <summary>
        /// Advance counterpart of upLessOreStr. It is rebuilt only when the weapon is at top level
        /// and not yet advanced.
        /// </summary>
        private string advanceLessOreStr;
        /// <summary>
        /// Advance counterpart of upCostIngot. It uses the same rounding and is recomputed on the
        /// same path as advanceLessOreStr.
        /// </summary>
        private int advanceCostIngot = 0;
        /// <summary>
        /// Set to true before the advance cost loop and cleared by any shortfall. btnAdvance_Click
        /// sends the advance request only while it is true.
        /// </summary>
        private bool isOkAdvance = false;
        private Hero m_hero;
        /// <summary>
        /// True only when WeaponLevel equals the number of WeaponCost template entries. It selects
        /// the layout branch in BindData and gates the forge and advance tips.
        /// </summary>
        private bool isTopLevel = false;

        /// <summary>
        /// Owns every child registered through AddChild, and draws and updates them from OnDraw and
        /// OnUpdate.
        /// </summary>
        private SubComponentManager components;
        private C3Panel2 m_background;
        private CImage colorImg;
        private CTextArea labHeroName;
        private CProgressBarMask proExp;
        private CStartProgressBar proAwake;
        private CCenterTextArea m_labLevel;

        private CTextArea labBeforeHP;

        private CTextArea labAfterHP;

        private CTextArea labBeforeHPAddPre;

        private CTextArea labAfterHPAddPre;

        private CTextArea labBeforeLevel;

        private CTextArea labAfterLevel;

        private CButton btnViewRes;

        private FSprite m_heroSprite;

        /// <summary>
        /// The flame and exp animations follow the fill edge of proExp while the hero is out
        /// fighting, aniRest shows while it is not, and aniLevelUp plays only through
        /// PlayerHeroLevelUp.
        /// </summary>
        private CAnimation aniExpPro, aniExpFloat, aniRest, aniLevelUp;

        private CButtonViewArtifact btnViewArtifact;

        private CAnimation aniStopEarnings, aniHalfEarnings;


        private C3Panel2 pnlMiddleBG;
        private CImage imgWeaponFullLevelBG, imgWeaponFullLevel;
        private CButton btnUpWeapon;

        private CUseOre tipsUpUseOre;
        private CHitArea hitUpUseOre;
        private CResouceCostView middleResouceView;
        private CCenterTextArea lblMiddleOreNotEnough;

        private C3Panel2 pnlDownBG;
        private CImage imgDownTitleBG, imgDownTitleFont;
        private CTextArea lblXianGong;
        private CTextArea lblFangYu;
        private CTextArea lblShanBi;
        private CTextArea lblWangZhe;

        private CTextArea lblNotice40LevelCanDo;

        private CResouceCostView downResouceView;
        private CCenterTextArea lblDownOreNotEnough;
        private CImage imgDownNeedRes;
        private CUseOre tipsAdvanceUseOre;
        private CHitArea hitAdvanceUseOre;
        private CImage imgDownShuZhiBG;
        private CButton btnAdvance;
        private CImage imgWeaponAdvance, imgWeaponAdvanceBG;


        /// <summary>
        /// Controls that are shown or hidden together: the "after" column, the required-resource
        /// block, the forge button and the shortfall label. They are visible in the forge state and
        /// hidden at top level.
        /// </summary>
        private List<ComponentBase> lstMiddleHide = new List<ComponentBase>();
        /// <summary>
        /// Required-resource controls of the advance panel. They are shown only at top level for a
        /// hero that has not advanced.
        /// </summary>
        private List<ComponentBase> lstDownHide = new List<ComponentBase>();


        /// <summary>
        /// InitForm must run before the subscriptions, because it is where every button and hit
        /// area is created.
        /// </summary>
        public CHeroWeaponInfo(FrmBase parent)
            : base(parent)
        {
            components = new SubComponentManager(this);
            InitForm();

            btnViewRes.Click += OnbtnViewResClick;
            btnClose.Click += OnbtnCloseClick;
            btnUpWeapon.Click += OnbtnUpWeaponClick;
            hitUpUseOre.Pressed += hitUpUseOre_Pressed;
            btnAdvance.Click += btnAdvance_Click;
        }

        /// <summary>
        /// Shows the advance resource tip only for a top-level weapon that has not advanced yet.
        /// OnUpdate clears the tip again at the start of every update.
        /// </summary>
        private void hitAdvanceUseOre_Pressed(object sender, EventArgs e)
        {
            if (isTopLevel)
            {
                if (m_hero.WeaponAdvanceLevel == 0)
                {
                    tipsAdvanceUseOre.IsVisval = true;
                }
            }
        }

        /// <summary>
        /// Created last in InitForm. Its click returns to the hero info form.
        /// </summary>
        private CButton btnClose;

        /// <summary>
        /// Null hero means nothing was bound. Otherwise the decision rests on isOkAdvance as last
        /// computed by BindData, not on a fresh bag check.
        /// </summary>
        void btnAdvance_Click(object sender, EventArgs e)
        {
            if (m_hero == null)
            {
                return;
            }
            if (isOkAdvance)
            {
                Debug.LogWarning("成功执行进阶操作");
                // Sends the hero id together with the current advance level, so the request names
                // the level being advanced from.
                GameCenter.Controller.Hero.AdvanceWeapon(m_hero.HeroId, m_hero.WeaponAdvanceLevel);
                btnAdvance.IsEnable = false;
                // The counter lives in the closure, so each accepted click gets its own countdown.
                // The callback decrements it on each call and re-enables the button on the 90th
                // call.
                int times = 90;
                // Counts down 90 invocations, then re-enables the button as the forge path does.
                Game.Invoke(t =>
                {
                    times--;
                    if (times > 0)
                    {
                        return false;
                    }
                    btnAdvance.IsEnable = true;
                    return true;
                });
            }
            else
            {
                // Same float parameters as the forge refusal in OnbtnUpWeaponClick.
                FrmMessage.Float(Lang.Trans("材料不足，无法进阶"), 2000, null, null, null, 380, true);
            }
        }

        /// <summary>
        /// The forge tip is only meaningful below top level. At top level the press does nothing.
        /// </summary>
        void hitUpUseOre_Pressed(object sender, EventArgs e)
        {
            if (!isTopLevel)
            {
                tipsUpUseOre.IsVisval = true;
            }
        }

        /// <summary>
        /// Opens the resource view dialog owned by the parent game object.
        /// </summary>
        void OnbtnViewResClick(object sender, EventArgs e)
        {
            Parent.Game.FrmResouceView.ShowDialog();
        }
        /// <summary>
        /// Forging is allowed only when upCostIngot is zero. That happens when no required resource
        /// fell short the last time BindData ran.
        /// </summary>
        private void OnbtnUpWeaponClick(object sender, System.EventArgs e)
        {
            if (m_hero == null)
            {
                return;
            }

            if (upCostIngot > 0)
            {
                FrmMessage.Float(Lang.Trans("资源不足，无法锻造"), 2000, null, null, null, 380, true);
            }
            else
            {
                // The button is disabled right after the request, and the Game.Invoke countdown
                // below re-enables it after 90 calls. At top level, OnUpdate disables it again
                // every update.
                GameCenter.Controller.Hero.UpgradeWeapon(m_hero.HeroId, 0);
                btnUpWeapon.IsEnable = false;
                int times = 90;
                Game.Invoke(t =>
                {
                    times--;
                    if (times > 0)
                    {
                        return false;
                    }
                    btnUpWeapon.IsEnable = true;
                    return true;
                });
            }
        }

        /// <summary>
        /// Hands the currently bound hero back to FrmHeroInfo so it reopens on the same hero.
        /// </summary>
        private void OnbtnCloseClick(object sender, EventArgs e)
        {
            Parent.Game.FrmHeroInfo.ShowHeroFromWeapon(Hero);
        }

        public Hero Hero
        {
            get
            {
                return m_hero;
            }
        }

        /// <summary>
        /// Public entry point for switching heroes: it stores the hero first because BindData reads
        /// only m_hero.
        /// </summary>
        public void SetDate(Hero hero)
        {
            m_hero = hero;
            BindData();
        }

        /// <summary>
        /// Children are drawn before the base class draws.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
            base.OnDraw(g);
        }

        /// <summary>
        /// Both tips are cleared first, so a tip stays up only when a Pressed handler sets it again
        /// after this point.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            tipsUpUseOre.IsVisval = false;
            tipsAdvanceUseOre.IsVisval = false;

            // Repeats BindData's top-level hiding on every update. This also overrides the forge
            // countdown's re-enable and SetBtnUpWeaponState.
            if (isTopLevel)
            {
                btnUpWeapon.IsVisval = false;
                btnUpWeapon.IsEnable = false;
            }

            // An advanced weapon keeps its advance button hidden and disabled even after the
            // advance countdown turns it back on.
            if (m_hero.WeaponAdvanceLevel >= 1)
            {
                btnAdvance.IsVisval = false;
                btnAdvance.IsEnable = false;
            }

            components.Update(milliseconds);
            // Exp is refreshed on every update, not only on BindData, so the bar follows live exp
            // gains.
            proExp.Value = HeroExtend.GetHeroExpPre(m_hero);

            aniRest.IsVisval = !m_hero.IsOutFight;

            aniExpFloat.IsVisval = m_hero.IsOutFight;
            // Moves the exp float to the bar's fill edge. With Value 0.5 and MaxWidth 400 it lands
            // at proExp.X + 160.
            if (aniExpFloat.IsVisval)
                aniExpFloat.X = proExp.X - 40 + proExp.Value * proExp.MaxWidth;

            aniExpPro.IsVisval = m_hero.IsOutFight;
            // Overrides the X set in InitForm while visible. The same example puts the flame at
            // proExp.X + 130.
            if (aniExpPro.IsVisval)
                aniExpPro.X = proExp.X - 70 + proExp.Value * proExp.MaxWidth;

            // At most one of these shows, since ActiveType cannot be both NoHP and Half, and
            // neither shows for a resting hero.
            aniStopEarnings.IsVisval = m_hero.IsOutFight && GameCenter.Controller.Model.Player.ActiveType == ActiveType.NoHP;
            aniHalfEarnings.IsVisval = m_hero.IsOutFight && GameCenter.Controller.Model.Player.ActiveType == ActiveType.Half;
            base.OnUpdate(milliseconds);
        }

        public void BindData()
        {
            // Without a hero nothing is bound and the controls keep whatever they showed before.
            if (m_hero == null)
                return;

            // Fits both hit areas to the panels as they currently are. Each layout branch below
            // sizes them again after changing the panel heights.
            ProgressBarExtend.SetXY(hitUpUseOre, pnlMiddleBG.X, pnlMiddleBG.Y);
            hitUpUseOre.Width = pnlMiddleBG.Width;
            hitUpUseOre.Height = pnlMiddleBG.Height;

            ProgressBarExtend.SetXY(hitAdvanceUseOre, pnlDownBG.X, pnlDownBG.Y);
            hitAdvanceUseOre.Width = pnlDownBG.Width;
            hitAdvanceUseOre.Height = pnlDownBG.Height;
            
            // Enables the forge button first. The branches below then set its final visibility and
            // enabled state.
            SetBtnUpWeaponState();
            var hTemplate = Templates.GetHeroTemplate(m_hero.HeroTemplateId);

            // Level 0 has no cost row to read, so the current bonus shows as 100. Higher levels
            // read WeaponParam from their own row.
            var curLevelCost = 100;
            if (m_hero.WeaponLevel > 0)
            {
                curLevelCost = Templates.GetWeaponCost(m_hero.WeaponLevel).WeaponParam;
            }

            // Clamps the preview level to the table size. With 50 entries, level 49 previews 50,
            // and level 50 gives 51, which is clamped to 50, so isTopLevel is true and the after
            // column repeats the current level.
            var totalLevel = Templates.WeaponCost.Count;
            var nextLevel = m_hero.WeaponLevel + 1;
            if (nextLevel >= totalLevel)
            {
                nextLevel = totalLevel;
            }
            isTopLevel = m_hero.WeaponLevel == totalLevel;
            // This row supplies both the after-percentage label and the resource list for the next
            // forge.
            var upgradeCost = Templates.GetWeaponCost(nextLevel);

            labHeroName.Text = m_hero.Name;
            m_labLevel.Text = string.Format("LV {0}", m_hero.Level);

            proAwake.MaxValue = hTemplate.AwakeCount;
            proAwake.CurrentValue = m_hero.AwakeCount;
            proExp.Value = HeroExtend.GetHeroExpPre(m_hero);

            labBeforeHP.Text = m_hero.HP.ToString();
            // Asks the player controller for the hero's HP at the preview level. With HP 1000 and
            // 1200 after, the label reads "1200 (+200)".
            int afterLevelHP = GameCenter.Controller.Player.GetHeroHP(m_hero, nextLevel);
            labAfterHP.Text = string.Format("{0} (+{1})", afterLevelHP, afterLevelHP - m_hero.HP);

            labBeforeHPAddPre.Text = string.Format("{0} %", curLevelCost);
            labAfterHPAddPre.Text = string.Format("{0} %", upgradeCost.WeaponParam);

            labBeforeLevel.Text = string.Format("{0} / {1}", m_hero.WeaponLevel, totalLevel);
            labAfterLevel.Text = string.Format("{0} / {1}", nextLevel, totalLevel);

            //获取武器品质，设置背景
            string str = m_hero.Quality.GetQualityTypePng();
            if (str != null)
            {
                colorImg.Image = FContent.LoadImage(baseFolder + str);
            }
            else
            {
                colorImg.Image = FContent.LoadImage(baseFolder + @"YellowLight.png");
            }

            // Drops the previous portrait from the component list so repeated binds do not stack
            // sprites.
            if (m_heroSprite != null) components.Remove(m_heroSprite);

            m_heroSprite = FSprite.CreateSpriteByID(m_hero.IconId, Parent);
            // Centres on the quality background image, which is set above for every quality.
            m_heroSprite.X = colorImg.X + colorImg.Image.Width / 2f;
            m_heroSprite.Y = colorImg.Y + colorImg.Image.Height / 2f + 30;
            // The gold flag comes from the hero template's QualityType, not from m_hero.Quality,
            // which picked the background.
            m_heroSprite.IsSplashGold = m_hero.HeroTemplate.QualityType == QualityType.SplashGold;

            AddChild(m_heroSprite);


            #region 强化所需材料
            // Resets the forge totals and makes the middle group visible. The shortfall label
            // stays hidden until the loop finds a missing resource.
            upLessOreStr = string.Empty;
            float ingot = 0;
            var costList = new List<CResouceCostView.Resouce>();
            HideListComponentBase(lstMiddleHide, true);
            lblMiddleOreNotEnough.IsVisval = false;
            // NeedResourceCountList is read with the same index, so it must be at least as long as
            // NeedResourceIdList.
            for (int i = 0; i < upgradeCost.NeedResourceIdList.Count; i++)
            {
                int resouceId = upgradeCost.NeedResourceIdList[i];
                int needCount = upgradeCost.NeedResourceCountList[i];
                CResouceCostView.Resouce r = new CResouceCostView.Resouce();
                r.Cost = needCount;
                // Display entries use the template's icon id and name, while the bag lookup uses
                // the raw resource id.
                var template = (ResouceTemplate)Templates.GetResouceTemplate(resouceId);
                r.ResouceId = template.IconId;
                r.ResouceName = template.Name;
                r.Current = GameCenter.Controller.Bag.GetResouce(resouceId);
                costList.Add(r);

                // Only resources that fall short add to the cost, charged per missing unit at
                // UpgradeWeaponCost. Having more than needed never lowers the total.
                if (r.Current < r.Cost)//不够
                {
                    lblMiddleOreNotEnough.IsVisval = true;
                    ingot += ((r.Cost - r.Current) * template.UpgradeWeaponCost);
                    upLessOreStr += string.Format("{0}{1},", r.Cost - r.Current, r.ResouceName);
                }

                if (upLessOreStr.Length > 0)
                {
                    upLessOreStr = upLessOreStr.TrimEnd(new char[] { ',' });
                }
            }

            // Rounds the fractional cost up. For example, 2.5 becomes 3, 4.0 stays 4, and no
            // shortfall gives 0.
            if (ingot > 0)
            {
                if ((int)ingot < ingot)
                {
                    upCostIngot = (int)ingot + 1;
                }
                else
                {
                    upCostIngot = (int) ingot;
                }
            }
            else
            {
                upCostIngot = 0;
            }

            #endregion

            #region  武器进阶属性加成
            // These four values come from the hero template, so they are the same at every weapon
            // level.
            int xiangong = hTemplate.WeaponAdvance_XianGong;
            int fangyu = hTemplate.WeaponAdvance_FangYu;
            int shanbi = hTemplate.WeaponAdvance_ShanBi;
            int wangzhe = hTemplate.WeaponAdvance_WangZhe;

            lblXianGong.Text = (xiangong >= 0 ? "+" : "-") + xiangong;
            lblFangYu.Text = (fangyu >= 0 ? "+" : "-") + fangyu;
            lblShanBi.Text = (shanbi >= 0 ? "+" : "-") + shanbi;
            lblWangZhe.Text = (wangzhe >= 0 ? "+" : "-") + wangzhe;

            // Non-negative values are drawn green and negative ones dark brown. Zero counts as a
            // gain.
            var upColor = Color.green;
            var downColor = new Color(0x3b / 255f, 0x24 / 255f, 0x0d / 255f);
            lblXianGong.FontColor = xiangong >= 0 ? upColor : downColor;
            lblFangYu.FontColor = fangyu >= 0 ? upColor : downColor;
            lblShanBi.FontColor = shanbi >= 0 ? upColor : downColor;
            lblWangZhe.FontColor = wangzhe >= 0 ? upColor : downColor; 
            #endregion

            #region 武器强化材料设置
            // Forge state: the middle panel is full height, the full-level and advanced images are
            // hidden, and the cost list fills both the resource view and the tip.
            if (!isTopLevel)
            {
                pnlMiddleBG.SetHeight(470);
                imgWeaponFullLevelBG.IsVisval = false;
                imgWeaponFullLevel.IsVisval = false;
                imgWeaponAdvanceBG.IsVisval = false;
                imgWeaponAdvance.IsVisval = false;
                middleResouceView.Bind(costList.ToArray());
                tipsUpUseOre.Bind(costList.ToArray());
                // Places the tip 10 above the top of the middle panel, whatever height the tip has
                // after binding.
                tipsUpUseOre.Y = pnlMiddleBG.Y - tipsUpUseOre.Height - 10;

                #region 进阶处理
                // The advance panel shrinks to a 163-high strip with the level notice.
                // ResetDownComponent must run after both panel heights are set because it reads
                // them.
                HideListComponentBase(lstDownHide, false);
                pnlDownBG.SetHeight(163);
                lblNotice40LevelCanDo.IsVisval = true;
                ResetDownComponent(0);
                ProgressBarExtend.SetXY(hitUpUseOre, pnlMiddleBG.X, pnlMiddleBG.Y);
                hitUpUseOre.Width = pnlMiddleBG.Width;
                hitUpUseOre.Height = pnlMiddleBG.Height;
                ProgressBarExtend.SetXY(hitAdvanceUseOre, pnlDownBG.X, pnlDownBG.Y);
                hitAdvanceUseOre.Width = pnlDownBG.Width;
                hitAdvanceUseOre.Height = pnlDownBG.Height;
                #endregion

               
                // Buttons are pinned 70 above the bottom of their panels, which follows the
                // heights just set.
                btnUpWeapon.Y = pnlMiddleBG.Y + pnlMiddleBG.Height - 70;
                btnAdvance.Y = pnlDownBG.Y + pnlDownBG.Height - 70;

                btnAdvance.IsVisval = true;
                // The advance button is shown but disabled until the weapon reaches top level.
                btnAdvance.IsEnable = false;

                btnUpWeapon.IsVisval = true;
                // Forging stays enabled even when resources are short. OnbtnUpWeaponClick makes
                // that check on click.
                btnUpWeapon.IsEnable = true;

            }
            else//已满级
            {
                // Top-level state: the forge button is also in lstMiddleHide, so the next call
                // hides it along with the after column and cost block.
                btnUpWeapon.IsVisval = false;
                btnUpWeapon.IsEnable = false;
                //已满级图片
                HideListComponentBase(lstMiddleHide, false);
                // The middle panel shrinks to 235, and the full-level images are centred again
                // against the new height.
                pnlMiddleBG.SetHeight(235);

                ProgressBarExtend.SetXY(imgWeaponFullLevelBG, pnlMiddleBG.X + pnlMiddleBG.Width / 2f - 20 , pnlMiddleBG.Y + pnlMiddleBG.Height / 2f - 40);
                ProgressBarExtend.SetXY(imgWeaponFullLevel, imgWeaponFullLevelBG.X + 60, imgWeaponFullLevelBG.Y + 45);
                imgWeaponFullLevelBG.IsVisval = true;
                imgWeaponFullLevel.IsVisval = true;


                ProgressBarExtend.SetXY(hitUpUseOre, pnlMiddleBG.X, pnlMiddleBG.Y);
                hitUpUseOre.Width = pnlMiddleBG.Width;
                hitUpUseOre.Height = pnlMiddleBG.Height;

                #region 进阶处理

                // The advance panel grows to 400 and takes the space freed by the middle panel.
                // The level notice is hidden because the weapon now qualifies.
                pnlDownBG.SetHeight(400);
                lblNotice40LevelCanDo.IsVisval = false;
                ResetDownComponent(-123 - 97);

                ProgressBarExtend.SetXY(hitAdvanceUseOre, pnlDownBG.X, pnlDownBG.Y);
                hitAdvanceUseOre.Width = pnlDownBG.Width;
                hitAdvanceUseOre.Height = pnlDownBG.Height;

                Debug.LogWarning(string.Format("{0} 进阶等级: {1}", m_hero.Name, m_hero.WeaponAdvanceLevel));

                // Already advanced: the resource block is hidden and the advanced image is shown
                // in its place.
                if (m_hero.WeaponAdvanceLevel >= 1)
                {
                    
                    Debug.LogWarning("武器已经进阶" + m_hero.Name);
                    HideListComponentBase(lstDownHide, false);

                    imgWeaponAdvanceBG.IsVisval = true;
                    imgWeaponAdvance.IsVisval = true;
                    btnAdvance.IsVisval = false;
                    btnAdvance.IsEnable = false;
                }
                else
                {
                    Debug.LogWarning("武器未进阶" + m_hero.Name);
                    btnAdvance.IsVisval = true;
                    btnAdvance.IsEnable = true;

                    // Not yet advanced: the advance cost comes from the global WeaponAdvance
                    // lists, with the same shortfall and rounding rules as the forge cost.
                    HideListComponentBase(lstDownHide, true);

                    var AdvanceWeapon_ResIdList = GlobalTemplate.WeaponAdvance.AdvanceWeapon_ResIdList;
                    var AdvanceWeapon_NumList = GlobalTemplate.WeaponAdvance.AdvanceWeapon_NumList;
                    advanceLessOreStr = string.Empty;
                    float advanceIngot = 0;
                    var advanceCostList = new List<CResouceCostView.Resouce>();
                    isOkAdvance = true;
                    lblDownOreNotEnough.IsVisval = false;
                    // AdvanceWeapon_NumList is indexed in step with the id list and must be at
                    // least as long.
                    for (int i = 0; i < AdvanceWeapon_ResIdList.Length; i++)
                    {
                        var resouceId = AdvanceWeapon_ResIdList[i];
                        var needCount = AdvanceWeapon_NumList[i];
                        CResouceCostView.Resouce r = new CResouceCostView.Resouce();
                        r.Cost = needCount;
                        var template = (ResouceTemplate)Templates.GetResouceTemplate(resouceId);
                        r.ResouceId = template.IconId;
                        r.ResouceName = template.Name;
                        r.Current = GameCenter.Controller.Bag.GetResouce(resouceId);
                        advanceCostList.Add(r);

                        // Any single shortfall clears isOkAdvance, so advancing needs every listed
                        // resource in full.
                        if (r.Current < r.Cost)//不够
                        {
                            lblDownOreNotEnough.IsVisval = true;
                            isOkAdvance = false;
                            advanceIngot += ((r.Cost - r.Current) * template.UpgradeWeaponCost);
                            advanceLessOreStr += string.Format("{0}{1},", r.Cost - r.Current, r.ResouceName);
                        }

                        if (advanceLessOreStr.Length > 0)
                        {
                            advanceLessOreStr = advanceLessOreStr.TrimEnd(new char[] { ',' });
                        }
                    }

                    // Same round-up as the forge cost. For example, 7.2 becomes 8.
                    if (advanceIngot > 0)
                    {
                        if ((int)advanceIngot < advanceIngot)
                        {
                            advanceCostIngot = (int)advanceIngot + 1;
                        }
                        else
                        {
                            advanceCostIngot = (int)advanceIngot;
                        }
                    }
                    else
                    {
                        advanceCostIngot = 0;
                    }

                    downResouceView.IsVisval = true;
                    downResouceView.Bind(advanceCostList.ToArray());
                    tipsAdvanceUseOre.Bind(advanceCostList.ToArray());

                    // Places the tip 10 above the top of the advance panel, matching the forge
                    // tip's placement.
                    tipsAdvanceUseOre.Y = pnlDownBG.Y - tipsAdvanceUseOre.Height - 10;
                }
                #endregion
            }
            #endregion

            //武器神器
            btnViewArtifact.BindData();
        }

        /// <summary>
        /// Stacks the advance panel 30 below the bottom of the middle panel, then places its title,
        /// value rows, resource block, button and images from that new top. For example, a middle
        /// panel at Y 300 with height 470 puts the advance panel at 800.
        /// </summary>
        private void ResetDownComponent(int dis)
        {
            pnlDownBG.Y = pnlMiddleBG.Y + pnlMiddleBG.Height + 30;
            // The title image sits across the panel's top edge: half of it above, half inside.
            imgDownTitleBG.Y = pnlDownBG.Y - imgDownTitleBG.Image.Height / 2f;
            imgDownTitleFont.Y = GloFunc.Ins.Y(imgDownTitleBG, imgDownTitleFont.Image);
            imgDownShuZhiBG.Y = imgDownTitleBG.Y + imgDownTitleBG.Image.Height;
            // These offsets, 12 + 5 below the title and 50 between rows, repeat the ones used in
            // InitForm, so both places must change together.
            var coordY = imgDownTitleBG.Y + imgDownTitleBG.Image.Height + 12 + 5;
            var dis2YShuZhi = 50;
            lblXianGong.Y = coordY;
            lblFangYu.Y = coordY;
            lblShanBi.Y = coordY + dis2YShuZhi;
            lblWangZhe.Y = coordY + dis2YShuZhi;

            imgDownNeedRes.Y = imgDownShuZhiBG.Y + imgDownShuZhiBG.Image.Height + 10;
            downResouceView.Y = imgDownNeedRes.Y + imgDownNeedRes.Image.Height + 15;

            btnAdvance.Y = pnlDownBG.Y + pnlDownBG.Height - 70;

            // The shortfall label sits 30 below the button's Y, regardless of where InitForm first
            // put it.
            lblDownOreNotEnough.Y = btnAdvance.Y + 30;

            // The advanced image sits at 60% of the panel height, so it moves when BindData
            // resizes the panel.
            imgWeaponAdvanceBG.Y = pnlDownBG.Y + pnlDownBG.Height * 0.6f;
            imgWeaponAdvance.Y = imgWeaponAdvanceBG.Y + 45;
        }

        /// <summary>
        /// Sets every listed control's visibility to isshow: true shows them and false hides them.
        /// </summary>
        private void HideListComponentBase(List<ComponentBase> l, bool isshow)
        {
            foreach (var c in l)
            {
                c.IsVisval = isshow;
            }
        }

        /// <summary>
        /// Queues the non-looping level-up animation on the parent's animation queue. The callback
        /// plays the level-up sound and calls BindData so the labels pick up the new level.
        /// </summary>
        public void PlayerHeroLevelUp()
        {
            Parent.AniQueue.Append(aniLevelUp, () =>
            {
                AudioManager.Play("resources/audios/LevelUp", Vector3.zero, false, 1, null);
                BindData();
            }, null);
        }

        /// <summary>
        /// Forwards the gained points to the artifact button's own animation.
        /// </summary>
        internal void PlayUpdateAchievementAni(int addPoint)
        {
            btnViewArtifact.PlayAddArtifact(addPoint);
        }

        /// <summary>
        /// Only enables the forge button. BindData calls it first and then sets the final state by
        /// branch.
        /// </summary>
        public void SetBtnUpWeaponState()
        {
            btnUpWeapon.IsEnable = true;
        }

        /// <summary>
        /// Every child goes through here so that the shared components manager draws and updates
        /// it.
        /// </summary>
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        /// <summary>
        /// Builds the fixed layout once. Most positions depend on controls created earlier, so the
        /// creation order must be kept.
        /// </summary>
        private void InitForm()
        {
            #region 框
            var frameImg = FContent.LoadImage(baseFolder + @"提示界面底框.png");
            m_background = new C3Panel2(Parent, frameImg, 100, 100, 950);
            var w = m_background.Width;
            var h = 950;
            // Centres the form on the logical screen. With a 720 logical width and a 680-wide
            // background, X is 20. The height uses the same 950 passed to the panel.
            X = (Game.LOGIC_WIDTH - w) / 2f;
            Y = (Game.LOGIC_HEIGHT - h) / 2f;
            m_background.X = 18;
            m_background.Y = 60;
            AddChild(m_background);
            #endregion

            #region 标题
            var namebannerImg = FContent.LoadImage(baseFolder + @"标题底板.png");
            // The banner is right-aligned 25 inside the background and raised so that only 19 of
            // its height overlaps the background's top.
            var namebanner = ProgressBarExtend.CreateImage(Parent, namebannerImg, m_background.X + m_background.Width - namebannerImg.Width - 25, m_background.Y - namebannerImg.Height + 19);
            AddChild(namebanner);

            var imgTitle = FContent.LoadImage(baseFolder + @"武器强化.png");
            var imgTitleObj = ProgressBarExtend.CreateImage(Parent, imgTitle, GloFunc.Ins.X(namebanner, imgTitle) + 20, GloFunc.Ins.Y(namebanner, imgTitle));
            AddChild(imgTitleObj);
            #endregion

            //武将名字banner.png
            #region 武将名字banner.png
            var namebannerImg2 = FContent.LoadImage(baseFolder + @"武将名字banner.png");
            var namebanner2 = ProgressBarExtend.CreateImage(Parent, namebannerImg2, m_background.X + 125, m_background.Y + 45);
            AddChild(namebanner2);
            #endregion

            #region avatar panel.png
            var avatar_WeaponImg = FContent.LoadImage(baseFolder + @"avatar panel.png");
            var avatar_WeaponImg1 = ProgressBarExtend.CreateImage(Parent, avatar_WeaponImg, namebanner2.X - 85, namebanner2.Y - 65);
            AddChild(avatar_WeaponImg1);
            #endregion

            #region YellowLight.png
            var yellowLightImg = FContent.LoadImage(baseFolder + @"YellowLight.png");
            var yellowLightImg1 = ProgressBarExtend.CreateImage(Parent, yellowLightImg, avatar_WeaponImg1.X + 11, avatar_WeaponImg1.Y + 9);
            // colorImg keeps this image instance. BindData replaces its Image with the one for the
            // hero's quality.
            colorImg = yellowLightImg1;
            AddChild(yellowLightImg1);
            #endregion

            #region 武将名字
            labHeroName = ProgressBarExtend.CreateTextArea(Parent, namebanner2.X + 40, namebanner2.Y + 5);
            AddChild(labHeroName);
            #endregion

            #region 武将等级
            // The level label is centred horizontally under colorImg and placed 5 below it.
            m_labLevel = ProgressBarExtend.CreateCenterTextArea(Parent, colorImg.X + colorImg.Image.Width / 2f, colorImg.Y + colorImg.Image.Height + 5);
            m_labLevel.FontColor = levelColor;
            AddChild(m_labLevel);
            #endregion

            #region 武器突破进度条
            // These image paths are given relative to PATH_UI without baseFolder, unlike the other
            // images here.
            proAwake = ProgressBarExtend.CreateAwakeProcess(Parent, "武器强化1280/Ruby.png", "武器强化1280/Ruby_panel.png", (int)avatar_WeaponImg1.X + avatar_WeaponImg1.Image.Width + 10, (int)namebanner2.Y + namebanner2.Image.Height + 10);
            AddChild(proAwake);
            #endregion

            #region Exp .png
            var expImg = FContent.LoadImage(baseFolder + @"exp.png");
            var expImg2 = ProgressBarExtend.CreateImage(Parent, expImg, avatar_WeaponImg1.X + 15, avatar_WeaponImg1.Y + avatar_WeaponImg1.Image.Height + 15);
            AddChild(expImg2);
            
            var bgImge3 = FContent.LoadImage(baseFolder + @"进度条底.png");
            var bgImge4 = ProgressBarExtend.CreateImage(Parent, bgImge3, (int)expImg2.X + expImg2.Image.Width + 15, (int)expImg2.Y);
            AddChild(bgImge4);
            #region Exp 进度条
            proExp =ProgressBarExtend.CreateProcessBarMask(Parent, baseFolder + @"进度条.png", (int)bgImge4.X + 6,
                (int)bgImge4.Y + 4);
            // Stretches the exp bar 1.2 times vertically.
            proExp.Scale = new Vector2(1, 1.2f);
            AddChild(proExp);
            #endregion 
            #endregion


            #region 石材按钮
            var btnAuto = FContent.LoadImage(baseFolder + "CheckStones.png");
            // Uses the same image for both states, so the button looks the same when disabled.
            btnViewRes = new CButtonZoom(Parent, btnAuto, btnAuto);

            ProgressBarExtend.SetXY(btnViewRes, namebanner2.X + namebanner2.Image.Width + 170, m_background.Y + 60);

            AddChild(btnViewRes);
            #endregion

            #region 武将神器
            btnViewArtifact = new CButtonViewArtifact(Parent, ArtifactModuleTypes.UpgradeWeapon);
            ProgressBarExtend.SetXY(btnViewArtifact, btnViewRes.X - 145, btnViewRes.Y);
            AddChild(btnViewArtifact);
            #endregion

            #region 动画
            //火焰动画
            aniExpPro = new CAnimation(Parent, "flame", 16, 667, baseAniFolder, 120, 4);
            // This starting X holds only until OnUpdate moves the flame to the bar's fill edge.
            ProgressBarExtend.SetXY(aniExpPro, (int) proExp.X - 110, (int) proExp.Y - 14);
            AddChild(aniExpPro);

            //经验增长动画
            aniExpFloat = new CAnimation(Parent, "EXP", 15, 625, baseAniFolder, 120, 4);
            ProgressBarExtend.SetXY(aniExpFloat, (int) proExp.X - 40, (int) proExp.Y - 40);
            AddChild(aniExpFloat);

            //离线动画
            aniRest = new CAnimation(Parent, "Sleep", 25, 1042, baseAniFolder, 120, 4);
            ProgressBarExtend.SetXY(aniRest, 138, 34);
            AddChild(aniRest);

            //升级动画
            aniLevelUp = new CAnimation(Parent, "LevelUp", 17, 708, baseAniFolder, 120, 4);
            ProgressBarExtend.SetXY(aniLevelUp, 52, -66);
            // Kept stopped and non-looping until PlayerHeroLevelUp queues it.
            aniLevelUp.IsLoop = false;
            aniLevelUp.Stop();
            AddChild(aniLevelUp);

            //自动出战不升级
            aniStopEarnings = new CAnimation(Parent, "stop earnings", 18, 750, baseAniFolder, 120, 4);
            ProgressBarExtend.SetXY(aniStopEarnings, (int) proExp.X + 66, (int) proExp.Y - 20);
            // Starts hidden. OnUpdate decides visibility from the hero's fight state and the
            // player's ActiveType.
            aniStopEarnings.IsVisval = false;
            aniStopEarnings.PreDelay = 500;
            AddChild(aniStopEarnings);

            //出战英雄经验减半
            aniHalfEarnings = new CAnimation(Parent, "HalfEarning", 18, 750, baseAniFolder, 120, 4);
            ProgressBarExtend.SetXY(aniHalfEarnings, (int) proExp.X + 66, (int) proExp.Y - 20);
            aniHalfEarnings.IsVisval = false;
            aniHalfEarnings.PreDelay = 500;
            AddChild(aniHalfEarnings);
            #endregion

            #region  框
            var imgpnlMiddleBG = FContent.LoadImage(baseFolder + "绿色底板.png");
            // Starts at 470, the same height BindData uses for the forge state.
            pnlMiddleBG = new C3Panel2(Parent, imgpnlMiddleBG, 30, 30, 470);
            ProgressBarExtend.SetXY(pnlMiddleBG, GloFunc.Ins.X(m_background, imgpnlMiddleBG), expImg2.Y + expImg2.Image.Height + 50);
            AddChild(pnlMiddleBG);

            var imgpanelTitleBG = FContent.LoadImage(baseFolder + "stone panel.png");
            var panelTitleBG = ProgressBarExtend.CreateImage(Parent, imgpanelTitleBG, pnlMiddleBG.X + 30, pnlMiddleBG.Y - imgpanelTitleBG.Height / 2f);
            AddChild(panelTitleBG);

            var strengImg = FContent.LoadImage(baseFolder + "武器锻造.png");
            var strengImg2 = ProgressBarExtend.CreateImage(Parent, strengImg, GloFunc.Ins.X(panelTitleBG, strengImg), GloFunc.Ins.Y(panelTitleBG, strengImg));
            AddChild(strengImg2);

            // The three table rows are 40 apart. Starting at Y 400 they fall at 400, 440 and 480,
            // and the label images get small extra offsets of 2, 4 and 6.
            var tableX = (int)(pnlMiddleBG.X + 45);

            var tableStartY_Zhanli = (int)(panelTitleBG.Y + panelTitleBG.Image.Height + 20);
            var tableStartY_Scale = tableStartY_Zhanli + 40;
            var tableStartY_Level = tableStartY_Zhanli + 40 * 2;

            var tableRows = new int[]{tableStartY_Zhanli, tableStartY_Scale, tableStartY_Level};

            AddChild(ProgressBarExtend.CreateImage2(Parent, baseFolder + "战力.png", tableX, tableRows[0] + 2));
            AddChild(ProgressBarExtend.CreateImage2(Parent, baseFolder + "比例.png", tableX, tableRows[1] + 4));
            AddChild(ProgressBarExtend.CreateImage2(Parent, baseFolder + "等级.png", tableX, tableRows[2] + 6));

            var ColumnX = tableX + 57 ;
            AddChild(ProgressBarExtend.CreateImage2(Parent, baseFolder + "InformationBar.png", ColumnX, tableRows[0] + 2));
            AddChild(ProgressBarExtend.CreateImage2(Parent, baseFolder + "InformationBar.png", ColumnX, tableRows[1] + 2));
            AddChild(ProgressBarExtend.CreateImage2(Parent, baseFolder + "InformationBar.png", ColumnX, tableRows[2] + 2));

            // The arrow and after columns use fixed X values, not offsets from tableX, so moving
            // the panel does not move them.
            var ColumnX2 = 370;

            ComponentBase tempComponent;
            tempComponent = ProgressBarExtend.CreateImage2(Parent, baseFolder + "arrow.png", ColumnX2, tableRows[0] + 2);
            AddChild(tempComponent);
            // Arrows and after bars join lstMiddleHide, so at top level only the before column
            // remains.
            lstMiddleHide.Add(tempComponent);
            tempComponent = ProgressBarExtend.CreateImage2(Parent, baseFolder + "arrow.png", ColumnX2, tableRows[1] + 2);
            AddChild(tempComponent);
            lstMiddleHide.Add(tempComponent);
            tempComponent = ProgressBarExtend.CreateImage2(Parent, baseFolder + "arrow.png", ColumnX2, tableRows[2] + 2);
            AddChild(tempComponent);
            lstMiddleHide.Add(tempComponent);

            var ColumnX3 = 430;
            tempComponent = ProgressBarExtend.CreateImage2(Parent, baseFolder + "InformationBar.png", ColumnX3,
                tableRows[0] + 2);
            AddChild(tempComponent);
            lstMiddleHide.Add(tempComponent);
            tempComponent = ProgressBarExtend.CreateImage2(Parent, baseFolder + "InformationBar.png", ColumnX3,
                tableRows[1] + 2);
            AddChild(tempComponent);
            lstMiddleHide.Add(tempComponent);
            tempComponent = ProgressBarExtend.CreateImage2(Parent, baseFolder + "InformationBar.png", ColumnX3,
                tableRows[2] + 2);
            AddChild(tempComponent);
            lstMiddleHide.Add(tempComponent);

            #region 数值

            // Value text is drawn 20 into each bar, with rows 42 apart from the first row's Y.
            var columnX = ColumnX + 20;
            var rowY = tableStartY_Zhanli + 2;
            labBeforeHP = ProgressBarExtend.CreateTextArea(Parent, columnX, rowY);
            AddChild(labBeforeHP);

            labBeforeHPAddPre = ProgressBarExtend.CreateTextArea(Parent, columnX, rowY + 42);
            AddChild(labBeforeHPAddPre);

            labBeforeLevel = ProgressBarExtend.CreateTextArea(Parent, columnX, rowY + 84);
            AddChild(labBeforeLevel);

            var columnX2 = ColumnX3 + 20;//其他值的数据
            labAfterHP = ProgressBarExtend.CreateTextArea(Parent,columnX2,rowY);
            AddChild(labAfterHP);
            // Each after-value label is hidden with the middle group at top level.
            lstMiddleHide.Add(labAfterHP);

            labAfterHPAddPre = ProgressBarExtend.CreateTextArea(Parent, columnX2, rowY + 42);
            AddChild(labAfterHPAddPre);
            lstMiddleHide.Add(labAfterHPAddPre);

            labAfterLevel = ProgressBarExtend.CreateTextArea(Parent, columnX2, rowY + 84);
            AddChild(labAfterLevel);
            lstMiddleHide.Add(labAfterLevel);
            #endregion

            #region 所需材料
            // Placed 74 below the third table row.
            var needResImg2 = ProgressBarExtend.CreateImage2(Parent, baseFolder + "所需材料.png", tableX, tableRows[2] + 54 + 20);
            AddChild(needResImg2);
            lstMiddleHide.Add(needResImg2);

            middleResouceView = new CResouceCostView(Parent);
            middleResouceView.X = needResImg2.X;
            middleResouceView.Y = needResImg2.Y + needResImg2.Image.Height + 10;
            // Cells are 130 by 50 in four columns, and the drawn area is 520 by 100, which holds
            // two rows of four.
            middleResouceView.ColumnShowCount = 4;
            middleResouceView.DataSize = new Vector2(130, 50);
            middleResouceView.DrawSize = new Vector2(130 * 4, 50 * 2);
            AddChild(middleResouceView);
            lstMiddleHide.Add(middleResouceView);


            #endregion
            #endregion

            #region 已经满级图片
            // Created hidden. BindData centres them again on the shrunken middle panel at top
            // level.
            imgWeaponFullLevelBG = ProgressBarExtend.CreateImage(Parent,
                FContent.LoadImage(baseFolder + "line.png"),
                pnlMiddleBG.X + pnlMiddleBG.Width / 2f - 20, pnlMiddleBG.Y + pnlMiddleBG.Height / 2f - 40);
            AddChild(imgWeaponFullLevelBG);
            imgWeaponFullLevel = ProgressBarExtend.CreateImage(Parent,
               FContent.LoadImage(baseFolder + "装备已满级.png"),
               imgWeaponFullLevelBG.X + 60, imgWeaponFullLevelBG.Y + 45);
            AddChild(imgWeaponFullLevel);
            imgWeaponFullLevelBG.IsVisval = false;
            imgWeaponFullLevel.IsVisval = false;
            #endregion

            #region 战力提升来源说明
            var imgTip = FContent.LoadImage(baseFolder + "按下提示文字底.png");
            tipsUpUseOre = new CUseOre(Parent);
            // Centred horizontally on the background. Its Y is set in BindData after binding, once
            // its height is known.
            tipsUpUseOre.X = m_background.X + m_background.Width / 2f - tipsUpUseOre.Width / 2f;
            tipsUpUseOre.IsVisval = false;
            tipsUpUseOre.SetBG(imgTip, 10);
            // A high LayerDepth so the tip draws above the panels it covers.
            tipsUpUseOre.LayerDepth = 200;
            AddChild(tipsUpUseOre);
            // Covers the whole middle panel so a press anywhere on it can bring up the forge tip.
            hitUpUseOre = ProgressBarExtend.CreateHitArea(Parent, pnlMiddleBG.X, pnlMiddleBG.Y, pnlMiddleBG.Width, pnlMiddleBG.Height); 
            AddChild(hitUpUseOre);
            #endregion

            #region 强化按钮
            var btnUpWN = FContent.LoadImage(baseFolder + @"ForgingButton.png");
            var btnUpWG = FContent.LoadImage(baseFolder + "ForgingButton_Grey.png");
            btnUpWeapon = new CButtonZoom(Parent, btnUpWN, btnUpWG){GuidName = "锻造"};
            // Placed 420 into the panel and 70 above its bottom. BindData sets Y again after the
            // height changes.
            ProgressBarExtend.SetXY(btnUpWeapon, pnlMiddleBG.X + 420, pnlMiddleBG.Y + pnlMiddleBG.Height - 70);
            AddChild(btnUpWeapon);
            lstMiddleHide.Add(btnUpWeapon);
            #endregion

            #region 强化时候，材料不足提示
            // Starts visible with fixed text. BindData hides it unless a forge resource is short.
            lblMiddleOreNotEnough = new CCenterTextArea(Parent,110);
            ProgressBarExtend.SetXY(lblMiddleOreNotEnough, pnlMiddleBG.X + pnlMiddleBG.Width / 2f, pnlMiddleBG.Y + pnlMiddleBG.Height - 50);
            lblMiddleOreNotEnough.FontColor = Color.red;
            lblMiddleOreNotEnough.Text = Lang.Trans("当前材料不足!");
            AddChild(lblMiddleOreNotEnough);
            lstMiddleHide.Add(lblMiddleOreNotEnough);
            #endregion
           
            #region 武器进阶
            var imgpnlDownBG = FContent.LoadImage(baseFolder + "绿色底板.png");
            // Starts 500 high, but BindData always sets it to 163 or 400.
            pnlDownBG = new C3Panel2(Parent, imgpnlDownBG, 30, 30, 500);
            ProgressBarExtend.SetXY(pnlDownBG, GloFunc.Ins.X(m_background, imgpnlDownBG), pnlMiddleBG.Y + pnlMiddleBG.Height + 30);
            AddChild(pnlDownBG);
            
            #region 武器进阶标题
            var imgpanelTInfoBG = FContent.LoadImage(baseFolder + "stone panel.png");
            imgDownTitleBG = ProgressBarExtend.CreateImage(Parent, imgpanelTInfoBG, pnlDownBG.X + 30, pnlDownBG.Y - imgpanelTInfoBG.Height / 2f);
            AddChild(imgDownTitleBG);

            var strengInfoImg = FContent.LoadImage(baseFolder + "武器进阶.png");
            imgDownTitleFont = ProgressBarExtend.CreateImage(Parent, strengInfoImg, GloFunc.Ins.X(imgDownTitleBG, strengInfoImg), GloFunc.Ins.Y(imgDownTitleBG, strengInfoImg));
            AddChild(imgDownTitleFont);

            #endregion
            // The four advance values form a two-by-two grid, 120 apart horizontally and 50 apart
            // vertically.
            var columnX3 = imgDownTitleBG.X + 55; //需要显示的属性列X
            var rowY3 = imgDownTitleBG.Y + imgDownTitleBG.Image.Height + 12+5;
            var rowY3Desc = 50;


            var imgLayoutShuZhi = FContent.LoadImage(baseFolder + "数值.png");
            imgDownShuZhiBG = ProgressBarExtend.CreateImage(Parent,imgLayoutShuZhi, pnlDownBG.X + 30, imgDownTitleBG.Y + imgDownTitleBG.Image.Height);
           
            AddChild(imgDownShuZhiBG);

            lblXianGong = ProgressBarExtend.CreateTextArea(Parent,columnX3, rowY3);
            AddChild(lblXianGong);

            lblFangYu = ProgressBarExtend.CreateTextArea(Parent, columnX3+120, rowY3);
            AddChild(lblFangYu);

            lblShanBi = ProgressBarExtend.CreateTextArea(Parent, columnX3, rowY3+ rowY3Desc);
            AddChild(lblShanBi);

            lblWangZhe = ProgressBarExtend.CreateTextArea(Parent, columnX3 + 120, rowY3 + rowY3Desc);
            AddChild(lblWangZhe);

            // Placed at a fixed offset within the advance panel. It wraps in a 160-wide column and
            // shows only in the forge state.
            lblNotice40LevelCanDo = ProgressBarExtend.CreateTextArea(Parent, pnlDownBG.X + 415, pnlDownBG.Y + 30);
            lblNotice40LevelCanDo.FontColor = new Color(0xff / 255f, 0xf5 / 255f, 0x83 / 255f);
            lblNotice40LevelCanDo.Width = 160;
            lblNotice40LevelCanDo.AllowMultiLine = true;
            lblNotice40LevelCanDo.AutoWidth = false;
            lblNotice40LevelCanDo.LineSpan = 8;
            lblNotice40LevelCanDo.Text = Lang.Trans("武器40级后可进行进阶操作");
            AddChild(lblNotice40LevelCanDo);


            // The need-resource header, resource view and shortfall label form lstDownHide. The
            // advance button and values are not in that list.
            imgDownNeedRes = ProgressBarExtend.CreateImage2(Parent, baseFolder + "所需材料.png", imgDownShuZhiBG.X, imgDownShuZhiBG.Y + imgDownShuZhiBG.Image.Height + 10);
            AddChild(imgDownNeedRes);
            lstDownHide.Add(imgDownNeedRes);

            downResouceView = new CResouceCostView(Parent);
            downResouceView.X = imgDownNeedRes.X;
            downResouceView.Y = imgDownNeedRes.Y + imgDownNeedRes.Image.Height + 15;
            downResouceView.ColumnShowCount = 4;
            downResouceView.DataSize = new Vector2(130, 50);
            downResouceView.DrawSize = new Vector2(130 * 4, 50 * 2);
            AddChild(downResouceView);
            lstDownHide.Add(downResouceView);


            #region 进阶时候，材料不足提示
            lblDownOreNotEnough = new CCenterTextArea(Parent,110);
            // This first Y is replaced by ResetDownComponent, which puts the label 30 below the
            // advance button.
            ProgressBarExtend.SetXY(lblDownOreNotEnough, pnlDownBG.X + pnlDownBG.Width / 2f, downResouceView.Y + downResouceView.DrawSize.y - 30);
            lblDownOreNotEnough.FontColor = Color.red;
            lblDownOreNotEnough.Text = Lang.Trans("当前材料不足!");
            AddChild(lblDownOreNotEnough);
            lstDownHide.Add(lblDownOreNotEnough);
            #endregion

            #region 进阶时候，弹出飘框
            imgTip = FContent.LoadImage(baseFolder + "按下提示文字底.png");
            // Built like the forge tip and centred on the background. Its Y is set in BindData.
            tipsAdvanceUseOre = new CUseOre(Parent);
            tipsAdvanceUseOre.X = m_background.X + m_background.Width / 2f - tipsAdvanceUseOre.Width / 2f;
            tipsAdvanceUseOre.IsVisval = false;
            tipsAdvanceUseOre.SetBG(imgTip, 10);
            tipsAdvanceUseOre.LayerDepth = 200;
            AddChild(tipsAdvanceUseOre);
            // Covers the advance panel. BindData fits it again whenever the panel is resized.
            hitAdvanceUseOre = ProgressBarExtend.CreateHitArea(Parent, pnlDownBG.X, pnlDownBG.Y, pnlDownBG.Width, pnlDownBG.Height);
            AddChild(hitAdvanceUseOre);
            #endregion

            #region 进阶按钮
            var btnUpWN2 = FContent.LoadImage(baseFolder + "进阶.png");
            var btnUpWG2 = FContent.LoadImage(baseFolder + "进阶灰色.png");
            // The advance button is not in lstDownHide. BindData and OnUpdate set its visibility
            // and enabled state directly.
            btnAdvance = new CButtonZoom(Parent, btnUpWN2, btnUpWG2);
            ProgressBarExtend.SetXY(btnAdvance, pnlDownBG.X + 420, pnlDownBG.Y + pnlDownBG.Height - 70);
            AddChild(btnAdvance);
            #endregion

            #region 武器进阶
            // Shares its X with the full-level image. Its Y follows the advance panel at 60% of
            // its height.
            imgWeaponAdvanceBG = ProgressBarExtend.CreateImage(Parent,
                FContent.LoadImage(baseFolder + "line.png"),
                imgWeaponFullLevelBG.X, pnlDownBG.Y + pnlDownBG.Height * 0.6f);
            AddChild(imgWeaponAdvanceBG);
            imgWeaponAdvance = ProgressBarExtend.CreateImage(Parent,
               FContent.LoadImage(baseFolder + "武器已进阶.png"),
               imgWeaponAdvanceBG.X + 60, imgWeaponAdvanceBG.Y + 45);
            AddChild(imgWeaponAdvance);
            imgWeaponAdvanceBG.IsVisval = false;
            imgWeaponAdvance.IsVisval = false;
            #endregion

            #endregion

            #region 关闭按钮
            var btnAutoCon = FContent.LoadImage(baseFolder + "BackButton.png");
            btnClose = new CButtonZoom(Parent,btnAutoCon,btnAutoCon);
            btnClose.GuidName = "返回";
            // Sits near the bottom-left of the background, its centre 10 above the bottom edge.
            ProgressBarExtend.SetXY(btnClose, m_background.X + 50, m_background.Y + m_background.Height - btnAutoCon.Height / 2f - 10);
              AddChild(btnClose);
            #endregion
        }
    }
}

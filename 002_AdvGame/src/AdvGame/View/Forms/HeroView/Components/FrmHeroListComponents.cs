/*
 * Draws three hero-list widgets: a resource-cost list, a card that can be toggled for batch
 * removal, and a zoomable hero profile card. CUseOre draws one row per bound resource, showing the
 * cost in a warning colour when the amount held is below it. RemoveHeroInfo and CHeroInfo each
 * keep their child widgets in a SubComponentManager and pass draw and update calls on to it. Hero
 * data goes in through BindHero or the Hero setter. CHeroInfo also re-reads its hero on every
 * update so the labels, buttons and animations follow changes made elsewhere.
 */
using System;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using Adventure.Client.Controller.Hero;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using DogSE.Library.Log;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.HeroView.Components
{
    /// <summary>
    /// A single-column data list whose rows come from m_resouce; the base list calls GetDataLength
    /// and DrawData, and Height stays 0 until Bind sizes the list.
    /// </summary>
    class CUseOre : CDataListView
    {
        /// <summary>
        /// Label text is measured once here so each row draw can advance the pen position without
        /// measuring again.
        /// </summary>
        private string needOreText;
        private float needOreTextWidth;
        private string useOreText;
        private float useOreTextWidth;

        /// <summary>
        /// Never null: the constructor starts it empty and Bind swaps a null argument for an empty
        /// array, so GetDataLength can always read Length.
        /// </summary>
        private CResouceCostView.Resouce[] m_resouce;

        public CUseOre(FrmBase parent)
            : base(parent)
        {
            m_resouce = new CResouceCostView.Resouce[0];
            // The lambda reads the field when it is called, so a later Bind changes the row count
            // without registering the delegate again.
            GetDataLength = () => { return m_resouce.Length; };
            DrawData = DrawResource;
            ColumnShowCount = 1;
            needOreText = Lang.Trans("需要：");
            needOreTextWidth = FGraphics.MeasureString(needOreText, null).x;
            useOreText = Lang.Trans("拥有：");
            useOreTextWidth = FGraphics.MeasureString(useOreText, null).x;
            Width = 560;
        }

        public int LayerDepth { get; set; }

        /// <summary>
        /// Icons are drawn at half size; the same factor gives the text offset in DrawResource.
        /// </summary>
        private Vector2 scaleSize = new Vector2(0.5f, 0.5f);
        private void DrawResource(FGraphics g, float x, float y, int index)
        {
            // An out-of-range index is logged and the row is skipped rather than throwing.
            if (index < 0 || index >= m_resouce.Length)
            {
                Logs.Error(string.Format("resouce error index {0} length {1}", index, m_resouce.Length));
                return;
            }

            CResouceCostView.Resouce resouce = m_resouce[index];
            g.Draw(resouce.Image, x, y, scale: scaleSize, layerDepth: LayerDepth);

            Color drawColor = Color.white;
            // Only a strict shortfall turns the cost red: with Cost 5, a Current of 4 is red and a
            // Current of 5 stays white.
            if (resouce.Current < resouce.Cost)
            {
                drawColor = ProgressBarExtend.GetColor(DefaultColor.资源不足红色);
            }

            // Text starts just right of the scaled icon; a 64-pixel-wide icon puts the name at x +
            // 32.
            float left = resouce.Image.Width * scaleSize.x;

            float top = y + 10;
            var hPos = x + left;
            g.Text(resouce.ResouceName, hPos, top, layerDepth: LayerDepth);
            // The name gets a fixed 100-pixel column and the cost a fixed 40-pixel one, so long
            // names or large numbers can run into the next label.
            hPos += 100;

            g.Text(needOreText, hPos, top, layerDepth: LayerDepth);
            hPos += needOreTextWidth;

            g.Text(resouce.Cost.ToString(), hPos, top, drawColor, layerDepth: LayerDepth);
            hPos += 40;

            g.Text(useOreText, hPos, top, layerDepth: LayerDepth);
            hPos += useOreTextWidth;

            // The held amount always uses the default text colour; only the cost changes colour.
            g.Text(resouce.Current.ToString(), hPos, y + 10, layerDepth: LayerDepth);
        }

        /// <summary>
        /// Loads an icon for each resource and stores it on that resource object, so the caller's
        /// array items are changed and DrawResource can use Image directly.
        /// </summary>
        public void Bind(CResouceCostView.Resouce[] resouces)
        {
            if (resouces == null)
            {
                Logs.Error("resouce view bind resouce is null.");
                resouces = new CResouceCostView.Resouce[0];
            }

            m_resouce = resouces;

            foreach (var res in m_resouce)
            {
                FImage image = FContent.LoadIcon(res.ResouceId, IconType.Normal);
                res.Image = image;
            }

            // Rows are 40 pixels high plus 20 pixels of padding; three resources give a height of
            // 140.
            Height = resouces.Length * 40 + 20;
            DataSize = new Vector2(560, 40);
            DrawSize = new Vector2(560, Height);
        }

        public float Width { get; set; }

        public float Height { get; set; }

        private FImage backImage;
        private int filletSize;

        /// <summary>
        /// The image is drawn as a nine-slice grid that uses the same fillet size for all four
        /// corners.
        /// </summary>
        public void SetBG(FImage image, int filletsize)
        {
            backImage = image;
            filletSize = filletsize;
        }

        protected override void OnDraw(FGraphics g)
        {
            if (backImage != null)
            {
                // The background is placed at the parent offset plus this list's own offset,
                // starts 10 pixels higher and is 10 pixels taller. It is drawn before base.OnDraw,
                // so the rows are drawn over it.
                g.GridDraw(backImage, Parent.X + X, Parent.Y + Y - 10, filletSize, filletSize, filletSize, filletSize, Width, Height + 10, LayerDepth);
            }
            base.OnDraw(g);
        }
    }

    /// <summary>
    /// Card for batch selection; its selected state is held only as the visibility of the check
    /// image.
    /// </summary>
    class RemoveHeroInfo : ComponentBase
    {
        private SubComponentManager components;
        private CImage imgColor;
        private CImage imgIsSelect;
        private CTextArea labName;
        private CTextArea labLevel;
        private CTextArea labHP;

        /// <summary>
        /// Hex byte values are divided by 255 because Unity Color channels run from 0 to 1.
        /// </summary>
        Color fontColor = new Color(0x58 / 255f, 0x4e / 255f, 0x2a / 255f);

        private string baseFolder = FContent.PATH_UI + "批量解雇/";
        public RemoveHeroInfo(FrmBase parent)
            : base(parent)
        {
            // The manager must exist before InitComponent, because every AddChild call goes into
            // it.
            components = new SubComponentManager(this);
            InitComponent();
        }

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        private void InitComponent()
        {
            var baseImage = ProgressBarExtend.CreateImage2(Parent, baseFolder + "heropanel.png");
            AddChild(baseImage);
            imgColor = new CImage(Parent);
            imgColor.SetXY(19, 14);
            AddChild(imgColor);
            labName = ProgressBarExtend.CreateTextArea(Parent, 130, 22, 110);
            labName.FontColor = fontColor;
            AddChild(labName);

            labLevel = ProgressBarExtend.CreateTextArea(Parent, 130, 58, 110);
            labLevel.FontColor = fontColor;
            AddChild(labLevel);

            labHP = ProgressBarExtend.CreateTextArea(Parent, 130, 86, 110);
            labHP.FontColor = fontColor;
            AddChild(labHP);

            AddChild(ProgressBarExtend.CreateImage2(Parent, baseFolder + "small.png", 250, 10));

            // Starts hidden, so a new card is unselected.
            imgIsSelect = ProgressBarExtend.CreateImage2(Parent, baseFolder + "打开.png", 244, -18);
            imgIsSelect.IsVisval = false;
            AddChild(imgIsSelect);

            // The hit area reaches 10 pixels past each side of the check image and 20 pixels below
            // it. It is added as a separate child so the card can still be clicked while the check
            // image is hidden.
            var hitSelect = ProgressBarExtend.CreateHitArea(Parent, imgIsSelect.X - 10, imgIsSelect.Y,
                                                          imgIsSelect.Image.Width + 20, imgIsSelect.Image.Height + 20);
            hitSelect.Click += hitSelect_Click;
            AddChild(hitSelect);
        }

        private void hitSelect_Click(object sender, EventArgs e)
        {
            IsSelectHero = !IsSelectHero;
        }

        public Hero Hero { get; private set; }
        /// <summary>
        /// Fills the labels and quality frame from the hero. The hero is dereferenced without a
        /// null check, so a null argument throws.
        /// </summary>
        public void BindHero(Hero hero)
        {
            Hero = hero;
            labName.Text = hero.Name;
            labLevel.Text = Lang.TransFormat("LV {0}", hero.Level);
            labHP.Text = Lang.TransFormat("战力 {0}", hero.HP);

            var imgColorStr = HeroViewExtend.GetQualityTypePng(hero.Quality);
            // An unknown quality gives no file name, and the frame image is then cleared instead
            // of keeping the previous one.
            if (imgColorStr != null)
            {
                imgColor.Image = FContent.LoadImage(baseFolder + imgColorStr);
            }
            else
            {
                imgColor.Image = null;
            }
            // Removes the sprite from any earlier binding so rebinding does not stack portraits;
            // the new sprite sits at 66, 98 relative to the frame origin at 19, 14.
            components.RemoveByType(typeof(FSprite));
            FSprite sprite = FSprite.CreateSpriteByID(hero.IconId, Parent);
            sprite.SetXY(imgColor.X + 47, imgColor.Y + 84);
            sprite.IsSplashGold = hero.HeroTemplate.QualityType == QualityType.SplashGold;
            AddChild(sprite);
        }

        /// <summary>
        /// Reads and writes the check image's visibility directly, so the selection state and what
        /// is drawn cannot drift apart.
        /// </summary>
        public bool IsSelectHero
        {
            get { return imgIsSelect.IsVisval; }
            set { imgIsSelect.IsVisval = value; }
        }
    }

    /// <summary>
    /// Clickable profile card; a click opens the hero info form for the bound hero.
    /// </summary>
    public class CHeroInfo : CButtonZoom
    {
        private static readonly string baseFolder = FContent.PATH_UI + "成员列表/";
        private static readonly string baseAniFolder = FContent.PATH_UI + "成员动画/";
        private SubComponentManager components;

        private Hero m_Hero;
        private FImage m_background;
        private CTextArea m_labName;
        private CTextArea m_labHP;
        private CCenterTextArea m_labLevel;
        private CProgressBarMask m_proExp;
        private CTextArea m_labWeapon;
        private CCenterTextArea m_labIndex;
        private CButtonZoom m_btnWork;
        private CButtonZoom m_btnRest;
        private CStartProgressBar m_startProgressBar;
        private FSprite m_sprite;
        private CImage imgPlayerBG;
        private CImage colorImg;
        private CImage imgCanWeaponUp;

        Color nameColor = new Color(0x4f / 255f, 0x49 / 255f, 0x30 / 255f);
        Color levelColor = new Color(1, 230 / 255f, 136 / 255f);

        /// <summary>
        /// The base button loads the panel image, and InitComponent loads it again into
        /// m_background, which OnDraw uses as the scaling pivot.
        /// </summary>
        public CHeroInfo(FrmBase frm)
            : base(frm, FContent.LoadImage(baseFolder + "PersonalProfilePanel.png"))
        {
            components = new SubComponentManager(this);
            InitComponent();
            InitZoomInfo();
            this.Click += CHeroInfo_Click;
        }

        void CHeroInfo_Click(object sender, EventArgs e)
        {
            Parent.Game.FrmHeroInfo.Show(Hero, false);
        }

        /// <summary>
        /// Both the work and rest buttons use this handler, and it checks IsOutFight at click time:
        /// a hero that is out goes to Rest, and any other hero goes to Work.
        /// </summary>
        void OnBtnWorkClick(object sender, EventArgs e)
        {

            if (m_Hero.IsOutFight)
            {
                GameCenter.Controller.Hero.Rest(m_Hero.HeroId);
            }
            else
            {
                GameCenter.Controller.Hero.Work(m_Hero.HeroId);
            }
        }

        /// <summary>
        /// Refreshes only name, quality frame, level and index; stats, buttons and animations are
        /// refreshed every frame in OnUpdate.
        /// </summary>
        public void RefreshHeroData()
        {
            if (m_Hero == null)
            {
                return;
            }

            m_labName.Text = m_Hero.Name;
            var imgColorStr = HeroViewExtend.GetQualityTypePng(m_Hero.Quality);
            if (imgColorStr != null)
            {
                colorImg.Image = FContent.LoadImage(baseFolder + imgColorStr);
            }
            else
            {
                colorImg.Image = null;
            }
            m_labLevel.Text = string.Format("LV {0}", m_Hero.Level);
            m_labIndex.Text = m_Hero.Index.ToString();
        }

        /// <summary>
        /// Each call subscribes the Done handler and stores the callback; a second call before Done
        /// replaces the stored callback.
        /// </summary>
        public void PlayLevelUp(Action onFinish=null)
        {
            AudioManager.Play("resources/audios/LevelUp", Vector3.zero, false, 1, null);
            aniLevelUp.Play();
            this.aniLevelUp.Done += aniLevelUp_Done;
            aniLevelUpFinish = onFinish;
        }

        private Action aniLevelUpFinish;

        public void PlayerHeroOutfight()
        {
            if (m_sprite != null)
            {
                m_sprite.MakeJump(900, 3, 0, 200);
            }
        }

        /// <summary>
        /// Hides the animation and unsubscribes before running the callback, so a later PlayLevelUp
        /// starts from a clean subscription.
        /// </summary>
        void aniLevelUp_Done(object sender, EventArgs e)
        {
            aniLevelUp.IsVisval = false;
            this.aniLevelUp.Done -= aniLevelUp_Done;
            if (aniLevelUpFinish != null)
            {
                aniLevelUpFinish();
            }
        }

        private CAnimation aniExpPro;
        private CAnimation aniExpFloat;
        private CAnimation aniStopEarnings;
        private CAnimation aniHalfEarnings;
        private CAnimation aniRest;
        private CAnimation aniLevelUp;

        /// <summary>
        /// Reads the hero every frame; with no hero bound, only the children and the base are
        /// updated.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            if (m_Hero != null)
            {
                m_labLevel.Text = string.Format("LV {0}", m_Hero.Level);
                m_labHP.Text = string.Format("{0} {1}", Lang.Trans("战力"), m_Hero.HP);
                string value = string.Empty;
                if (m_Hero.IsPlayer)
                {
                    // The weapon level is shown against a fixed cap of 10 for the player's own
                    // hero and against the WeaponCost template count for other heroes.
                    value = string.Format("{0}  {1}/{2}", Lang.Trans("武器等级"), m_Hero.WeaponLevel, 10);
                }
                else
                {
                    value = string.Format("{0}  {1}/{2}", Lang.Trans("武器等级"), m_Hero.WeaponLevel, Templates.WeaponCost.Count);
                }
                m_labWeapon.Text = value;
                // The upgrade or awaken hint is recalculated only on every 15th frame, to limit
                // calls into the hero list form.
                if (Time.frameCount % 15 == 0)
                {
                    imgCanWeaponUp.IsVisval = Parent.Game.FrmHeroList.CanShowWeaponUpHint(m_Hero) || Parent.Game.FrmHeroList.CanShowHeroAwakeHint(m_Hero);
                }
                m_startProgressBar.CurrentValue = m_Hero.AwakeCount;
                m_startProgressBar.MaxValue = m_Hero.HeroTemplate.AwakeCount;
                m_proExp.Value = m_Hero.GetHeroExpPre();
                // Rest and work share a position, and exactly one of them is visible and enabled
                // at a time, depending on IsOutFight.
                m_btnRest.IsVisval = m_Hero.IsOutFight;
                m_btnRest.IsEnable = m_Hero.IsOutFight;
                m_btnWork.IsVisval = !m_Hero.IsOutFight;
                m_btnWork.IsEnable = !m_Hero.IsOutFight;
                aniRest.IsVisval = !m_Hero.IsOutFight;
                // True unless the player's ActiveType is NoHP; the experience effects play only
                // for heroes that are out while it holds.
                var isHero = GameCenter.Controller.Model.Player.ActiveType != ActiveType.NoHP;
                aniExpFloat.IsVisval = m_Hero.IsOutFight && isHero;
                if (aniExpFloat.IsVisval)
                {
                    // Follows the fill edge: with the bar at x 224, Value 0.5 and MaxWidth 200,
                    // the effect sits at 224 − 10 + 100 = 314.
                    aniExpFloat.X = m_proExp.X - 10 + m_proExp.Value * m_proExp.MaxWidth;
                }
                aniExpPro.IsVisval = m_Hero.IsOutFight && isHero;
                if (aniExpPro.IsVisval)
                {
                    aniExpPro.X = m_proExp.X - 70 + m_proExp.Value * m_proExp.MaxWidth;
                }

                // NoHP and Half each show their own earnings animation for a hero that is out;
                // under any other ActiveType both stay hidden.
                aniStopEarnings.IsVisval = m_Hero.IsOutFight && GameCenter.Controller.Model.Player.ActiveType == ActiveType.NoHP;
                aniHalfEarnings.IsVisval = m_Hero.IsOutFight && GameCenter.Controller.Model.Player.ActiveType == ActiveType.Half;
            }
            components.Update(milliseconds);
            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g);
            // While zoomed, children are scaled around the panel centre, and g.Scale is restored
            // afterwards so later drawing is not scaled.
            if (CurrentScale != 1)
            {
                float saveScale = g.Scale;
                g.Scale = CurrentScale;
                components.ScaleDraw(g, m_background.Width / 2f, m_background.Height / 2f, CurrentScale);
                g.Scale = saveScale;
            }
            else
            {
                components.Draw(g);
            }
        }
        public Hero Hero
        {
            get { return m_Hero; }
            // Assigning null stores null but keeps the previous sprite and frames. A non-null hero
            // replaces the sprite and sets the leader frame, which is cleared for any hero that is
            // not the player.
            set
            {
                m_Hero = value;
                if (m_Hero != null)
                {
                    if (m_sprite != null)
                    {
                        components.Remove(m_sprite);
                    }
                    m_sprite = FSprite.CreateSpriteByID(m_Hero.IconId, Parent);
                    m_sprite.SetXY(70, 100);
                    AddChild(m_sprite);

                    m_sprite.IsSplashGold = m_Hero.HeroTemplate.QualityType == QualityType.SplashGold;

                    FImage img = null;
                    if (m_Hero.IsPlayer)
                    {
                        img = FContent.LoadImage(baseFolder + "LeadFrame.png");
                    }
                    imgPlayerBG.Image = img;

                    RefreshHeroData();
                }
            }
        }

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        private void InitZoomInfo()
        {
            // Turns off press zoom and caps the scale at 1, so the card does not grow when
            // clicked.
            IsPressScale = false;
            MaxScaleRate = 1.0f;
        }

        private void InitComponent()
        {
            m_background = FContent.LoadImage(baseFolder + "PersonalProfilePanel.png");
            FImage btnImage = FContent.LoadImage(baseFolder + "BattleButton.png");
            m_btnWork = new CButtonZoom(Parent, btnImage)
                {
                    GuidName = "出战"
                };
            m_btnWork.SetXY(496, 92);
            // The hit bounds extend 20 pixels past each edge of the button image.
            m_btnWork.Bounds = new Rect(-20, -20, btnImage.Width + 40, btnImage.Height + 40);
            m_btnWork.Click += OnBtnWorkClick;
            AddChild(m_btnWork);

            imgPlayerBG = ProgressBarExtend.CreateImage(Parent, null, 0, -6);
            AddChild(imgPlayerBG);

            colorImg = ProgressBarExtend.CreateImage(Parent, null, 17, 17);
            AddChild(colorImg);
            
            imgCanWeaponUp = ProgressBarExtend.CreateImage(Parent, FContent.LoadImage(FContent.PATH_UI + "成就/hint.png"), 105, 16);
            AddChild(imgCanWeaponUp);
            imgCanWeaponUp.IsVisval = false;

            FImage btnRestImage = FContent.LoadImage(baseFolder + "RestButton.png");
            m_btnRest = new CButtonZoom(Parent, btnRestImage)
            {
                GuidName = "休息"
            };
            m_btnRest.SetXY(496, 92);
            // Uses the work button image's size, so both buttons share the same enlarged hit area
            // at the same spot.
            m_btnRest.Bounds = new Rect(-20, -20, btnImage.Width + 40, btnImage.Height + 40);
            m_btnRest.Click += OnBtnWorkClick;
            AddChild(m_btnRest);

            m_labName = ProgressBarExtend.CreateTextArea(Parent, 132, 24, 110);
            m_labName.FontColor = nameColor;
            AddChild(m_labName);
            AddChild(ProgressBarExtend.CreateImage2(Parent, baseFolder + "fighting.png", 132, 60));
            m_labHP = ProgressBarExtend.CreateTextArea(Parent, 174, 64, 110);
            m_labHP.FontColor = nameColor;
            AddChild(m_labHP);
            m_labLevel = ProgressBarExtend.CreateCenterTextArea(Parent, 66, 124, 110);
            m_labLevel.FontColor = levelColor;
            AddChild(m_labLevel);
            m_proExp = ProgressBarExtend.CreateProcessBarMask(Parent, baseFolder + "Progress.png", 224, 122);
            AddChild(m_proExp);
            m_labWeapon = ProgressBarExtend.CreateTextArea(Parent, 380, 64, 110);
            m_labWeapon.FontColor = nameColor;
            AddChild(m_labWeapon);
            m_startProgressBar = ProgressBarExtend.CreateAwakeProcess(Parent, "成员列表/Ruby.png", "成员列表/Ruby_panel.png", 352, 24);
            AddChild(m_startProgressBar);

            m_labIndex = ProgressBarExtend.CreateCenterTextArea(Parent, 604, 28, 110);
            AddChild(m_labIndex);

            aniExpPro = new CAnimation(Parent, "flame", 16, 667, baseAniFolder, 120, 4);
            // This is only the starting position; OnUpdate moves X along the bar's fill.
            aniExpPro.SetXY((int)m_proExp.X - 70, (int)m_proExp.Y - 16);
            this.AddChild(aniExpPro);

            aniExpFloat = new CAnimation(Parent, "EXP", 15, 625, baseAniFolder, 120, 4);
            aniExpFloat.SetXY((int)m_proExp.X - 10, (int)m_proExp.Y - 60);
            this.AddChild(aniExpFloat);

            aniRest = new CAnimation(Parent, "Sleep", 25, 1042, baseAniFolder, 120, 4);
            aniRest.Scale = new Vector2(1.5f, 1.5f);
            aniRest.SetXY(76, -14);
            this.AddChild(aniRest);

            aniLevelUp = new CAnimation(Parent, "LevelUp", 17, 708, baseAniFolder, 120, 4);
            aniLevelUp.SetXY(0, -90);
            // The level-up effect plays once and stays stopped until PlayLevelUp starts it.
            aniLevelUp.IsLoop = false;
            aniLevelUp.Stop();
            this.AddChild(aniLevelUp);

            aniStopEarnings = new CAnimation(Parent, "stop earnings", 18, 750, baseAniFolder, 120, 4);
            aniStopEarnings.SetXY((int)m_proExp.X + 40, (int)m_proExp.Y - 20);
            // The earnings animations start hidden, and OnUpdate shows them according to the
            // player's ActiveType.
            aniStopEarnings.IsVisval = false;
            aniStopEarnings.PreDelay = 500;
            this.AddChild(aniStopEarnings);

            aniHalfEarnings = new CAnimation(Parent, "HalfEarning", 18, 750, baseAniFolder, 120, 4);
            aniHalfEarnings.SetXY((int)m_proExp.X + 40, (int)m_proExp.Y - 20);
            aniHalfEarnings.IsVisval = false;
            aniHalfEarnings.PreDelay = 500;
            this.AddChild(aniHalfEarnings);
        }
    }
}

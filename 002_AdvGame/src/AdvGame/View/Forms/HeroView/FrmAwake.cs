/*
 * Shows a centred confirmation dialog for awakening one hero: it lists the money and statue cost
 * for the hero's next awake step, and it enables the awake button only when the player can afford
 * it and the hero is at least level 30. SetData stores the hero, and OnShowed binds it through
 * BindHero. The awake button sends a request to the hero controller. The controller's AwakeReturn
 * event then either rebinds and closes the dialog or floats the failure text. All child controls
 * are held in one FormComponentManager, which the form updates and draws.
 */
using System;
using System.Linq;
using UnityEngine;
using Adventure.Client.Logic.Controller.Hero;
using Adventure.Client;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using Adventure.Client.Entity.Character;
using DogSE.Library.Util;
using AdvGame.FScene.Content;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Fight;
using Adventure.Client.Utils;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Common;
using AdvGame.View.Forms.HeroView.Components;

namespace AdvGame.View.Forms.HeroView
{
    /// <summary>
    /// Top-level modal form; it needs SetData before it is shown, because OnShowed dereferences
    /// m_hero.
    /// </summary>
    class FrmAwake :FrmRecordClient
    {
        CImage m_background;
        Hero m_hero;
        #region 控件变量
        CTextArea m_labCanAwake; //30级可以觉醒
        CTextArea m_labAwakeDescription;//觉醒确认框描述
        CImage imgMoney;
        CTextArea m_labCostMoney;
        CImage imgStaute;
        CTextArea labStatueTitle;
        CTextArea m_labCostStatue;
        CButtonZoom m_btnAwake;
        CButtonZoom m_btnClose;

        FormComponentManager components = new FormComponentManager();
        #endregion
        /// <summary>
        /// Image folder for this form's art, also reported through UsingImageRoot.
        /// </summary>
        string baseFolder = FContent.PATH_UI + "觉醒1280/";
        public FrmAwake(Game game)
            : base(game)
        {
            // InitForm must run first: it creates both buttons wired below and the background
            // whose size centres the form.
            InitForm();
            m_btnAwake.Click += OnbtnAwakeClick;
            m_btnClose.Click += OnbtnCloseClick;
            GameCenter.Controller.Hero.AwakeReturn += OnAwakeResult;
            // Centres the panel in logical screen space, e.g. a 1280-wide screen and a 600-wide
            // panel give X = 340.
            X = (Game.LOGIC_WIDTH - m_background.Image.Width)/ 2f;
            Y = (Game.LOGIC_HEIGHT - m_background.Image.Height)/2f;
        }

        /// <summary>
        /// Subscribed for the form's lifetime, so it receives every awake result from the
        /// controller; success rebinds m_hero before closing, and any other result floats the
        /// enum's description text.
        /// </summary>
        private void OnAwakeResult(object sender, AwakeEventArgs e)
        {
            if (e.Result == AwakeResult.Success)
            {
                BindHero(m_hero);
                Close();
            }
            else
            {
                FrmMessage.Float(e.Result.GetEnumDescription());
            }
        }
        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override WimdowsType WimdowsType
        {
            get
            {
                return WimdowsType.Awake;
            }
        }

        #region SetData
        /// <summary>
        /// Only stores the hero; nothing is refreshed until OnShowed calls BindHero.
        /// </summary>
        public void SetData(Hero hero)
        {
            m_hero = hero;
        }
        #endregion

        #region OnShowed
        protected override void OnShowed()
        {
            BindHero(m_hero);
            base.OnShowed();
        }
        #endregion

        #region BindHero
        void BindHero(Hero hero)
        {
            // Costs are keyed by the number of awakenings already done, so the row for the hero's
            // current AwakeCount prices the next step; with no matching row, a default-constructed
            // AwakeCost is used instead of null.
            AwakeCost cost = Templates.AwakeCosts.FirstOrDefault(o => o.Level == hero.AwakeCount);
            if (cost == null)
            {
                cost = new AwakeCost();
            }
            Res have = GameCenter.Controller.Model.Res;
            m_labCostMoney.Text = cost.Money.ToString();
            // Each cost turns red when the player's stock is below it, e.g. Money 500 against 400
            // owned.
            m_labCostMoney.FontColor = have.Money >= cost.Money ? Color.white : DefaultColor.资源不足红色.GetColor();
            // The statue title, amount and icon are hidden together whenever the step needs no
            // statues.
            labStatueTitle.IsVisval = cost.Statue > 0;
            m_labCostStatue.IsVisval = cost.Statue > 0;
            imgStaute.IsVisval = cost.Statue > 0;
            m_labCostStatue.Text = cost.Statue.ToString();
            m_labCostStatue.FontColor = have.Statue >= cost.Statue ? Color.white : DefaultColor.资源不足红色.GetColor();
            bool can = hero.Level >= 30;
            m_labCanAwake.FontColor = can ? new Color(1, 0.7529412f, 0.003921569f) : DefaultColor.资源不足红色.GetColor();
            // The button needs both resources covered and the level-30 gate met; for example,
            // enough money but too few statues leaves it disabled.
            bool enableAwake = (have.Statue >= cost.Statue && have.Money >= cost.Money) && can;
            m_btnAwake.IsEnable = enableAwake;
            // Both icons were created with a null image in InitForm, so they are loaded from the
            // resource templates on the first bind only.
            if (imgStaute.Image == null)
            {
                FImage image = FContent.LoadIcon(Templates.GetResouceTemplate((int)ResourceType.Statue).IconId, IconType.Normal);
                imgStaute.Image = image;
            }
            if (imgMoney.Image == null)
            {
                FImage image = FContent.LoadIcon(Templates.GetResouceTemplate((int)ResourceType.Money).IconId, IconType.Normal);
                imgMoney.Image = image;
            }
        }
        #endregion

        #region OnUpdate OnDraw
        /// <summary>
        /// Children are updated and drawn only through the component manager.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }
        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }
        #endregion

        #region OnbtnCloseClick OnbtnAwakeClick
        void OnbtnCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only sends the request; the outcome comes back asynchronously through OnAwakeResult.
        /// </summary>
        void OnbtnAwakeClick(object sender, EventArgs e)
        {
            if (m_hero != null)
            {
                GameCenter.Controller.Hero.Awake(m_hero.HeroId);
            }
        }
        #endregion

        #region AddChild
        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }
        #endregion

        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder }; }
        }

        #region InitForm
        /// <summary>
        /// Builds the fixed layout in panel-local coordinates; the form's size is taken from
        /// panel.png.
        /// </summary>
        void InitForm()
        {
            FImage image = FContent.LoadImage(baseFolder + "panel.png");
            m_background = ProgressBarExtend.CreateImage(this, image, 0, 0);
            AddChild(m_background);

            Width = m_background.Image.Width;
            Height = m_background.Image.Height;

            CCenterTextArea labTitle = ProgressBarExtend.CreateCenterTextArea(this, image.Width / 2, 24, 110);
            labTitle.Text = "佣兵觉醒".Trans();
            labTitle.FontColor = new Color(98f / 255, 81f / 255,39f/255);
            AddChild(labTitle);

            CTextArea labHaveCost = ProgressBarExtend.CreateTextArea(this, 84, 234, 110);
            labHaveCost.Text = "花费".Trans();
            labHaveCost.FontColor = new Color(253f / 255, 210f / 255, 79f / 255);
            AddChild(labHaveCost);

            m_labCanAwake = ProgressBarExtend.CreateTextArea(this, 390, 170, 110);
            m_labCanAwake.Text = ("30级可以觉醒").Trans();
            AddChild(m_labCanAwake);

            m_labAwakeDescription = ProgressBarExtend.CreateMultiLineTextArea(this, 70, 80, 500);
            m_labAwakeDescription.Text = ("觉醒确认框描述").Trans();
            m_labAwakeDescription.FontColor = new Color(120f / 255, 112f / 255, 74f / 255);
            AddChild(m_labAwakeDescription);

            imgMoney = ProgressBarExtend.CreateImage(this, null, 40, 240);
            AddChild(imgMoney);
            // Each label is placed relative to the control before it: the title sits 90 px right
            // of the money icon, and the amount sits 2 px past the title's right edge.
            CTextArea labMoneyTitle = ProgressBarExtend.CreateTextArea(this, (int)imgMoney.X + 90, 292, 110);
            labMoneyTitle.Text = "金币".Trans();
            AddChild(labMoneyTitle);

            m_labCostMoney = ProgressBarExtend.CreateTextArea(this, (int)labMoneyTitle.Width + (int)labMoneyTitle.X + 2, 292, 110);
            AddChild(m_labCostMoney);

            imgStaute = ProgressBarExtend.CreateImage(this, null, 316, 260);
            // Statue icons are drawn at 65% scale to fit the cost row.
            imgStaute.Scale = new Vector2(0.65f, 0.65f);
            AddChild(imgStaute);

            labStatueTitle = ProgressBarExtend.CreateTextArea(this, (int)imgStaute.X + 74, 292, 110);
            labStatueTitle.Text = "魔像".Trans();
            AddChild(labStatueTitle);

            m_labCostStatue = ProgressBarExtend.CreateTextArea(this, (int)labStatueTitle.Width + (int)labStatueTitle.X + 10, 292, 110);
            AddChild(m_labCostStatue);

            FImage buttonImage1 = FContent.LoadImage(baseFolder + "WakeButton.png");
            FImage buttonImage2 = FContent.LoadImage(baseFolder + "WakeButton_grey.png");
            // The awake button gets a normal image and a grey image.
            m_btnAwake = new CButtonZoom(this, buttonImage1,buttonImage2);
            m_btnAwake.SetXY(388, 486);
            AddChild(m_btnAwake);

            buttonImage1 = FContent.LoadImage(baseFolder + "CancelButton.png");
            m_btnClose = new CButtonZoom(this, buttonImage1);
            m_btnClose.SetXY(94, 486);
            AddChild(m_btnClose);
        }
        #endregion
    }
}

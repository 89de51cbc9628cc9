/*
 * Shows the temple unlock prompt: the unlock cost, the player's fragments, three quality frames
 * with hero icons, and cancel and confirm buttons. OnShowed refreshes the data and slides the
 * panel down into place. SelfClose slides it back up, then hides it and drops modality. Confirm
 * sends the unlock request. On success, a reward prompt opens, and a callback given to Game.Invoke
 * closes this form once that prompt and the loading form are no longer visible.
 */
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using System;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Logic.Controller.Rewards;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller;
using Adventure.Client.Entity.Temples;
using Adventure.Client.Utils;
using Adventure.Client.Entity.Common;
using AdvGame.FScene;
using AdvGame.FScene.TweenLite;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using AdvGame.View.Forms.Prompt;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.HeroView
{
    class FrmUnlockTemple : FrmRecordClient
    {
        /// <summary>
        /// Keeps the hero sprites from being added again on later showings, since InitData runs on
        /// every show.
        /// </summary>
        bool isInitSprite = false;
        const int spriteY = 624;
        /// <summary>
        /// Column x positions shared by the quality frames in InitForm and the hero sprites in
        /// InitData.
        /// </summary>
        readonly int[] spriteX = new int[] { 168, 318, 466 };

        CImage m_background;
        CTextArea txtf;
        CTextArea txtCost;
        CButtonZoom btnBack;
        CButtonZoom btnUnlock;
        readonly FormComponentManager components = new FormComponentManager();

        string baseFolder = FScene.Content.FContent.PATH_UI + "解锁功能/";
        Color txtColor = new Color(0.3137255f, 0.2509804f, 0.13333334f);
        Color txtColor2 = new Color(0.54901963f, 0.27450982f, 0.0f);

        public FrmUnlockTemple(Game game)
            : base(game)
        {
            InitForm();

            // Base vertical position. The slide animations then move the panel through OffsetY on
            // top of it.
            Y = (Game.LOGIC_HEIGHT - 690f) / 2f - 330f;

            this.btnBack.Click += new EventHandler(btnBack_Click);
            this.btnUnlock.Click += new EventHandler(btnUnlock_Click);

            GameCenter.Controller.Temple.UnlockTempleResult += OnUnlockTempleResult;
            // The default animation is off because the form slides itself in and out with its own
            // tweens.
            UseDefaultAnimation = false;
        }

        /// <summary>
        /// 显示数据
        /// </summary>
        protected void InitData()
        {
            //解锁费用
            int cost = GlobalTemplate.Temple.UnlockCost;
            txtCost.Text = cost.ToString();
            // Only a cost above the player's money disables unlocking. With cost 500 and money
            // 500, the button stays enabled and the text is white.
            if (cost > GameCenter.Controller.Model.Res.Money)
            {
                txtCost.FontColor = ProgressBarExtend.GetColor(DefaultColor.资源不足红色);
                btnUnlock.IsEnable = false;
            }
            else
            {
                txtCost.FontColor = Color.white;
                btnUnlock.IsEnable = true;
            }

            //当前拥有荣誉碎片
            txtf.Text = GameCenter.Controller.Model.Res.Fragments.ToString();

            //英雄头像
            if (!isInitSprite)
            {
                isInitSprite = true;
                // Icon i goes into column spriteX[i], offset by 18+32 and 18+64 like the frames.
                // The first icon lands at (218, 706).
                int[] list = GlobalTemplate.Temple.HeroIcons;
                for (int i = 0; i < list.Length; i++)
                {
                    FSprite sprite = FSprite.CreateSpriteByID(list[i], this);
                    ProgressBarExtend.SetXY(sprite, spriteX[i] + 18 + 32, spriteY + 64 + 18);
                    AddChild(sprite);
                }
            }
        }

        /// <summary>
        /// 解锁神殿
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">参数</param>
        void OnUnlockTempleResult(object sender, CommonEvent<UnlockTempleResult> e)
        {
            if (e.Result == UnlockTempleResult.Success)
            {
                // On success, a reward prompt is filled with a single UnlockMenu reward (Param1 =
                // 1) plus its explanation text, and then shown.
                Game.FrmPromptRewardUnlock.SetData(new RewardResultEventArgs() { ViewRewards = new ViewReward[] { new ViewReward() { Type = RewardEventType.UnlockMenu, Param1 = 1 } }, Context = Lang.Trans("神殿解锁说明") });
                Game.FrmPromptRewardUnlock.ShowDialog();

                // The callback returns false while the reward prompt or the loading form is
                // visible. Once both are hidden, it closes this form and returns true.
                Game.Invoke((o) =>
                {
                    if (Game.FrmPromptRewardUnlock.IsVisable || Game.FrmLoading.IsVisable)
                    {
                        return false;
                    }
                    SelfClose();
                    return true;
                });
            }
            else
            {
                FrmMessage.Float(e.Result.GetEnumDescription());
            }
        }

        //确认解锁神殿
        void btnUnlock_Click(object sender, EventArgs e)
        {
            GameCenter.Controller.Temple.UnlockTemple();
        }

        //取消
        void btnBack_Click(object sender, EventArgs e)
        {
            SelfClose();
        }

        #region TweenLite 效果，关闭界面，显示界面，初始化界面

        /// <summary>
        /// Keeps the form visible while it tweens the rate from 0 to 1 over 680, moving OffsetY
        /// from 0 to -Height. With Height 1000, a rate of 0.5 gives -500. On completion the form is
        /// hidden and stops being modal.
        /// </summary>
        void SelfClose()
        {
            IsVisable = true;
            TweenLite.To(0, 1, 680, Linear.EaseIn, rate2 =>
            {
                OffsetY = (int)(-Height * rate2);
            }, () =>
            {
                IsVisable = false;
                Modal = false;
            });
        }

        /// <summary>
        /// Makes the form modal and parks it two heights above its place. The tween in OnShowed
        /// then moves it from -Height down to 0.
        /// </summary>
        internal void SelfShow()
        {
            Modal = true;
            OffsetY = -Height * 2;
            IsVisable = true;
        }

        /// <summary>
        /// Refreshes cost, money check and fragments on every show. The slide-in tweens the rate
        /// from 1 to 0 with Back.EaseInOut. On completion, OffsetY is pinned to 0 and OnLoaded is
        /// called.
        /// </summary>
        protected override void OnShowed()
        {
            InitData();
            TweenLite.To(1, 0, 680, Back.EaseInOut, rate2 =>
            {
                OffsetY = (int)(-Height * rate2);
            }, () =>
            {
                OffsetY = 0;
                OnLoaded();
            });

            base.OnShowed();
        }

        #endregion

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.UnlockTemple; }
        }

        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        #region Load Images

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { baseFolder };
            }
        }

        #endregion

        #region Init From By Script

        void InitForm()
        {
            FImage image = FScene.Content.FContent.LoadImage(baseFolder + "神殿解锁底_p1.png");
            m_background = ProgressBarExtend.CreateImage(this, image, 0, 0);
            AddChild(m_background);

            // The form's size comes from the first background image, and the slide tweens use that
            // Height.
            Width = image.Width;
            Height = image.Height;

            //解锁底_p2
            AddChild(ProgressBarExtend.CreateImage(this, FScene.Content.FContent.LoadImage(baseFolder + "神殿解锁底_p2.png"), 0, 0));

            //解锁底_p3
            AddChild(ProgressBarExtend.CreateImage(this, FScene.Content.FContent.LoadImage(baseFolder + "神殿解锁底_p3.png"), 0, 0));

            //图标：神殿
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "神殿名_01.png", 244, 360));

            //文字：现有碎片
            AddChild(ProgressBarExtend.CreateTextArea(this, 130, 448, Lang.Trans("现有碎片"), txtColor));
            //现有碎片
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "荣誉碎片_01.png", 236, 440));
            //碎片数量
            txtf = ProgressBarExtend.CreateTextArea(this, 280, 448);
            AddChild(txtf);
            //文字：英雄被解雇的时会得到荣誉碎片
            AddChild(ProgressBarExtend.CreateTextArea(this, 130, 490, Lang.Trans("英雄被解雇的时会得到荣誉碎片"), txtColor));

            //图标：绿色
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + QualityType.Green.GetQualityTypePng(), spriteX[0], spriteY));
            //图标：紫色，
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + QualityType.Purple.GetQualityTypePng(), spriteX[1], spriteY));
            //图标：橙色
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + QualityType.Gold.GetQualityTypePng(), spriteX[2], spriteY));

            //文字：英雄的
            AddChild(ProgressBarExtend.CreateTextArea(this, 182, 744, Lang.Trans("英雄的"), txtColor));
            //文字：传奇的
            AddChild(ProgressBarExtend.CreateTextArea(this, 330, 744, Lang.Trans("传奇的"), txtColor));
            //文字：领袖的
            AddChild(ProgressBarExtend.CreateTextArea(this, 480, 744, Lang.Trans("领袖的"), txtColor));

            //文字:荣誉碎片介绍
            CTextArea txt = ProgressBarExtend.CreateMultiLineTextArea(this, 180, 784, 370);
            txt.FontColor = txtColor;
            txt.Text = Lang.Trans("荣誉碎片介绍");
            AddChild(txt);

            //文字:建造神殿将花费
            AddChild(ProgressBarExtend.CreateTextArea(this, 180, 868, Lang.Trans("建造神殿将花费"), txtColor2));

            //图标：金币
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "Coin0001.png", 360, 856));
            //花费数量
            txtCost = ProgressBarExtend.CreateTextArea(this, 420, 868);
            AddChild(txtCost);

            //取消按钮
            FImage image2 = FScene.Content.FContent.LoadImage(baseFolder + "取消.png");
            // The cancel button gets no second image. The confirm button below gets a separate
            // second image.
            btnBack = new CButtonZoom(this, image2, null);
            ProgressBarExtend.SetXY(btnBack, 150, 966);
            AddChild(btnBack);

            //解锁神殿按钮
            FImage image3 = FScene.Content.FContent.LoadImage(baseFolder + "确定.png");
            FImage image2_3 = FScene.Content.FContent.LoadImage(baseFolder + "确定-灰色.png");
            btnUnlock = new CButtonZoom(this, image3, image2_3);
            ProgressBarExtend.SetXY(btnUnlock, 407, 966);
            AddChild(btnUnlock);
        }

        #endregion
    }
}

/*
 * Plays modal, top-layer full-screen animations over another form: an HP-increase sequence with a
 * counting number and optional hero icons, and a hammer-and-light weapon-strengthening sequence.
 * Callers hand in the owning form, whose AniQueue runs the animation between a start callback
 * (record currentFrm, show this form, rebuild the children) and an end callback (clear currentFrm,
 * hide this form); with a null form the HP sequence starts at once. StartPlayHPUpdateData clears
 * the component manager, re-adds the animation and number text and sets hpText.Y before any
 * per-type layout, and every icon position is derived from that Y. A mouse press while this form
 * holds input jumps to the end by advancing everything with a huge time step.
 */
using System;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.FScene.TweenLite;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;

namespace AdvGame.View.Forms.Common
{
    class FrmFullScreenAni : FrmBase
    {
        /// <summary>
        /// Form whose AniQueue is playing this animation; set in the queue start callbacks, cleared
        /// in the end callbacks, and flushed by OnUpdate when the player skips.
        /// </summary>
        private FrmBase currentFrm;
        /// <summary>
        /// 升级图标
        /// </summary>
        private CImage imgLevelUp;
        /// <summary>
        /// 上阵图标
        /// </summary>
        private CImage imgwork;
        /// <summary>
        /// 参战、战斗图标
        /// </summary>
        private CImage imgHpAddIcon;
        /// <summary>
        /// 武器强化图标
        /// </summary>
        private CImage imgWeaponUp;
        /// <summary>
        /// 觉醒图标
        /// </summary>
        private CImage[] imgAwakes;
        /// <summary>
        /// 生命值提升动画
        /// </summary>
        private CAnimation anihpUp;
        /// <summary>
        /// 生命值
        /// </summary>
        private CImageNumberText hpText;
        /// <summary>
        /// 锤子打铁音效
        /// </summary>
        private FAudio rockHit;
        /// <summary>
        /// 武器强化动画
        /// </summary>
        private CAnimation aniWeaponUp;
        /// <summary>
        /// 光照动画
        /// </summary>
        private CAnimation aniLight;

        /// <summary>
        /// Single list that is both updated and drawn; InitWeapon fills it at construction, but
        /// each HP play and each skip clears it, so earlier icons never linger.
        /// </summary>
        private readonly FormComponentManager components = new FormComponentManager();

        public FrmFullScreenAni(Game game)
            : base(game)
        {
            ShowLoading = false;
            Modal = true;
            InitHPUpAni();
            InitWeapon();
        }

        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            // A press only counts as a skip when this form currently owns input.
            if (FInput.handleObject == this && FInput.MouseType == FMouseType.Down)
            {
                // Held in a local because the flush below can run the end callback that sets
                // currentFrm to null.
                var form = currentFrm;
                // Advances the children by a million milliseconds per pass until something hides
                // the form, e.g. anihpUp_Done once the HP animation reaches its last frame.
                while (IsVisable)
                {
                    components.Update(1000000);
                }

                if (form != null)
                {
                    // The owner form is updated, its queue forced to finish, then updated again so
                    // the finished entries and their callbacks are processed.
                    form.Update(1000000);
                    form.AniQueue.FinishDoneAll();
                    form.Update(1000000);
                }
                // Drops the skipped content; the normal update below then runs on an empty list.
                components.Clear();
            }
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        public override string[] UsingImageRoot
        {
            get { return new string[0]; }
        }

        /// <summary>
        /// 添加子组件
        /// </summary>
        /// <param name="c"></param>
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        /// <summary>
        /// 初始化播放生命值提升动画的图片。
        /// </summary>
        private void InitHPUpAni()
        {
            var folder = FContent.PATH_UI + "全屏动画1/";
            // Positioned at x 0 and centred vertically from its own height.
            anihpUp = new CAnimation(this, "ImprovingAbility", 14, 583, folder, startId: 4);
            var y = (Game.LOGIC_HEIGHT - anihpUp.Height) / 2f;
            anihpUp.SetXY(0, y);
            anihpUp.IsLoop = false;

            anihpUp.InsertSameFrame(6, 23);
            // This handler is what makes the skip loop in OnUpdate stop for HP sequences.
            anihpUp.Done += anihpUp_Done;

            hpText = new CImageNumberText(this, folder, "") { Space = -16 };

            imgLevelUp = this.CreateImage2(folder + "升级图标.png", 0, 0);
            imgwork = this.CreateImage2(folder + "上阵图标.png", 0, 0);
            imgWeaponUp = this.CreateImage2(folder + "装备强化图标.png", 0, 0);
            // Five awake icons are pre-built, so InitAwake needs awakeCount of at most 5.
            imgAwakes = new CImage[5];
            for (int i = 0; i < imgAwakes.Length; i++)
            {
                imgAwakes[i] = this.CreateImage2(folder + "觉醒图标.png", 0, 0);
            }

            // Has no image until InitImage assigns one for event, battle or caller-supplied icons.
            imgHpAddIcon = new CImage(this);
        }

        /// <summary>
        /// 播放生命值提升动画
        /// </summary>
        /// <param name="form"></param>
        /// <param name="addHp"></param>
        /// <param name="type"></param>
        /// <param name="iconId"></param>
        internal void PlayHPUpdate(FrmBase form, int addHp, UpdateHPType type, int heroIconId, int param = 0)
        {
            // Without an owner the sequence starts immediately and currentFrm stays null, so a
            // skip flushes no other form's queue.
            if (form == null)
            {
                this.IsVisable = true;
                StartPlayHPUpdateData(addHp, type, heroIconId, param);
                return;
            }
            // The start callback runs when the queue reaches anihpUp; the end callback hides this
            // form again.
            form.AniQueue.Append(anihpUp, () =>
            {
                currentFrm = form;
                this.IsVisable = true;
                StartPlayHPUpdateData(addHp, type, heroIconId, param);
            }, () =>
            {
                currentFrm = null;
                this.IsVisable = false;
            });
        }
        /// <summary>
        /// 播放天赋加成生命值提升动画
        /// </summary>
        /// <param name="form"></param>
        /// <param name="addHp"></param>
        /// <param name="type"></param>
        /// <param name="iconId"></param>
        internal void PlayHPUpdate2(FrmBase form, int addHp, UpdateHPType type, params int[] heroIconIds)
        {
            if (form == null)
            {
                this.IsVisable = true;
                // Hero id 0 makes every per-type layout in the switch return early, leaving the
                // row of icons to the array overload of InitLevelUP.
                StartPlayHPUpdateData(addHp, type, 0, 0);
                InitLevelUP(heroIconIds);
                return;
            }
            form.AniQueue.Append(anihpUp, () =>
            {
                currentFrm = form;
                this.IsVisable = true;
                StartPlayHPUpdateData(addHp, type, 0, 0);
                InitLevelUP(heroIconIds);
            }, () =>
            {
                currentFrm = null;
                this.IsVisable = false;
            });
        }

        private void anihpUp_Done(object sender, EventArgs e)
        {
            this.IsVisable = false;
        }

        /// <summary>
        /// 初始化事件。
        /// </summary>
        /// <param name="heroIconId"></param>
        private void InitEvent(int heroIconId)
        {
            if (heroIconId == 0)
            {
                return;
            }
            // Loads the event icon on every call and delegates layout, including the second zero
            // check, to InitImage.
            var image = FContent.LoadImage(FContent.PATH_UI + "全屏动画1/" + "事件图标.png");
            InitImage(heroIconId, image);
        }
        /// <summary>
        /// 初始化参战数据
        /// </summary>
        /// <param name="heroIconId"></param>
        private void InitBattlefield(int heroIconId)
        {
            if (heroIconId == 0)
            {
                return;
            }
            // Same path as InitEvent but with the battle icon.
            var image = FContent.LoadImage(FContent.PATH_UI + "全屏动画1/" + "战斗图标.png");
            InitImage(heroIconId, image);
        }
        /// <summary>
        /// 初始化觉醒数据。
        /// </summary>
        /// <param name="heroIconId"></param>
        /// <param name="awakeCount"></param>
        private void InitAwake(int heroIconId, int awakeCount)
        {
            if (heroIconId == 0)
            {
                return;
            }
            float y = hpText.Y + 40;
            const int space = 10;
            // Example: icon width 60 gives totalWidth 50; with awakeCount 3, left = 360 - (2*50)/2
            // = 310, and each X = this.X + i*40 + 284, i.e. 284, 324, 364 from this.X.
            int totalWidth = imgAwakes[0].Image.Width - space;
            int left = 360 - ((awakeCount - 1) * totalWidth) / 2;
            for (int i = 0; i < awakeCount; i++)
            {
                imgAwakes[i].X = this.X + i * (totalWidth - space) + left - 26;
                imgAwakes[i].Y = y;
                this.AddChild(imgAwakes[i]);
            }

            var sp = FSprite.CreateSpriteByID(heroIconId, this);
            sp.X = Game.LOGIC_WIDTH / 2f;
            sp.Y = y + 120; // 94 + 26
            components.Add(sp);
        }
        /// <summary>
        /// 初始化升级数据
        /// </summary>
        /// <param name="heroId"></param>
        private void InitLevelUP(int heroId)
        {
            if (heroId == 0)
            {
                return;
            }
            // Icon sits 50 below the number, centred on the logic width; the hero sprite sits 94
            // below the icon.
            float y = hpText.Y + 50;
            imgLevelUp.X = (Game.LOGIC_WIDTH - imgLevelUp.Image.Width) / 2f;
            imgLevelUp.Y = y;
            this.AddChild(imgLevelUp);

            var sp = FSprite.CreateSpriteByID(heroId, this);
            sp.X = Game.LOGIC_WIDTH / 2f;
            sp.Y = y + 94;
            components.Add(sp);
        }

        /// <summary>
        /// Has no zero check, so every id in the array, including 0, becomes a sprite.
        /// </summary>
        private void InitLevelUP(int[] heroIds)
        {
            float y = hpText.Y + 50;
            imgLevelUp.X = (Game.LOGIC_WIDTH - imgLevelUp.Image.Width) / 2f;
            imgLevelUp.Y = y;
            this.AddChild(imgLevelUp);
            const int space = 82;
            // Centres the row on 360 with 82 between sprites: three ids give left 278 and X values
            // 278, 360, 442. An empty array gives left 401 through integer division and shows only
            // the level-up icon.
            int left = 360 - ((heroIds.Length - 1) * space) / 2;
            for (int i = 0; i < heroIds.Length; i++)
            {
                var sp = FSprite.CreateSpriteByID(heroIds[i], this);
                sp.X = i * space + left;
                sp.Y = y + 94;
                components.Add(sp);
            }
        }
        /// <summary>
        /// 初始化上阵数据
        /// </summary>
        /// <param name="heroId"></param>
        private void InitWork(int heroId)
        {
            if (heroId == 0)
            {
                return;
            }
            // Uses a 52 offset and an extra 20 below the icon, unlike the 50 and 16 of
            // InitWeaponUp.
            float y = hpText.Y + 52;
            imgwork.X = (Game.LOGIC_WIDTH - imgwork.Image.Width) / 2f;
            imgwork.Y = y;
            this.AddChild(imgwork);

            var sp = FSprite.CreateSpriteByID(heroId, this);
            sp.X = Game.LOGIC_WIDTH / 2f;
            sp.Y = y + 94 + 20;
            components.Add(sp);
        }
        /// <summary>
        /// 初始化武器强化数据
        /// </summary>
        /// <param name="heroId"></param>
        private void InitWeaponUp(int heroId)
        {
            if (heroId == 0)
            {
                return;
            }
            float y = hpText.Y + 50;
            imgWeaponUp.X = (Game.LOGIC_WIDTH - imgWeaponUp.Image.Width) / 2f;
            imgWeaponUp.Y = y;
            this.AddChild(imgWeaponUp);

            var sp = FSprite.CreateSpriteByID(heroId, this);
            sp.X = Game.LOGIC_WIDTH / 2f;
            sp.Y = y + 94 + 16;
            components.Add(sp);
        }

        /// <summary>
        /// 播放生命值提升动画的数据
        /// </summary>
        private void StartPlayHPUpdateData(int addhp, UpdateHPType type, int heroIconId = 0, int param = 0)
        {
            // Clearing first also removes the weapon animations that InitWeapon added, and any
            // icons from a previous play.
            this.components.Clear();
            this.components.Add(anihpUp);
            this.components.Add(hpText);

            // Centred using the width of the final value, so the text does not shift as the count
            // grows.
            var width = hpText.GetWidth(addhp);
            hpText.X = (Game.LOGIC_WIDTH - width) / 2f;
            float logicAniY = (Game.LOGIC_HEIGHT - anihpUp.Height) / 2f;
            // The number starts 400 below the animation's top edge; the per-type Init methods read
            // this Y, so it must be set before the switch.
            float toY = logicAniY + 400;
            hpText.Y = toY;
            hpText.Opacity = 1;
            // The count-up lasts all frames after the first six: e.g. 20 frames at 40 ms each
            // gives 14 * 40 = 560 ms.
            int showTxtTime = (anihpUp.Images.Length - 6) * anihpUp.SingleTime;
            // The tween value is truncated to int on each step, so the final assignment below
            // makes sure the exact addhp is shown.
            TweenLite.To(0, addhp, showTxtTime, Linear.EaseIn, xSpan =>
            {
                hpText.Text = "+ " + (int)xSpan;
            }, () =>
            {
                hpText.Text = "+ " + addhp;
                // Over the rest of the animation's time the number fades out and rises 50: at rate
                // 0.5 the opacity is 0.5 and Y is toY - 25.
                TweenLite.To(1, 0, anihpUp.TotalTime - showTxtTime, Linear.EaseInOut, rate =>
                {
                    hpText.Opacity = rate;
                    hpText.Y = toY - (1 - rate) * 50;
                });
            });
            switch (type)
            {
                case UpdateHPType.LevelUp:
                    InitLevelUP(heroIconId);
                    break;
                case UpdateHPType.Work:
                    InitWork(heroIconId);
                    break;
                case UpdateHPType.WeaponUp:
                    InitWeaponUp(heroIconId);
                    break;
                case UpdateHPType.Awake:
                    InitAwake(heroIconId, param);
                    break;
                case UpdateHPType.Event:
                    InitEvent(heroIconId);
                    break;
                case UpdateHPType.Battlefield:
                    InitBattlefield(heroIconId);
                    break;
                // Icon type adds nothing here because the caller lays out its image through
                // InitImage afterwards.
                case UpdateHPType.Icon:
                    break;
            }

        }

        /// <summary>
        /// 初始化图片信息数据
        /// </summary>
        private void InitImage(int heroId, FImage image)
        {
            if (heroId == 0)
            {
                return;
            }
            if (image == null)
            {
                return;
            }
            // The one shared icon gets a new image each call; the sprite is placed by the icon's
            // height plus 60 below it.
            imgHpAddIcon.Image = image;
            float y = hpText.Y + 50;
            imgHpAddIcon.X = (Game.LOGIC_WIDTH - imgHpAddIcon.Image.Width) / 2f;
            imgHpAddIcon.Y = y;
            this.AddChild(imgHpAddIcon);

            var sp = FSprite.CreateSpriteByID(heroId, this);
            sp.X = Game.LOGIC_WIDTH / 2f;
            sp.Y = y + imgHpAddIcon.Image.Height + 60;
            components.Add(sp);
        }
        /// <summary>
        /// 播放生命值提升动画，并替换需要显示的图片
        /// </summary>
        /// <param name="form"></param>
        /// <param name="addHp"></param>
        /// <param name="heroIconId"></param>
        /// <param name="image"></param>
        internal void PlayHPUpdate(FrmBase form, int addHp, int heroIconId, FImage image)
        {
            if (form == null)
            {
                this.IsVisable = true;
                StartPlayHPUpdateData(addHp, UpdateHPType.Icon);
                InitImage(heroIconId, image);
                return;
            }
            form.AniQueue.Append(anihpUp, () =>
            {
                currentFrm = form;
                this.IsVisable = true;
                // InitImage must follow because StartPlayHPUpdateData clears the children and sets
                // the hpText.Y that it reads.
                StartPlayHPUpdateData(addHp, UpdateHPType.Icon);
                InitImage(heroIconId, image);
            }, () =>
            {
                currentFrm = null;
                this.IsVisable = false;
            });
        }
        /// <summary>
        /// 初始化武器强化的下面动画。
        /// </summary>
        private void InitWeapon()
        {
            var folder = FContent.PATH_UI + "武器强化1280/";
            // Centred on both axes, non-looping, and stopped until PlayWeapon queues it.
            aniWeaponUp = new CAnimation(this, "hammer", 19, 791, folder, 120);
            var x = (Game.LOGIC_WIDTH - aniWeaponUp.Width) / 2f;
            var y = (Game.LOGIC_HEIGHT - aniWeaponUp.Height) / 2f;
            aniWeaponUp.SetXY(x, y);
            aniWeaponUp.IsLoop = false;
            aniWeaponUp.Stop();

            this.AddChild(aniWeaponUp);

            aniLight = new CAnimation(this, "light", 9, 375, folder, 120);
            // The light is placed relative to the hammer's corner and starts 250 ms after it
            // plays.
            aniLight.SetXY(x + 50 - 80, y - 144 - 2);
            aniWeaponUp.Stop();
            aniLight.PreDelay = 250;
            aniLight.IsLoop = false;
            aniLight.Done += aniLight_Done;
            AddChild(aniLight);
        }

        /// <summary>
        /// Hides the light once its frames finish.
        /// </summary>
        private void aniLight_Done(object sender, EventArgs e)
        {
            aniLight.IsVisval = false;
        }
        /// <summary>
        /// 播放武器强化动画
        /// </summary>
        /// <param name="frmWeapon"></param>
        /// <param name="finish"></param>
        internal void PlayWeapon(FrmBase frmWeapon, Action finish)
        {
            // frmWeapon must not be null here. The hammer is queued three times: the first entry
            // shows this form with only the hammer, the second plays it again with no setup, the
            // third adds and starts the light.
            frmWeapon.AniQueue.Append(aniWeaponUp, () =>
            {
                currentFrm = frmWeapon;
                this.IsVisable = true;
                components.Clear();
                this.AddChild(aniWeaponUp);
            });
            frmWeapon.AniQueue.Append(aniWeaponUp, () =>
            {
            });
            frmWeapon.AniQueue.Append(aniWeaponUp, () =>
             {
                 this.AddChild(aniLight);
                 aniLight.Play();
             }, () =>
            {
                // After the third pass the form hides, the caller's finish action runs, rockHit is
                // stopped only if it has been set, and currentFrm is released.
                aniLight.Stop();
                this.IsVisable = false;
                if (finish != null)
                    finish();
                if (rockHit != null)
                    rockHit.Stop();
                currentFrm = null;
            });
        }

    }
}

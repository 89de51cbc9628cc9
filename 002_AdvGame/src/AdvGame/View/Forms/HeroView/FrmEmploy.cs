/*
 * Runs the hero recruit screen, with six recruit buttons, each tied to an EmployItem that holds
 * its recruit type, resource id and current cost. The constructor builds every control through
 * InitForm, centres the form on the background image and subscribes to the hero controller's sync
 * and result events. Showing the form asks the server for current costs, and the sync reply fills
 * the cost labels and both countdowns. A click sends an Employ request, and the result either
 * plays a single-hero reveal on this form or hands several heroes to another form. Each frame,
 * OnUpdate refreshes resource labels and the free-recruit indicator.
 */
using System;
using System.Linq;
using AdvGame.FScene.Content;
using UnityEngine;
using Adventure.Client.Entity.Hero;
using AdvGame.View.Components;
using DogSE.Library.Time;
using AdvGame.FScene.Graphics;
using AdvGame.View.Forms.HeroView.Components;
using AdvGame.RichText;
using AdvGame.FScene.TweenLite;
using AdvGame.FScene;
using DogSE.Library.Util;
using Adventure.Client.Logic.Controller.Hero;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Utils;
using Adventure.Client.Entity.Template.Global;

namespace AdvGame.View.Forms.HeroView
{
    class FrmEmploy : FrmRecordClient
    {
        /// <summary>
        /// Tween that types out the acceptance speech; it is kept so a new recruit result can stop
        /// it before the label text is replaced.
        /// </summary>
        AdvGame.FScene.TweenLite.TweenLite aniAcceptanceSpeech;
        /// <summary>
        /// Set by Show(bool, bool) and read by the close button to choose whether the adventure
        /// form or the hero list is shown next.
        /// </summary>
        bool openFromAdv = false;
        /// <summary>
        /// Throttle for resource-based recruits: a request is sent only when server time is past
        /// this value, which is then moved one second ahead. Every recruit result, success or
        /// failure, resets it to MinValue.
        /// </summary>
        DateTime nextEmployTime = DateTime.MinValue;
        /// <summary>
        /// Last hero from a single-hero result. The hit area opens its info, and Show checks
        /// whether it is still in the team.
        /// </summary>
        Hero newHero;

        #region 控件
        // 招募
        AdvGame.FScene.TweenLite.TweenLite animation1;
        /// <summary>
        /// animation1 is an empty tween used as a delay and animation2 is the fade-in it starts;
        /// ClearNewHero releases both.
        /// </summary>
        AdvGame.FScene.TweenLite.TweenLite animation2;
        private CButtonZoom[] btnEmploys;
        private CTextArea[] txtEmployGetShardHonor;
        private CCenterTextArea[] m_employsCost;
        /// <summary>
        /// Six entries in fixed order; index i matches row i of btnXY and btnEmploys[i], so the
        /// arrays must keep the same length and order.
        /// </summary>
        private EmployItem[] m_employItem;
        private CImage m_background;
        /// <summary>
        /// Per-button recruit data; the button's Tag points at it so the click handler can read its
        /// type and cost.
        /// </summary>
        private class EmployItem
        {
            public EmployType Type;
            public string ImgFormat;
            public string Description;
            public int ResId;
            public int Cost;
            public CTextArea ShowText; //显示资源的街巷数量的。
            /// <summary>
            /// Cost label under the button; OnSyncEmployRequestEvent rewrites it when the server
            /// sends new costs.
            /// </summary>
            public CCenterTextArea txtResCostNum;
            public CTextArea GetFragmentText;
        }

        /// <summary>
        /// Quality frame behind the new hero; its image is null when no hero is shown or the
        /// quality has no frame png.
        /// </summary>
        private CImage colorImg;

        /// <summary>
        /// Click area over the new hero; it stays disabled until the recruit animation finishes.
        /// </summary>
        private CHitArea hitViewHero;
        private CTextArea m_labMoney;



        private CTextArea m_labIngot;
        private CTextArea m_labShardHonor;
        /// <summary>
        /// While the animation plays, this label holds the full speech hidden, and aniEmploy_Done
        /// reads it back from here before typing it out.
        /// </summary>
        private CTextAreaBG m_labAcceptanceSpeech;
        private CCenterTextArea m_CurrentHeros;
        private CCenterTextArea m_NewHeroName;

        /// <summary>
        /// 帮助
        /// </summary>
        private CButtonZoom btnHelp;

        /// <summary>
        ///  关闭按钮
        /// </summary>
        private CButtonZoom btnClose;

        /// <summary>
        /// 当前限时招募
        /// </summary>
        private CImage imgCurrentFreeBG;
        /// <summary>
        /// imgCurrentFree is shown when the free countdown has ended; the countdown and taFree are
        /// shown otherwise. OnUpdate switches them every frame.
        /// </summary>
        private CImage imgCurrentFree;
        private CTextCountdown tcFreeLessTime;
        private CTextArea taFree;

        private CTextCountdown labLessTime;//限时招募 刷新时间

        #endregion 

        /// <summary>
        /// Null whenever no single recruited hero is shown; OnUpdate and OnDraw check for this
        /// before touching it.
        /// </summary>
        FSprite m_newHeroSprite;

        /// <summary>
        /// Recruit animation; it does not loop, and its visibility doubles as the "playing" flag
        /// read by IsAnimPlaying.
        /// </summary>
        AdvGame.View.Components.CAnimation aniEmploy;

        #region FrmFeeFelt - 关于招募金币的界面
        public override FrmType Type { get { return FrmType.FillScreen; } }
        public override WimdowsType WimdowsType { get { return WimdowsType.Employ; } }

        /// <summary>
        /// InitForm must run before the centring lines because m_background is created there.
        /// Example: with a 1280 logical width and a 1000-wide background, X = 140.
        /// </summary>
        public FrmEmploy(Game game)
            : base(game)
        {
            InitForm();
            X = (AdvGame.Game.LOGIC_WIDTH - m_background.Image.Width) / 2f;
            Y = (AdvGame.Game.LOGIC_HEIGHT - m_background.Image.Height) / 2f;

            // These controller events drive the form: costs and countdowns arrive through the sync
            // event, and recruit outcomes through the result event.
            GameCenter.Controller.Hero.EmployResultEvent += OnEmployResultEvent;
            GameCenter.Controller.Hero.SyncEmployRequestEvent += OnSyncEmployRequestEvent;


            btnClose.Click += OnBtnCloseClick;
            aniEmploy.Done += aniEmploy_Done;
            hitViewHero.Click += hitViewHero_Click;
        }

        /// <summary>
        /// Makes the hero sprite jump for 900 ms, then uses a 900 ms 0-to-1 tween only as a timer
        /// whose completion opens the hero info form for newHero.
        /// </summary>
        void hitViewHero_Click(object sender, EventArgs e)
        {
            m_newHeroSprite.MakeJump(900, 3, 0, 200);
            TweenLite.To(0, 1, 900, Empty.EaseIn, null, () =>
            {
                this.Game.FrmHeroInfo.Show(newHero, true);

            });
        }

        /// <summary>
        /// Runs when the recruit animation ends. It hides the animation, enables the hero click
        /// area, re-enables the buttons that the result handler disabled, and starts typing the
        /// speech.
        /// </summary>
        void aniEmploy_Done(object sender, EventArgs e)
        {
            aniEmploy.IsVisval = false;
            hitViewHero.IsEnable = true;
            var str = m_labAcceptanceSpeech.Text;
            m_labAcceptanceSpeech.IsVisval = true;
            m_labAcceptanceSpeech.Text = String.Empty;
            // Types the speech at 125 ms per character. Example: an 8-character speech tweens 1 to
            // 7 over 1000 ms, showing a growing prefix, and completion writes the whole string.
            aniAcceptanceSpeech = TweenLite.To(1, str.Length - 1, 125 * str.Length, Linear.EaseIn, (o) =>
            {
                // Clamping keeps Substring inside 0..length whatever value the tween callback
                // passes.
                m_labAcceptanceSpeech.Text = str.Substring(0, Math.Max(0, Math.Min((int)o, str.Length)));
            }, () =>
            {
                m_labAcceptanceSpeech.Text = str;
                aniAcceptanceSpeech = null;
            });
            foreach (var item in btnEmploys)
            {
                item.IsEnable = true;
            }
        }

        /// <summary>
        /// Shows the number of heroes the model currently holds in the team.
        /// </summary>
        private void UpdateHeroCount()
        {
            int num = GameCenter.Controller.Model.HeroTeam.Heros.Count;
            m_CurrentHeros.Text = num.ToString();
        }


        /// <summary>
        /// Matches each server cost entry to the EmployItem of the same type and updates its stored
        /// cost and cost label. Entries with no matching item are skipped. The two countdowns are
        /// then reset from the seconds the reply carries.
        /// </summary>
        private void OnSyncEmployRequestEvent(object sender, SyncEmployRequestEventArgs e)
        {
            for (int i = 0; i < e.ResouceRequest.Length; i++)
            {
                var type = e.ResouceRequest[i].Type;
                var employType = m_employItem.FirstOrDefault(o => o.Type == type);
                if (employType != null) {
					employType.Cost = e.ResouceRequest[i].Cost;
					employType.txtResCostNum.Text = employType.Cost.ToString ();
					
				}
            }
            //限时免费图片处理剩余时间
            labLessTime.SetLessTimeSec(e.LeftSecond);
            //限时免费英雄
            tcFreeLessTime.SetLessTimeSec(e.NextFreeIngotEmployleftSec);
        }

        #endregion
        /// <summary>
        /// Switches the free-recruit indicator every frame, then copies badge counts and currency
        /// totals from the model into their labels.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            // An ended countdown means the diamond button will send a free recruit, so the
            // "current free" image replaces the countdown and its label.
            if (tcFreeLessTime.IsTimeOver())
            {
                tcFreeLessTime.IsVisval = false;
                taFree.IsVisval = false;
                imgCurrentFree.IsVisval = true;
            }
            else
            {
                tcFreeLessTime.IsVisval = true;
                taFree.IsVisval = true;
                imgCurrentFree.IsVisval = false;
            }
            // Badges are copied to an array once per frame and looked up by ResId. Only the three
            // badge items have ShowText, and a badge missing from the model shows "0".
            var res = GameCenter.Controller.Model.Res;
            var badges = res.Badges.ToArray();
            foreach (var item in m_employItem)
            {

                if (item.ShowText != null)
                {
                    var badge = badges.FirstOrDefault(o => o.ResId == item.ResId);
                    if (badge != null)
                    {
                        item.ShowText.Text = badge.Num.ToString();
                    }
                    else
                    {
                        item.ShowText.Text = "0";
                    }
                }
            }
            m_labIngot.Text = res.Ingot.ToString();
            m_labMoney.Text = res.Money.ToString();
            m_labShardHonor.Text = res.Fragments.ToString();

            components.Update(milliseconds);
            // The new hero sprite is not among the components, so it is updated and drawn
            // separately.
            if (m_newHeroSprite != null) m_newHeroSprite.Update(milliseconds);
        }
        /// <summary>
        /// Refreshes the hero count and requests costs; the reply comes back through
        /// OnSyncEmployRequestEvent.
        /// </summary>
        protected override bool OnShowing()
        {
            UpdateHeroCount();
            GameCenter.Controller.Hero.SyncEmployRequest();
            return base.OnShowing();
        }

        /// <summary>
        /// Removes the single-hero reveal: sprite, frame, name, animation, click area and speech
        /// bubble. It also releases the delay and fade tweens if they exist.
        /// </summary>
        void ClearNewHero()
        {
            m_newHeroSprite = null;
            colorImg.Image = null;
            m_NewHeroName.Text = string.Empty;
            aniEmploy.Stop();
			hitViewHero.IsEnable = false;
			m_labAcceptanceSpeech.IsVisval = false;
			if (animation1 != null)
            {
                animation1.Release();
			}
			if (animation2 != null)
            {
                animation2.Release();
            }
		}

        /// <summary>
        /// Returns to whichever form opened this one, according to the flag stored by Show.
        /// </summary>
        void OnBtnCloseClick(object sender, EventArgs e)
        {
            if (openFromAdv)
            {
                this.Game.FrmAdv.Show();
            }
            else
            {
                this.Game.FrmHeroList.Show();
            }
        }

		/// <summary>
		/// Re-enables all recruit buttons and records the origin. The previous reveal is cleared
		/// when asked to, or when newHero is no longer found in the team. Example: Show(false,
		/// false) after viewing the hero's info keeps the reveal while that hero is still in the
		/// team.
		/// </summary>
		public void Show(bool isFromAdv, bool clearHeroData = true)
		{
			foreach (var item in btnEmploys) {
                item.IsEnable = true;
			}
			openFromAdv = isFromAdv;
			bool newHeroRemvoe = false;
			if (newHero!=null)
			{
				newHeroRemvoe = GameCenter.Controller.Model.HeroTeam.Heros.FirstOrDefault(o => o.HeroId == newHero.HeroId) == null;
			}
            if(clearHeroData || newHeroRemvoe)
		    {
				ClearNewHero();
			}
			Show();
		}

        /// <summary>
        /// The hero sprite is drawn after the components, with the static UseNormalScale turned off
        /// only for this draw and then restored.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
            if (m_newHeroSprite != null)
            {
                var normal = FSprite.UseNormalScale;
                FSprite.UseNormalScale = false;
                m_newHeroSprite.Draw(g);
                FSprite.UseNormalScale = normal;
            }
        }

        /// <summary>
        /// Routes a recruit click by the button's type. Diamond sends a free request with cost 0
        /// when the free countdown has ended, and otherwise checks ingots before asking for
        /// confirmation. ManyDiamond does the same ingot check without a free path. All other types
        /// go through the one-second throttle.
        /// </summary>
        void OnEmployClick(object sender, EventArgs e)
        {
            CButton cb = (CButton)sender;
            var employItem = (EmployItem)cb.Tag;
            if (employItem.Type == EmployType.Diamond)
            {
                if (tcFreeLessTime.IsTimeOver())
                {
                    if (employItem.Type == EmployType.Diamond)
                    {
                        GameCenter.Controller.Hero.Employ(EmployType.FreeIngotEmploy, 0);
                        return;
                    }
                }
                else
                {
                    //充值的显示提示
                    if (GameCenter.Controller.Model.Res.Ingot < employItem.Cost)
                    {
                        FrmMessage.Popup(Lang.Trans("单抽元宝不足"), PopupStyle.OKCannecl, (result) =>
                        {
                            if (result)
                            {
                                Game.FrmRechargeRecords.Show();
                            }
                        });
                        return;
                    }
                    FrmMessage.Popup(Lang.Trans("是用元宝否招募英雄?"), PopupStyle.OKCannecl, (result) =>
                    {
                        if (result)
                        {
                            GameCenter.Controller.Hero.Employ(employItem.Type, 0);
                        }
                    });
                    return;
                }
            }
            if (employItem.Type == EmployType.ManyDiamond)
            {
                //充值的显示提示
                if (GameCenter.Controller.Model.Res.Ingot < employItem.Cost)
                {
                    FrmMessage.Popup(Lang.Trans("十连抽元宝不足"), PopupStyle.OKCannecl, (result) =>
                    {
                        if (result)
                        {
                            Game.FrmRechargeRecords.Show();
                        }
                    });
                    return;
                }
                FrmMessage.Popup(Lang.Trans("是用元宝否招募英雄?"), PopupStyle.OKCannecl, (result) =>
                {
                    if (result)
                    {
                        GameCenter.Controller.Hero.Employ(employItem.Type, 0);
                    }
                });
                return;
            }
            // Example: a click at 10.2 s server time sends a request and blocks further clicks
            // until 11.2 s, unless a result arrives first and resets the throttle.
            if (OneServer.NowTime > nextEmployTime)
            {
                // The cost comes from the controller's current request list and falls back to 0
                // when no entry matches the type.
                var er = GameCenter.Controller.Hero.EmployResouceRequest.FirstOrDefault(o => o.Type == employItem.Type);
                int cost = 0;
                if (er != null) cost = er.Cost;
                GameCenter.Controller.Hero.Employ(employItem.Type, cost);
                nextEmployTime = OneServer.NowTime.AddSeconds(1);
            }
        }
        /// <summary>
        /// On success, pauses the marquee and hands the display work to Game.Invoke. On failure,
        /// floats the result enum's description. The throttle is reset in both cases.
        /// </summary>
        void OnEmployResultEvent(object sender, EmployResultEventArgs e)
        {
            if (e.Result == EmployResult.Success)
            {
                this.Game.CMarqueeText.IsPause = true;
                AdvGame.Game.Invoke((t) =>
                {
                    // The callback returns false without doing anything while the loading or
                    // reward form is visible, and returns true once it has handled the result.
                    if (this.Game.FrmLoading.IsVisable || this.Game.FrmPromptRewardProperty.IsVisable)
                    {
                        //如果说 抽卡之后有其他业务界面活动的 可以抽完之后 再执行活动
                        return false;
                    }
                    //完成指引
                    GameCenter.Controller.Player.UpdateUserGuidStatus(Adventure.Client.Entity.UserGuids.UserGuidTypes.HeroRecruit);
                    // Exactly one hero is revealed on this form, and only this branch unpauses the
                    // marquee. A null array or several heroes go to FrmEmployManyHero with the
                    // buttons re-enabled.
                    if (e.NewHeros != null && e.NewHeros.Length == 1)
                    {
                        Game.CMarqueeText.IsPause = false;
                        var hero = e.NewHeros[0];
                        newHero = hero;
                        m_newHeroSprite = AdvGame.FScene.FSprite.CreateSpriteByID(
                            hero.IconId, this);
                        // Fixed spot for the sprite, near the name label at 360, 614.
                        m_newHeroSprite.X = 362;
                        m_newHeroSprite.Y = 574;
                        //金色光效
                        m_newHeroSprite.IsSplashGold = (hero.Quality == QualityType.Gold);

                        m_NewHeroName.Text = hero.Name;
                        // The quality png is loaded from this form's folder; a null png leaves the
                        // frame empty.
                        var png = hero.Quality.GetQualityTypePng();
                        if (png != null)
                        {
                            colorImg.Image = FContent.LoadImage(baseFolder + png);
                        }
                        else
                        {
                            colorImg.Image = null;
                        }

                        // Sprite, name and frame start invisible and are brought in by the fade
                        // tween.
                        m_newHeroSprite.Opacity = 0;
                        m_NewHeroName.Opacity = 0;
                        colorImg.Opacity = 0;

                        m_labAcceptanceSpeech.IsVisval = false;

                        // Stops an earlier typing tween, whose callbacks would otherwise keep
                        // writing the speech label.
                        if (aniAcceptanceSpeech != null)
                        {
                            aniAcceptanceSpeech.Stop();
                        }
                        m_labAcceptanceSpeech.Text = newHero.HeroTemplate.AcceptanceSpeech;

                        //播放招募的音频
                        AudioManager.PlayEffect("resources/audios/WaveSoldier");

                        //播放招募的动画
                        aniEmploy.SpeedPlay(0.75f);
                        // Example: a TotalTime of 4000 gives time 3000, so a 1500 ms delay is
                        // followed by a 1500 ms fade from 0 to 1.
                        var time = aniEmploy.TotalTime * 0.75f;
                        animation1 = TweenLite.To(0, 0, time / 2f, Linear.EaseIn, (xSpan) =>
                        {                     
                        }, () =>
                        {
                            animation2 = TweenLite.To(0, 1, time / 2f, Back.EaseInOut, (rate) =>
                            {
                                m_newHeroSprite.Opacity = rate;
                                m_NewHeroName.Opacity = rate;
                                colorImg.Opacity = rate;
                            }, null);                         
                        });

                        // Buttons stay disabled until aniEmploy_Done, so no new recruit starts
                        // during the reveal.
                        foreach (var item in btnEmploys)
                        {
                            item.IsEnable = false;
                        }
                    }
                    else
                    {
                        foreach (var item in btnEmploys)
                        {
                            item.IsEnable = true;
                        }
                        Game.FrmEmployManyHero.Show(e.NewHeros);
                    }
                    UpdateHeroCount();
                    return true;
                }, null);
            }
            else
            {
                FrmMessage.Float(UIUtils.GetEnumDescription(e.Result));
            }
            nextEmployTime = DateTime.MinValue;
        }

        /// <summary>
        /// True when some Money item with a cost above zero has that amount of its resource in the
        /// bag. Costs stay 0 until a sync arrives, so it returns false before the first sync.
        /// </summary>
        public bool HasEmployGoods()
        {
            bool isExit = false;
            if (m_employItem != null)
            {
                foreach (var item in m_employItem)
                {
                    if (item.Type == EmployType.Money && item.Cost > 0)
                    {
                        isExit = GameCenter.Controller.Bag.IsExistResource(item.ResId, item.Cost);
                        if (isExit) break;
                    }
                }
            }
            return isExit;
        }
        /// <summary>
        /// True while the recruit animation is visible; aniEmploy_Done hides it when the animation
        /// ends.
        /// </summary>
        public bool IsAnimPlaying { get { return aniEmploy.IsVisval; } }
        #region 视图绘制
        FormComponentManager components = new FormComponentManager();
        /// <summary>
        /// Folder all images of this form load from; UsingImageRoot reports it as the form's only
        /// image root.
        /// </summary>
        string baseFolder = FContent.PATH_UI + "招募1280/";
        void AddChild(ComponentBase c) { components.Add(c); }
        public override string[] UsingImageRoot
        {
            get
            {
                return new[] { baseFolder };
            }
        }
        /// <summary>
        /// m_background is created first because the centring in the constructor and several later
        /// positions use it.
        /// </summary>
        void InitForm()
        {
            FImage img = FContent.LoadImage(baseFolder + "招募-new-1280_02_02_02.png");
            m_background = ProgressBarExtend.CreateImage(this, img, 0, 0);
            AddChild(m_background);

            // Row i gives the x, y of button i for the item at index i of m_employItem.
            int[,] btnXY = new[,] { { 313, 764 }, { 82, 628 }, { 545, 359 }, { 542, 628 }, { 314, 228 }, { 83, 360 } };
            m_employItem = new[]
            {
                new EmployItem() { Type = EmployType.Money,ImgFormat= "金币.png", Description = "花钱的", ResId=1},
                new EmployItem() { Type = EmployType.HuiHuang, ImgFormat= "辉煌.png", Description = "花钱的", ResId=302},
                new EmployItem() { Type = EmployType.Diamond,ImgFormat= "血钻.png", Description = "花RMB的", ResId=2},
                new EmployItem() { Type = EmployType.ManyDiamond, ImgFormat= "血钻.png", Description = "花RMB的", ResId=2},
                new EmployItem() { Type = EmployType.LvDong, ImgFormat= "律动.png", Description = "花钱的", ResId=303},
                new EmployItem() { Type = EmployType.HunLuan, ImgFormat= "混乱.png", Description = "花钱的", ResId=301},
            };

            // Arrays sized 6 to match the six EmployItems.
            btnEmploys = new CButtonZoom[6];
            txtEmployGetShardHonor = new CTextArea[6];
            m_employsCost = new CCenterTextArea[6];
            var imgBtn = FContent.LoadImage(baseFolder + "招募-new-1280_02.png");
            for (int i = 0; i < btnEmploys.Length; i++)
            {
                CButtomZoom2 btn = new CButtomZoom2(this, imgBtn, imgBtn);
                if (m_employItem[i].Type == EmployType.Money)
                {
                    // Only the Money button gets a GuidName.
                    btn.GuidName = "招募";
                }
                btn.SetXY(btnXY[i, 0], btnXY[i, 1]);
                btn.Tag = m_employItem[i];
                btn.Click += OnEmployClick;
                btnEmploys[i] = btn;
                AddChild(btn);

                /*碎片Honor icon*/
                img = FContent.LoadImage(baseFolder + "荣誉碎片.png");
                // Each button carries a shard icon and a label whose value is read from
                // GlobalTemplate.Hero.EmployGetCost, indexed by the integer value of the item's
                // type.
                btn.AddChild(ProgressBarExtend.CreateImage(this, img, 25, 20));
                /*碎片Honor 文字*/
                txtEmployGetShardHonor[i] = ProgressBarExtend.CreateTextArea(this, 60, 60);
                txtEmployGetShardHonor[i].Text = GlobalTemplate.Hero.EmployGetCost[(int)m_employItem[i].Type].ToString();
                btn.AddChild(txtEmployGetShardHonor[i]);

                /*花费金币背景*/
                img = FContent.LoadImage(baseFolder + "价格底.png");
                // The price background sits 95 units below the button; the cost icon and cost text
                // are placed relative to it.
                var imgPrice = ProgressBarExtend.CreateImage(this, img, btn.X, btn.Y + 95);
                AddChild(imgPrice);
                /*花费金币Icon*/
                img = FContent.LoadImage(baseFolder + m_employItem[i].ImgFormat);
                var imgCoin = ProgressBarExtend.CreateImage(this, img, imgPrice.X - 20, imgPrice.Y - 10);
                imgCoin.Scale = new Vector2(0.6f, 0.6f);
                AddChild(imgCoin);
                /*花费金币 文字*/
                var textArea = new CCenterTextArea(this);
                textArea.SetXY(imgPrice.X + 55, imgPrice.Y + 12);
                // The Money price background is moved 32 left and stretched 1.5 times
                // horizontally. Icon and text X are recomputed from the new position, while the
                // text keeps the Y it already got.
                if (m_employItem[i].Type == EmployType.Money)
                {
                    imgPrice.X = btn.X - 32;
                    imgPrice.Scale = new Vector2(1.5f, 1f);
                    imgCoin.X = imgPrice.X - 20;
                    textArea.X = imgPrice.X + 80;
                }
                m_employsCost[i] = textArea;

                // The same cost label is stored on the item so the sync handler can reach it by
                // type.
                m_employItem[i].txtResCostNum = textArea;
                AddChild(textArea);
            }

            /*底纹*/
            img = FContent.LoadImage(baseFolder + "shadow.png");
            var imgBottom = ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(m_background, img) - 30, m_background.Y + 650);
            imgBottom.Scale = new Vector2(1.4f, 1.6f);
            AddChild(imgBottom);
            RichTextBlock2 rich = new RichTextBlock2(this, null, 300);
            rich.Text = Lang.Trans("招募.招募说明TIPS");
            rich.SetXY(imgBottom.X + 20, imgBottom.Y + 2);
            rich.MaxWidth = 600;
            rich.Leading = 10;
            AddChild(rich);
            // Three label slots for the three badge items, in array order: HuiHuang at y 60,
            // LvDong at 108 and HunLuan at 156. They line up with the badge icons placed below at
            // y 63, 111 and 156.
            int[,] itemsPoint = new[,]
            {
				{422,60},
				{422,108},
				{422,156}
				}
            ;
            int itemsIndex = 0;
            foreach (var item in m_employItem)
            {
                // Money, Diamond and ManyDiamond get no ShowText, so OnUpdate skips them.
                if (item.Type != EmployType.Money && item.Type != EmployType.Diamond && item.Type != EmployType.ManyDiamond)
                {
                    var text = new CTextArea(this);
                    text.X = itemsPoint[itemsIndex, 0];
                    text.Y = itemsPoint[itemsIndex, 1];
                    AddChild(text);
                    item.ShowText = text;
                    itemsIndex++;
                }
            }
            img = FContent.LoadImage(baseFolder + "辉煌徽记.png");
            AddChild(ProgressBarExtend.CreateImage(this, img, 285, 63));
            img = FContent.LoadImage(baseFolder + "律动徽记.png");
            AddChild(ProgressBarExtend.CreateImage(this, img, 285, 111));
            img = FContent.LoadImage(baseFolder + "混乱徽记.png");
            AddChild(ProgressBarExtend.CreateImage(this, img, 285, 156));

            // Ingot, money and fragment totals sit in the x 530 column, on the same rows as the
            // badge counts.
            m_labIngot = ProgressBarExtend.CreateTextArea(this, 530, 60);
            AddChild(m_labIngot);

            m_labMoney = ProgressBarExtend.CreateTextArea(this, 530, 108);
            AddChild(m_labMoney);

            m_labShardHonor = ProgressBarExtend.CreateTextArea(this, 530, 156);
            AddChild(m_labShardHonor);

            /*返回*/
            img = FContent.LoadImage(baseFolder + "BackButton.png");
            btnClose = new CButtonZoom(this, img, null);
            btnClose.GuidName = "返回";
            btnClose.SetXY(73, 916);
            AddChild(btnClose);
            /*帮助TIPS*/
            btnHelp = new CButtonZoom(this, FContent.LoadImage(baseFolder + "规则说明_01.png"), null);
            btnHelp.SetXY(m_background.X + 580, m_background.Y + 210);
            btnHelp.Click += (s, e) =>
            {
                this.Game.FrmHelpTips.ShowTips(Lang.Trans("招募.帮助标题"), Lang.Trans("招募.帮助正文"));
            };
            AddChild(btnHelp);
            /*限时招募*/
            imgCurrentFreeBG = new CImage(this);
            imgCurrentFreeBG.GuidName = "限时招募";
            imgCurrentFreeBG.Image = FContent.LoadImage(baseFolder + "shadow.png");
            imgCurrentFreeBG.SetXY(m_background.X + 510, m_background.Y + 495);
            AddChild(imgCurrentFreeBG);

            imgCurrentFree = new CImage(this);
            imgCurrentFree.GuidName = "当前免费";
            imgCurrentFree.Image = FContent.LoadImage(baseFolder + "当前免费.png");
            imgCurrentFree.SetXY(imgCurrentFreeBG.X + 30, imgCurrentFreeBG.Y + 5);
            AddChild(imgCurrentFree);

            tcFreeLessTime = new CTextCountdown(this);
            tcFreeLessTime.GuidName = "免费剩余时间";
            tcFreeLessTime.SetXY(imgCurrentFreeBG.X + 10, imgCurrentFreeBG.X - 10);
            tcFreeLessTime.TimeType = TimeType.useHours;
            AddChild(tcFreeLessTime);

            taFree = new CTextArea(this);
            taFree.GuidName = "免费";
            // taFree is placed just right of the countdown, using the countdown's width at
            // construction time.
            taFree.SetXY(tcFreeLessTime.X + tcFreeLessTime.Width + 2, tcFreeLessTime.Y);
            taFree.Text = "免费";
            taFree.FontColor = Color.green;
            AddChild(taFree);
            //招募价格
            CTextArea txtMake = ProgressBarExtend.CreateTextArea(this, m_background.X + 330, m_background.Y +920);
            txtMake.FontColor =(GloFunc.Ins.BrownColor);
            txtMake.Text = Lang.Trans("招募价格刷新");
            AddChild(txtMake);

            labLessTime = new CTextCountdown(this);
            labLessTime.GuidName = "刷新时间";
            labLessTime.SetXY(518, 918);
            AddChild(labLessTime);

            //任务英雄数量
            m_CurrentHeros = ProgressBarExtend.CreateCenterTextArea(this, 128 + 16, 120 + 14);
            AddChild(m_CurrentHeros);

            // 新招募英雄
            m_NewHeroName = ProgressBarExtend.CreateCenterTextArea(this, 360, 614);
            AddChild(m_NewHeroName);

            colorImg = ProgressBarExtend.CreateImage(this, null, 303, 476);
            colorImg.Scale = new Vector2(1.25f, 1.25f);
            AddChild(colorImg);

            // A 160 by 160 area starting 20 units up and left of the quality frame; it stays
            // disabled until the animation finishes.
            hitViewHero = ProgressBarExtend.CreateHitArea(this, colorImg.X - 20, colorImg.Y - 20, 160, 160);
            hitViewHero.IsEnable = false;
            AddChild(hitViewHero);

            //说话
            img = FContent.LoadImage(baseFolder + "气泡.png");
            m_labAcceptanceSpeech = new CTextAreaBG(this);
            m_labAcceptanceSpeech.AllowMultiLine = true;
            m_labAcceptanceSpeech.AutoWidth = false;
            // The speech bubble is 180 wide with multi-line text and sits above the frame; it is
            // hidden until aniEmploy_Done shows it.
            m_labAcceptanceSpeech.X = colorImg.X - 60 + 40;
            m_labAcceptanceSpeech.Y = colorImg.Y - 100;
            m_labAcceptanceSpeech.Width = 180;
            m_labAcceptanceSpeech.SetBackgound(img, -18, -20);
            m_labAcceptanceSpeech.IsVisval = false;
            m_labAcceptanceSpeech.FontColor = new Color(0.2509804f, 0.12156863f, 0.07450981f);
            AddChild(m_labAcceptanceSpeech);

            // Non-looping animation, stopped at creation so it plays only when a single-hero
            // result calls SpeedPlay.
            aniEmploy = new AdvGame.View.Components.CAnimation(this, "recruit", 92, 3833, baseFolder, 120, 4);
            aniEmploy.SetXY(-24, 112);
            aniEmploy.Scale = new Vector2(2f, 2f);
            aniEmploy.IsLoop = false;
            aniEmploy.Stop();

            AddChild(aniEmploy);
        }
        #endregion
    }

}

/*
 * Builds one shop activity panel from an ActiveRecord. Construction looks up the activity and
 * recharge templates, loads the price glyphs and the child images and text, and wires the claim
 * and recharge buttons to controller calls. UpdateActionStatus then works out which of the claim
 * button, claimed tag, recharge button and remaining-days text are visible. It uses the record's
 * status, join counts and last reward date against the server date. ResetPosition places every
 * child relative to the background image's width and stores the price anchor, and OnUpdate and
 * OnDraw pass each frame on to the children, buttons and any blink animation.
 */
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Entity.Template.GameActive;
using Adventure.Client.Entity.Template;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.RichText;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Time;
using DogSE.Library.Util;
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Adventure.Client.Entity.Template.Global;

namespace AdvGame.View.Forms.Shop
{
    internal class ShopActive : ComponentBase
    {
        //活动数据
        ActiveRecord m_active;
        ActiveTemplate m_activeTemplate;
        /// <summary>
        /// Read again on every recharge click, and checked for null both there and in OnDraw before
        /// its price is used.
        /// </summary>
        RechargeTemplate m_rechargeTemplate;

        //充值价格位置
        float m_rechargePriceX;
        /// <summary>
        /// Set only by ResetPosition, so the price is drawn at the origin until that has been
        /// called.
        /// </summary>
        float m_rechargePriceY;

        String m_baseFolder = FContent.PATH_UI + "商店/";
        //颜色
        Color m_titleColor = new Color(0.23137255f, 0.078431375f, 0.15686275f);
        Color m_leftDayColor = new Color(0.972549f, 0.8784314f, 0.078431375f);
        Color m_textColor = new Color(0.258823544f, 0.16470589f, 0.09019608f);

        //组件
        private FormComponentManager components = new FormComponentManager();

        //闪烁动画
        CAnimation aniBlink, aniRedBlink;

        CButtonZoom m_activeGetRewardBtn;				//领取按钮
        CButtonZoom m_rechargeBtn;						//充值按钮
        CImage m_activeBackImg;							//背景板
        CImage m_activeHasGotTagImg;					//已领取标记
        CImage m_activeIconImg;							//图标
        CTextArea m_activeTitleText;					//活动标题
        CTextArea m_activeLeftDayText;					//剩余天数

        RichTextBlock2 describesText;//描述文本

        /// <summary>
        /// Maps each character of the price string to the image that g.ImageText draws for it; only
        /// the ten digits, '$', '￥' and '.' are loaded.
        /// </summary>
        Dictionary<char, FImage> m_numberImages;       //数字

        /// <summary>
        /// The templates must be resolved before InitForm, because InitForm reads their names, icon
        /// id and join limits.
        /// </summary>
        public ShopActive(FrmBase parent, ActiveRecord active)
            : base(parent)
        {
            m_active = active;

            m_activeTemplate = Templates.GetActiveTemplate(active.TemplateId);

            m_rechargeTemplate = Templates.GetRechargeTemplate(m_activeTemplate.RechargeTemplateId);

            InitForm();
        }

        /// <summary>
        /// Children added here are updated and drawn through the component manager. The two buttons
        /// are never added and are handled directly in OnUpdate and OnDraw.
        /// </summary>
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        protected override void OnUpdate(int milliseconds)
        {
            m_activeGetRewardBtn.Update(milliseconds);
            m_rechargeBtn.Update(milliseconds);
            components.Update(milliseconds);
            // The animations exist only when the template's FlashGold is 1 or 2, so each one is
            // null-checked.
            if (aniRedBlink != null)
            {
                aniRedBlink.Update(milliseconds);
            }
            if (aniBlink != null)
            {
                aniBlink.Update(milliseconds);
            }

            base.OnUpdate(milliseconds);
        }

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="g"></param>
        protected override void OnDraw(FScene.Graphics.FGraphics g)
        {
            components.Draw(g);
            m_activeGetRewardBtn.Draw(g);
            m_rechargeBtn.Draw(g);
            describesText.Draw(g);
            // The price is painted only while the recharge button shows and the template has a
            // positive price.
            if (m_rechargeBtn.IsVisval && m_rechargeTemplate != null && m_rechargeTemplate.Price > 0)
            {
                string priceText = GlobalTemplate.Game.CurrencyType + m_rechargeTemplate.Price.ToString();
                int priceOffset = 40;
                // Longer strings move the start further left by 23 per character past five. With a
                // one-character currency type, "$1280" keeps an offset of 40 while "$12800" gets
                // 63, so the text grows leftward from the anchor.
                priceOffset+=(priceText.Length > 5 ? (priceText.Length - 5) : 0)*23;
                g.ImageText(priceText, m_rechargePriceX - priceOffset, m_rechargePriceY, m_numberImages, 0, null, null, -20);
            }

            // The animations are drawn after the buttons and text so that they sit on top of them.
            if (aniRedBlink != null)
            {
                aniRedBlink.Draw(g);
            }
            if (aniBlink != null)
            {
                aniBlink.Draw(g);
            }

            base.OnDraw(g);
        }

        /// <summary>
        /// 初始化表单
        /// </summary>
        private void InitForm()
        {
            m_numberImages = new Dictionary<char, FImage>();
            // Each digit is keyed by its character and loaded from "<digit>_1.png" in the shop
            // folder.
            for (int i = 0; i < 10; i++)
            {
                string c = i.ToString();
                m_numberImages.Add(c[0], FContent.LoadImage(m_baseFolder + c + "_1.png"));
            }
            m_numberImages.Add('$', FContent.LoadImage(m_baseFolder + "$.png"));
            m_numberImages.Add('￥', FContent.LoadImage(m_baseFolder + "￥.png"));
            m_numberImages.Add('.', FContent.LoadImage(m_baseFolder + "..png"));


            m_activeBackImg = new CImage(Parent);
            m_activeBackImg.Image = FContent.LoadImage(m_baseFolder + "商店底板_03.png");
            AddChild(m_activeBackImg);

            m_activeHasGotTagImg = new CImage(Parent);
            m_activeHasGotTagImg.Image = FContent.LoadImage(m_baseFolder + "geted.png");
            AddChild(m_activeHasGotTagImg);

            m_activeIconImg = new CImage(Parent);
            m_activeIconImg.Image = FContent.LoadImage(m_baseFolder + m_activeTemplate.ActiveIconId + ".png");
            AddChild(m_activeIconImg);

            m_activeTitleText = new CTextArea(Parent, 110);
            m_activeTitleText.Text = m_activeTemplate.Name;
            m_activeTitleText.FontColor = m_titleColor;
            AddChild(m_activeTitleText);

            // Remaining days equal the join limit minus the joins used, for example 30 - 12 = 18.
            // The text is hidden when none are left or when the template allows fewer than two
            // joins.
            var leftDay = m_activeTemplate.MaxJoinTimes - m_active.HasJoinTimes;
            m_activeLeftDayText = new CTextArea(Parent, 110);
            m_activeLeftDayText.Text = Lang.TransFormat("商店月卡.剩余天{0}数", leftDay.ToString());
            m_activeLeftDayText.FontColor = m_leftDayColor;
            if (leftDay <= 0 || m_activeTemplate.MaxJoinTimes < 2)
            {
                m_activeLeftDayText.IsVisval = false;
            }

            AddChild(m_activeLeftDayText);

            describesText = new RichTextBlock2(Parent, null, 300);
            AddChild(describesText);

            m_activeGetRewardBtn = new CButtonZoom(Parent,
                FContent.LoadImage(m_baseFolder + "get.png"), null);
            m_activeGetRewardBtn.Click += (s, e) =>
            {
                // Claiming only sends the activity's template id to the controller; this panel
                // updates only when UpdateActionStatus is called again.
                GameCenter.Controller.GameActive.GetActiveReward(m_active.TemplateId);
            };

            //充值
            m_rechargeBtn = new CButtonZoom(Parent,
                FContent.LoadImage(m_baseFolder + "buy.png"), null);
            m_rechargeBtn.Click += (s, e) =>
            {
                // The template is fetched again when clicked, and its price is passed on as an int
                // together with the channel id.
                m_rechargeTemplate = Templates.GetRechargeTemplate(m_activeTemplate.RechargeTemplateId);
                if(m_rechargeTemplate != null)
                    GameCenter.Controller.Recharge.GetRechargeParam(m_rechargeTemplate.Id, (int)m_rechargeTemplate.Price, Game.ChannelId);
                return;
            };
            // The recharge button starts hidden and disabled; the UpdateActionStatus call below
            // decides its real state.
            m_rechargeBtn.IsVisval = m_rechargeBtn.IsEnable = false;

            UpdateActionStatus(m_active);

        }

        /// <summary>
        /// 是否可领取
        /// </summary>
        /// <returns></returns>
        public bool CanRecive()
        {
            // Reflects the claim button's enabled state as last set by UpdateActionStatus.
            return m_activeGetRewardBtn.IsEnable;
        }

        /// <summary>
        /// 更新活动状态
        /// </summary>
        /// <param name="active"></param>
        public void UpdateActionStatus(ActiveRecord active = null)
        {
            // With no argument the stored record is used. The Finish promotion below writes to the
            // record given, while the checks after it read m_active.
            if (active == null)
            {
                active = m_active;
            }
            m_activeTemplate = Templates.GetActiveTemplate(active.TemplateId);

            // A triggered, unclaimed activity becomes Finish once the bag holds the condition
            // resources, with ids and counts matched by index.
            if (active.HasTrigged
                && active.Status != ActiveStatus.HasGot
                && GameCenter.Controller.Bag.IsExistResources(m_activeTemplate.ConditionResIds.ToArray(),
                m_activeTemplate.ConditionResCounts.ToArray()))
            {
                active.Status = ActiveStatus.Finish;
            }

            // These checks run in order and later ones overwrite earlier ones. The join-count
            // block below always sets the button and tag, and a None status then overrides
            // everything.
            if (m_active.Status != ActiveStatus.Finish)
            {
                m_activeGetRewardBtn.IsEnable = m_activeGetRewardBtn.IsVisval = false;
            }

            if (m_active.Status == ActiveStatus.HasGot)
            {
                m_activeHasGotTagImg.IsVisval = true;
            }

            if (m_active.HasJoinTimes >= m_activeTemplate.MaxJoinTimes)
            {
                m_activeHasGotTagImg.IsVisval = true;
                m_activeGetRewardBtn.IsEnable = m_activeGetRewardBtn.IsVisval = false;
            }
            else
            {
                //是否当天获取
                if (m_activeTemplate.MaxJoinTimes > 0 && m_active.LastGetRewardDateEx.Date < OneServer.NowTime.Date)
                {
                    m_activeHasGotTagImg.IsVisval = false;
                    m_activeGetRewardBtn.IsEnable = m_activeGetRewardBtn.IsVisval = true;
                }
                else
                {
                    m_activeHasGotTagImg.IsVisval = true;
                    m_activeGetRewardBtn.IsEnable = m_activeGetRewardBtn.IsVisval = false;
                }
            }
            // An activity that has not started never shows the claimed tag or the claim button.
            if (m_active.Status == ActiveStatus.None)
            {
                m_activeHasGotTagImg.IsVisval = m_activeGetRewardBtn.IsEnable = m_activeGetRewardBtn.IsVisval = false;
            }

            //更新充值
            if (m_active.Status == ActiveStatus.None)
            {
                m_rechargeBtn.IsVisval = m_rechargeBtn.IsEnable = true;
            }
            else if (m_active.Status == ActiveStatus.HasGot)
            {
                if (m_active.LastGetRewardDateEx.Date == OneServer.NowTime.Date)
                    m_rechargeBtn.IsVisval = m_rechargeBtn.IsEnable = false;
                else
                {
                    m_rechargeBtn.IsVisval = m_rechargeBtn.IsEnable = true;
                }
            }
            else
            {
                m_rechargeBtn.IsVisval = m_rechargeBtn.IsEnable = false;
            }


            m_activeTitleText.Text = m_activeTemplate.Name;
            describesText.Text = m_activeTemplate.Describes;

            // The days text and the recharge button are never shown together. Above 1000 days a
            // different text key is used and the number is passed as an int rather than a string.
            if (m_rechargeBtn.IsVisval)
            {
                m_activeLeftDayText.IsVisval = false;
            }
            else
            {
                var leftDay = m_activeTemplate.MaxJoinTimes - m_active.HasJoinTimes;
                if (leftDay > 1000)
                {
                    m_activeLeftDayText.Text = Lang.TransFormat("商店月卡.大于1000天{0}", leftDay);
                }
                else
                {
                    m_activeLeftDayText.Text = Lang.TransFormat("商店月卡.剩余天{0}数", leftDay.ToString());
                }
                m_activeLeftDayText.IsVisval = true;
            }

            //闪烁
            if (m_activeTemplate.FlashGold == 1 && aniBlink == null)
            {
                aniBlink = new CAnimation(Parent, "blink", 23, 1150, m_baseFolder, 120, 4);
                aniBlink.Scale = new Vector2(0.7f, 0.7f);
            }
            //红色闪烁
            if (m_activeTemplate.FlashGold == 2 && aniRedBlink == null)
            {
                aniRedBlink = new CAnimation(Parent, "RedStar", 23, 1150, m_baseFolder, 120, 4);
                aniRedBlink.Scale = new Vector2(0.7f, 0.7f);
            }
        }

        /// <summary>
        /// 获取活动id
        /// </summary>
        public ActiveRecord GetActive()
        {
            return m_active;
        }

        /// <summary>
        /// 重新设置面板位置
        /// </summary>
        /// <param name="px"></param>
        /// <param name="py"></param>
        public void ResetPosition(float px, float py)
        {
            // All positions are offsets from the background, so it must have its image; InitForm
            // loads it.
            m_activeBackImg.SetXY(px, py);
            // The claim button sits 185 pixels in from the background's right edge and 71 below
            // its top.
            m_activeGetRewardBtn.SetXY(px + m_activeBackImg.Image.Width - 185, py + 71);
            // The recharge button reuses the claim button's position.
            m_rechargeBtn.SetXY(m_activeGetRewardBtn.X, m_activeGetRewardBtn.Y);
            m_activeHasGotTagImg.SetXY(px + m_activeBackImg.Image.Width - 150, py + 80);
            m_activeIconImg.SetXY(px + 30, py + 45);
            if (aniBlink != null)
            {
                // Both blink animations sit 6 pixels right of and above the icon, but only if
                // UpdateActionStatus has already created them.
                aniBlink.SetXY(m_activeIconImg.X + 6, m_activeIconImg.Y - 6);
            }

            if (aniRedBlink != null)
            {
                aniRedBlink.SetXY(m_activeIconImg.X + 6, m_activeIconImg.Y - 6);
            }
            m_activeTitleText.SetXY(px + 145, py + 27);
            // The days text is right-aligned 36 pixels inside the background's edge using its
            // current width. Call this again after the text changes.
            m_activeLeftDayText.SetXY(px + m_activeBackImg.Image.Width - m_activeLeftDayText.Width - 36, py + 27);
            describesText.SetXY(px + 160, py + 71);

            // The price anchor is 116 pixels left of the background's right edge, and OnDraw
            // shifts it further left for long prices.
            m_rechargePriceX = px + m_activeBackImg.Image.Width - 100 - 16;
            m_rechargePriceY = py + 24;
        }

    }
}

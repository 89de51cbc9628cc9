/*
 * Shows the player's VIP level, how many ingots are still needed to reach a target level, a
 * progress bar toward it and a button that opens the VIP form. InitForm builds the children once
 * and subscribes to recharge results. The owner then calls SetData with the current level and an
 * optional target. SetData works out the remaining amount and the bar value, then switches between
 * the remaining-amount layout and the full layout, depending on whether a template exists for the
 * target. After a successful recharge, SetData runs again with the last requested target.
 */
using System;

using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.FScene.Content;
using AdvGame.View.Components;
using UnityEngine;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.GameActive;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Logic.Entity.Template.Fight;
using Adventure.Client.Entity.Common;
using Adventure.Client.Logic.Controller;
using DogSE.Library.Util;
using AdvGame.View.Forms.HeroView.Components;




namespace AdvGame.View.Forms.Recharges
{
    /// <summary>
    /// Vip信息控件
    /// </summary>
    class VipInfoForRecharge : ComponentBase
    {

       /// <summary>
       /// Every child built in InitForm is added here and updated and drawn through it.
       /// </summary>
       private  readonly SubComponentManager components;
        /// <summary>
        /// 背景
        /// </summary>
        private CImage backImg;
        /// <summary>
        /// 当前Vip等级说明文字
        /// </summary>
        private CCenterTextArea curVipLevelTxt;
        /// <summary>
        /// 提示玩家离下一个Vip还差多少前充值金额
        /// </summary>
        private CTextArea txtNumber;
        /// <summary>
        /// Vip等级图片
        /// </summary>
        private CImage imgVipLevel;
        /// <summary>
        /// 下一个Vip等级图片
        /// </summary>
        private CImage imgVipNextLevel;
        /// <summary>
        /// 充值金额说明文字
        /// </summary>
        private CImage ingotImg;
        /// <summary>
        /// 进度条
        /// </summary>
        private CProgressBarMask m_progress;
       /// <summary>
        /// 下一个Vip等级说明文字
       /// </summary>
       private CCenterTextArea nextVipLevelTxt;

       /// <summary>
       /// 下一个Vip
       /// </summary>
       private VipLevelTemplate nextVipTemplate;

       /// <summary>
        ///提示玩家的当前Vip是否已经达到满级
       /// </summary>
       private CImage vipFullImg;

       /// <summary>
        /// 当前Vip
       /// </summary>
       private VipLevelTemplate vipTemplate;

       /// <summary>
       /// 离下一个Vip的话的文字
       /// </summary>
       private CImage vipTxt1;

       /// <summary>
       /// 离下一个Vip
       /// </summary>
       private CImage vipTxt2;

       /// <summary>
       /// Vip奖励按钮
       /// </summary>
       private CButtonZoom vipBtn;

        /// <summary>
        /// 需要显示的下一个Vip等级
        /// </summary>
        int nextLevel;

        /// <summary>
        /// 调用者传入的下一个Vip等级(-1表示本级+1)
        /// </summary>
        int requestedNextLevel = -1;
        
        /// <summary>
        /// VIP
        /// </summary>
        string baseFolder = FContent.PATH_UI + "充值/";
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parent">父窗口</param>
        public VipInfoForRecharge(FrmBase parent)
            : base(parent)
        {
            components = new SubComponentManager(this);
            this.InitForm();
        }


        private void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }

        /// <summary>
        /// Child components update before the base class does, and they draw before it too.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            this.components.Update(milliseconds);
            base.OnUpdate(milliseconds);
        }


        protected override void OnDraw(FGraphics g)
        {
            this.components.Draw(g);
            base.OnDraw(g);
        }

        private void InitForm()
        {
            backImg = new CImage(this.Parent);
            backImg.Image = FContent.LoadImage(baseFolder + "panel02.png");
            backImg.SetXY(0, 0);
            AddChild(backImg);

            imgVipLevel = new CImage(this.Parent);
            imgVipLevel.Image = FContent.LoadImage(baseFolder + "badge_big.png");
            imgVipLevel.SetXY(30, 30);
            AddChild(imgVipLevel);


            imgVipNextLevel = new CImage(this.Parent);
            imgVipNextLevel.Image = FContent.LoadImage(baseFolder + "badge_small.png");
            AddChild(imgVipNextLevel);

            FImage progresolbackImage = FContent.LoadImage(baseFolder + "Progress-di.png");
            FImage progresolImage = FContent.LoadImage(baseFolder + "挖矿-进度条-1280_03.png");

            m_progress = new CProgressBarMask(this.Parent, progresolImage, null);
            m_progress.SetBackground(progresolbackImage, -6f, -6f);
            m_progress.SetXY(132.0f, 56.0f);
            AddChild(m_progress);

            vipFullImg = new CImage(this.Parent);
            vipFullImg.Image = FContent.LoadImage(baseFolder + "text03.png");
            // vipFullImg and vipTxt1 share the spot at 130,100. SetData shows exactly one of them.
            vipFullImg.SetXY(130, 100);
            AddChild(vipFullImg);

            vipTxt1 = new CImage(this.Parent);
            vipTxt1.Image = FContent.LoadImage(baseFolder + "text01.png");
            vipTxt1.SetXY(130, 100);
            AddChild(vipTxt1);

            ingotImg = new CImage(this.Parent);
            ingotImg.Image = FContent.LoadImage(baseFolder + "血钻.png");
            // The message is laid out as a chain: ingotImg starts where vipTxt1 ends, and
            // txtNumber starts where ingotImg ends. vipTxt2 is placed later, once the number's
            // width is known.
            ingotImg.SetXY(vipTxt1.X + vipTxt1.Image.Width, 100);
            AddChild(ingotImg);


            txtNumber = new CTextArea(this.Parent, 0x6E);
            txtNumber.SetXY(ingotImg.X + ingotImg.Image.Width, 94);
            txtNumber.FontScale = new Vector2(1.5f, 1.5f);
            AddChild(txtNumber);

            vipTxt2 = new CImage(this.Parent);
            vipTxt2.Image = FContent.LoadImage(baseFolder + "text02.png");
            // X is 0 only as a start. SetData moves vipTxt2 to follow the number.
            vipTxt2.SetXY(0, 100);
            AddChild(vipTxt2);


            // This gets 110, the same value that txtNumber and nextVipLevelTxt receive written as
            // 0x6E.
            curVipLevelTxt = new CCenterTextArea(this.Parent, 110);
            curVipLevelTxt.FontColor = Color.white;
            curVipLevelTxt.SetXY(imgVipLevel.X + 46f, imgVipLevel.Y + 39f);
            AddChild(curVipLevelTxt);

            nextVipLevelTxt = new CCenterTextArea(this.Parent, 0x6E);
            nextVipLevelTxt.FontColor = Color.white;
            nextVipLevelTxt.FontScale = new Vector2(0.7f, 0.7f);
            AddChild(nextVipLevelTxt);

            FImage vipBtnImage = FContent.LoadImage(baseFolder + "VIP button.png");
            vipBtn = new CButtonZoom(this.Parent, vipBtnImage, null, 0, 0, 0);
            vipBtn.SetXY(406.0f, 34.0f);
            vipBtn.Click += (s, e) => { Parent.Game.FrmVip.Show(); };
            AddChild(vipBtn);

            // After a successful top-up the panel is redrawn with the tier the caller asked for
            // (-1 is one above the new level), so the remaining amount and the bar reflect the new total.
            GameCenter.Controller.Recharge.RechargeResultEvent += (s, e) =>
            {
                // The handler reads requestedNextLevel when the event fires, so it uses the target
                // from the most recent SetData call.
                if (e.Result == Adventure.Client.Entity.Recharge.RechargeResultTypes.Success)
                {
                    SetData(GameCenter.Controller.Model.Player.VipLevel, requestedNextLevel);
                }
            };

        }

        /// <summary>
        /// 设置Vip数据
        /// </summary>
        public void SetData(int viplevel, int nlevel=-1)
        {
            // Both fields start from the argument. Only nextLevel is then turned into viplevel + 1
            // when it is -1.
            requestedNextLevel = nlevel;
            nextLevel = nlevel;
            vipTemplate = Templates.GetVipLevelTemplate(viplevel);
            curVipLevelTxt.Text = viplevel.ToString();
            //如果没有传入nextLevel 则表示下一级为本级+1 ,否则下一级为传入的值
            if (nextLevel == -1)
            {
                // For example, viplevel 3 with no target gives nextLevel 4.
                nextLevel = viplevel + 1;
            }
            nextVipTemplate = Templates.GetVipLevelTemplate(nextLevel);
            // A null template for the target means there is no further level to show, so the else
            // branch switches to the full layout.
            if (nextVipTemplate != null)
            {
                int recharge = 0;
                if (null != nextVipTemplate)
                {
                    //计算显示levelup的vip等级需要充值的元宝数
                    recharge = nextVipTemplate.RechargeIngot - GameCenter.Controller.Model.Player.RechargeRecords.TotalRecharge;
                    if (recharge < 0)
                    {
                        // If the total already passes the target, the amount shown is clamped to 0
                        // and the bar is shown full.
                        recharge = 0;
                        m_progress.Value = 1f;
                    }
                    else
                    {
                        //显示levelup的vip等级与当前vip的差值
                        int vipdelta = nextVipTemplate.RechargeIngot - vipTemplate.RechargeIngot;
                        //已经充值的元宝数占差值的多大
                        m_progress.Value = (vipdelta - recharge) / (float)vipdelta;
                    }
                }

                //显示相应的元件
                vipFullImg.IsVisval = false;
                vipTxt1.IsVisval = true;
                vipTxt2.IsVisval = true;

                txtNumber.IsVisval = true;
                ingotImg.IsVisval = true;

                imgVipNextLevel.IsVisval = true;
                nextVipLevelTxt.Text = nextLevel.ToString();
                nextVipLevelTxt.IsVisval = true;

                //设置显示的内容
                txtNumber.Text = recharge.ToString();
                // Positions are set after the number text, because vipTxt2 starts just past the
                // number's rendered width. The badge is placed 4 after vipTxt2 and 18 above the
                // message line, with its level text offset 30,27 inside it.
                float textWitdh = txtNumber.Width;
                vipTxt2.X = ingotImg.X + textWitdh + ingotImg.Image.Width;
                imgVipNextLevel.X = vipTxt2.X + vipTxt2.Image.Width + 4;
                imgVipNextLevel.Y = vipTxt1.Y - 18;
                nextVipLevelTxt.SetXY(imgVipNextLevel.X + 30, imgVipNextLevel.Y + 27);
            }
            else
            {
                m_progress.Value = 1f;
                // With no next template, the bar is full and every remaining-amount element is
                // hidden. The current level text and the VIP button stay as they were.
                nextVipTemplate = vipTemplate;
                vipFullImg.IsVisval = true;
                ingotImg.IsVisval = false;
                vipTxt1.IsVisval = false;
                vipTxt2.IsVisval = false;
                imgVipNextLevel.IsVisval = false;
                nextVipLevelTxt.IsVisval = false;
                txtNumber.IsVisval = false;
            }
        }


    }
}

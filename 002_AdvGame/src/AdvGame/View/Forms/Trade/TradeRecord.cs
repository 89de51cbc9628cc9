/*
 * Draws one row of the trade order list: either a regular order that trades a needed resource for
 * a reward, or a final-reward row, both with a claim button and a stamp image. SetData stores the
 * order and its task type, loads icons from resource templates, and lays out and colours the
 * children according to the order status and the player's bag count. The claim button passes the
 * stored task-type index to the trade task controller. IsStampAnimPlaying hides the stamp and
 * button while a stamp animation runs, and OnUpdate and OnDraw forward to the child controls.
 */
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.FScene.Content;
using AdvGame.View.Forms;
using AdvGame.View.Components;
using UnityEngine;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.TradeTasks;
using Adventure.Client.Entity.Common;

namespace AdvGame.View.Forms.Trade
{
    public class TradeRecord : ComponentBase
    #region--- 域 ---
    {
        string baseFolder = FContent.PATH_UI + "商会/";

        CImage m_backImg;
        CImage m_costOreImg;
        CImage m_rewardImg;
        CImage m_rewardBg;
        CButtonZoom m_getBtn;
        CImage m_statusImg;
        CTextArea m_hasResCountText;
        CTextArea m_costResCountText;
        CTextArea m_rewardCountText;


        Color m_hasResTextColor;
        Color m_hasResTextColor2;
        Color m_costResTextColor;
        Color m_rewardTextColor;

        /// <summary>
        /// Set from the task type in SetData and sent with the claim request; it also chooses which
        /// label images OnDraw paints.
        /// </summary>
        int orderIndex;//订单位置的索引
        TradeOrder orderCopy;
        #endregion

        #region --- 接口 ---
        /// <summary>
        /// Size follows the background image and is 0 before one exists.
        /// </summary>
        public override float Height
        {
            get 
            {
                if (m_backImg == null)
                    return 0;
                return m_backImg.Image.Height;
            }
           
        }
        public override float Width
        {
            get 
            {
                if (m_backImg == null)
                    return 0;
                return m_backImg.Image.Width;
            }

        }
        #endregion
        
        #region --- 构造函数 ---
        public TradeRecord(FrmBase parent)
            : base(parent)
        {
            InitForm();
        }
        /// <summary>
        /// 初始化器件
        /// </summary>
        private void InitForm()
        {
            // Children are created on the parent form, not on this component, and SetData later
            // places them at offsets from this row's X and Y.
            m_backImg = new CImage(Parent);
            m_backImg.Image = FContent.LoadImage(baseFolder + "普通底板_02.png");
            m_costOreImg = new CImage(Parent);
            m_rewardBg = new CImage(Parent);
            m_rewardBg.Image = FContent.LoadImage(baseFolder + "物品框_02.png");
            m_rewardImg = new CImage(Parent);
            m_statusImg = new CImage(Parent);
            // The stamp and the button start hidden until SetData decides from the order status
            // whether to show them.
            m_statusImg.IsVisval = false;
            m_statusImg.Image = FContent.LoadImage(baseFolder + "领取成功_02.png");

            m_getBtn = new CButtonZoom(Parent, FContent.LoadImage(baseFolder + "领取.png"));
            m_getBtn.IsVisval = false;
            m_getBtn.IsEnable = false;
            m_getBtn.Click += (s,e) =>
                {
                    // The button starts hidden and disabled, so it can only be clicked after
                    // SetData has filled orderIndex.
                    GameCenter.Controller.TradeTask.HandOverTradeTask(orderIndex);
                };
            m_hasResCountText = new CTextArea(Parent, 110);
            m_hasResCountText.IsVisval = false;
            
            m_costResCountText = new CTextArea(Parent, 110);
            m_costResCountText.IsVisval = false;

            m_rewardCountText = new CTextArea(Parent,110);
            m_rewardCountText.IsVisval = false;

            // The owned count is green when the bag holds enough of the needed resource and red
            // when it does not.
            m_hasResTextColor = Color.green;
            m_hasResTextColor2 = Color.red;

            m_costResTextColor = Color.white;
            m_rewardTextColor = Color.white;

            m_costResCountText.FontColor = m_costResTextColor;
            m_rewardCountText.FontColor = m_rewardTextColor;
        }
        
        #endregion

        #region--- 方法 ---
        protected override void OnUpdate(int milliseconds)
        {
            m_backImg.Update(milliseconds);
            m_costOreImg.Update(milliseconds);
            m_rewardImg.Update(milliseconds);
            m_getBtn.Update(milliseconds);
            m_statusImg.Update(milliseconds);
            m_hasResCountText.Update(milliseconds);
            m_costResCountText.Update(milliseconds);
            m_rewardCountText.Update(milliseconds);
            base.OnUpdate(milliseconds);
        }
        /// <summary>
        /// Draw order sets the layering: background first, the reward frame under the reward icon,
        /// and the texts on top.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            m_backImg.Draw(g);
            m_rewardBg.Draw(g);
            m_costOreImg.Draw(g);
            m_rewardImg.Draw(g);
            m_getBtn.Draw(g);
            m_statusImg.Draw(g);
            m_hasResCountText.Draw(g);
            m_costResCountText.Draw(g);
            m_rewardCountText.Draw(g);


            // A task type cast to 4 gets one label image; any other gets two labels above the
            // order and reward columns. These offsets add Parent.X and Parent.Y, unlike the
            // children placed in SetData.
            if (orderIndex == 4)
                g.Draw(FContent.LoadImage(baseFolder + "完成文字_02.png"), X + Parent.X + 165, Y + Parent.Y + 37);
            else
            {
                g.Draw(FContent.LoadImage(baseFolder + "订单_02.png"), X + Parent.X + 157, Y + Parent.Y + 43);
                g.Draw(FContent.LoadImage(baseFolder + "奖励_02.png"), X + Parent.X + 344, Y + Parent.Y + 43);
            }
            base.OnDraw(g);
        }
        public void SetData(TradeOrder order, HandOverTradeTaskTypes taskType)
        {
            // A null order leaves every child as it was.
            if (order != null)
            {
                orderIndex = (int)taskType;
                orderCopy = order;
                IResouceTemplate resouce = Templates.GetResouceTemplate(order.RewardResId);
                // If no template is found, the reward icon keeps whatever image it had before.
                if (resouce != null)
                {
                    m_rewardImg.Image = AdvGame.FScene.Content.FContent.LoadIcon(resouce.IconId);
                }

                m_rewardCountText.Text = GloFunc.Ins.ToShortNum(order.RewardResCount);

                // Final-reward layout: full-size icon, yellow count, and a button that stays
                // visible and enabled; only its tint and the stamp depend on the status.
                if (taskType == HandOverTradeTaskTypes.Others)
                {
                    m_rewardImg.Scale = Vector2.one;
                    m_backImg.Image = FContent.LoadImage(baseFolder + "最终奖励底_02.png");
                    ProgressBarExtend.SetXY(m_rewardBg, X + 32, Y + 27);
                    ProgressBarExtend.SetXY(m_rewardImg, X + 32, Y + 27);
                    ProgressBarExtend.SetXY(m_rewardCountText, X + 178, Y + 104);
                    m_rewardCountText.FontColor = Color.yellow;
                    
                    m_getBtn.IsVisval = true;
                    m_getBtn.IsEnable = true;
                    ProgressBarExtend.SetXY(m_getBtn, X + 430, Y + 81);
                    ProgressBarExtend.SetXY(m_statusImg, X + 450, Y + 30);
                    // Finish shows a white button; Recieve greys it and shows the stamp unless the
                    // stamp animation is running; None greys it and hides the stamp.
                    if (order.Status == OrderStatus.Finish)
                    {
                        m_getBtn.DrawColor = Color.white;
                        m_statusImg.IsVisval = false;
                    }
                    else if (order.Status == OrderStatus.Recieve)
                    {
                        m_getBtn.DrawColor = new Color(0.5f,0.5f,0.5f,1);
                        m_statusImg.IsVisval = !IsStampAnimPlaying;
                    }
                    else if (order.Status == OrderStatus.None)
                    {
                        m_getBtn.DrawColor = new Color(0.5f, 0.5f, 0.5f, 1);
                        m_statusImg.IsVisval = false;
                    }
                }
                else
                {
                    // Regular-order layout: the reward icon is scaled to 60% and the needed
                    // resource appears as owned/needed counts.
                    ProgressBarExtend.SetXY(m_rewardBg, X + 15, Y + 12);
                    m_rewardImg.Scale = new Vector2(0.6f, 0.6f);
                    ProgressBarExtend.SetXY(m_rewardImg, X + 310, Y + 21 + 44);
                    ProgressBarExtend.SetXY(m_getBtn, X + 430, Y + 32+32);
                    ProgressBarExtend.SetXY(m_statusImg, X + 450, Y + 30);
                    ProgressBarExtend.SetXY(m_rewardCountText, X + 390, Y + 83);
                    m_rewardCountText.FontColor = Color.white;

                    ProgressBarExtend.SetXY(m_costResCountText, X + 205, m_rewardCountText.Y);

                    IResouceTemplate costItem = Templates.GetResouceTemplate(order.NeedResId);
                    if (costItem != null)
                    {
                        m_costOreImg.Image = AdvGame.FScene.Content.FContent.LoadIcon(costItem.IconId);
                    }

                    int curResCount = GameCenter.Controller.Bag.GetResouce(order.NeedResId);
                    // Counts are rewritten only while the order is not received; a received order
                    // gets the completion text further down instead.
                    if (order.Status != OrderStatus.Recieve)
                    {
                        m_hasResCountText.Text = GloFunc.Ins.ToShortNum(
                        curResCount);
                        m_costResCountText.Text = "/"+GloFunc.Ins.ToShortNum(
                        order.NeedResCount);

                        // Right-aligns the owned count against the "/needed" text with a 3-unit
                        // gap: with X 100 the cost text sits at 305, and an owned count 40 wide
                        // lands at 305 - 40 - 3 = 262. Width depends on the text, so the text is
                        // set first.
                        ProgressBarExtend.SetXY(m_hasResCountText, m_costResCountText.X - m_hasResCountText.Width-3, m_rewardCountText.Y);
                    }
                    // Enough of the resource: a received order hides the button and shows the
                    // stamp unless its animation is playing; otherwise the button shows in white.
                    if (curResCount >= order.NeedResCount)
                    {
                        m_hasResCountText.FontColor = m_hasResTextColor;
                        if (order.Status == OrderStatus.Recieve)
                        {
                            m_getBtn.IsEnable = m_getBtn.IsVisval = false;
                            m_statusImg.IsVisval = !IsStampAnimPlaying;
                        }
                        else
	                    {
		                    m_getBtn.IsEnable = m_getBtn.IsVisval = true;
                            m_getBtn.DrawColor = Color.white;
                            m_statusImg.IsVisval = false;
	                    }
                    }
                    else
                    {
                        m_hasResCountText.FontColor = m_hasResTextColor2;
                        
                        
                        // Not enough: everything is hidden first. A received order then shows the
                        // stamp whether or not the animation is playing, while any other order
                        // shows the button greyed but still enabled.
                        m_statusImg.IsVisval = m_getBtn.IsEnable =  m_getBtn.IsVisval = false;

                        if (order.Status == OrderStatus.Recieve)
                        {
                            m_getBtn.IsEnable = m_getBtn.IsVisval = false;
                            m_statusImg.IsVisval = true;
                        }
                        else
                        {
                            m_getBtn.IsEnable = m_getBtn.IsVisval = true;
                            m_getBtn.DrawColor = new Color(0.5f, 0.5f, 0.5f, 1);
                        }
                            
                    }

                    // A received order replaces the counts with the translated "已完成" text, 20
                    // units left of the cost text's X, and clears the needed count.
                    if (order.Status == OrderStatus.Recieve)
                    {
                        m_hasResCountText.Text = DogSE.Library.Util.Lang.Trans("已完成");
                        m_hasResCountText.X = X + 205 - 20;
                        m_hasResCountText.Y = m_rewardCountText.Y;
                        m_hasResCountText.FontColor = m_hasResTextColor;
                        m_costResCountText.Text = "";
                    }
                    

                    m_hasResCountText.IsVisval = true;
                    m_costResCountText.IsVisval = true;
                }
                // The background, the reward count's visibility and the cost icon's position are
                // set after both layouts, so they apply to every task type.
                ProgressBarExtend.SetXY(m_backImg, X, Y-6);
                
                m_rewardCountText.IsVisval = true;

                ProgressBarExtend.SetXY(m_costOreImg, X + 15, Y + 12);
            }
        }

        /// <summary>
        /// Setting true hides the button and the stamp. Setting false shows the stamp without
        /// checking the order status or restoring the button; calling SetData again recomputes both
        /// from the order.
        /// </summary>
        public bool IsStampAnimPlaying
        {
            get { return m_isStampAnimPlaying; }
            set
            {
                m_isStampAnimPlaying = value;
                if (m_isStampAnimPlaying)
                {
                    m_getBtn.IsEnable = m_getBtn.IsVisval = false;
                    m_statusImg.IsVisval = false;
                }
                else
                {
                    m_statusImg.IsVisval = true;
                }
            }
        }

        /// <summary>
        /// Starts false, so SetData shows the stamp for received orders until an animation is
        /// flagged.
        /// </summary>
        private bool m_isStampAnimPlaying = false;
        #endregion
    }
}

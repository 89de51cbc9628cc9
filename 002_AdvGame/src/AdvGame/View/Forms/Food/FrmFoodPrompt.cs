/*
 * A pop-up form for one food item, in one of two modes. It is in eat mode when the player holds
 * some of the food, or the food has no positive shop price; otherwise it is in buy mode, with a
 * quantity stepper and a total ingot cost. SetData loads the food and works out the once-a-day
 * rule. OnUpdate then re-checks the strength limit and enables or disables buttons, and OnDraw
 * draws the same mode. Until SetData has supplied a template, both OnUpdate and OnDraw return
 * early.
 */
using System;
using System.Linq;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Template;
using UnityEngine;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using AdvGame.View.Components;
using DogSE.Library.Util;
using DogSE.Library.Time;

namespace AdvGame.View.Forms.Food
{
    //吃食物
    public class FrmFoodPrompt : FrmRecordClient
    {
        private CTextArea txtContent;
        /// <summary>
        /// Count of this food the player holds, as passed to SetData; when it is above zero the
        /// form is in eat mode.
        /// </summary>
        private int foodNum;
        /// <summary>
        /// Strength ceiling for eating; 0 means no limit.
        /// </summary>
        private int foodMinEatLimit;
        /// <summary>
        /// Set only in SetData, so a meal eaten while the form is open does not change it.
        /// </summary>
        private bool canEatToday;
        /// <summary>
        /// Strength-limit check, recomputed on every OnUpdate because strength can change while the
        /// form is open.
        /// </summary>
        private bool canEat2;

        private FoodTemplate foodTemplate;      //食物

        private Color colorTitle;
        private Color foodColor;

        //贴图资源
        private FImage m_imgBg;
        private FImage m_imgBg1;
        private FImage m_imgBg2;
        private FImage m_imgIngot;

        /// <summary>
        /// Buy quantity; SetData resets it to 1, and the minus button never lets it drop below 1.
        /// </summary>
        private int currentBuyNum = 1;

        private CButtonZoom m_btnEat;
        private CButtonZoom m_btnEatCannecl;

        private CButtonZoom m_btnBuy;
        private CButtonZoom m_btnBuyCannecl;

        private CButtonZoom m_btnBuyAdd;
        private CButtonZoom m_btnBuySub;

        private CAnimation m_animation;

        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { FContent.PATH_UI + "吃食物1280", "resources/images/animation" };
            }
        }

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get
            {
                return Adventure.Client.Entity.Common.WimdowsType.FoodPormpt;
            }
        }

        public FrmFoodPrompt(Game game)
            : base(game)
        {
            colorTitle = new Color(0.28235295f, 0.24313726f, 0.11764706f, 1f);
            foodColor = new Color(1f, 0.5803922f, 0.5803922f, 1f);
            m_imgBg = FContent.LoadImage(FContent.PATH_UI + "吃食物1280/物品-使用购买-提示框-1280.png");
            // The form takes its size from the main background image, and that size is later used
            // to centre the form on screen.
            Width = m_imgBg.Width;
            Height = m_imgBg.Height;

            m_imgBg1 = FContent.LoadImage(FContent.PATH_UI + "吃食物1280/物品使用不足提示底框-1280_02.png");
            m_imgBg2 = FContent.LoadImage(FContent.PATH_UI + "吃食物1280/物品-使用购买底框-1280_02.png");
            m_imgIngot = FContent.LoadImage(FContent.PATH_UI + "吃食物1280/血钻.png");
            //两个按钮（使用，取消）
            FImage eatImg = FContent.LoadImage(FContent.PATH_UI + "吃食物1280/使用.png");
            FImage eatImgGray = FContent.LoadImage(FContent.PATH_UI + "吃食物1280/使用-灰色.png");
            m_btnEat = new CButtonZoom(this, eatImg, eatImgGray, 0, 0, 0);
            m_btnEat.GuidName = "食用";
            m_btnEat.Click += (s, e) =>
            {
                // Eats by template id only; the form closes at once, whatever the controller does
                // with the request.
                GameCenter.Controller.Player.EatFood(foodTemplate.Id);
                Close();
            };
            m_btnEat.Y = 520 - eatImg.Height / 2;
            m_btnEat.X = 430;
            FImage btnCacnel = FContent.LoadImage(FContent.PATH_UI + "吃食物1280/取消.png");
            // Both cancel buttons share this image and the same position; only the pair for the
            // current mode is updated and drawn.
            m_btnEatCannecl = new CButtonZoom(this, btnCacnel, null, 0, 0, 0);
            m_btnEatCannecl.Click += (s, e) =>
            {
                Close();
            };
            m_btnEatCannecl.X = 140;
            m_btnEatCannecl.Y = 520 - btnCacnel.Height / 2;

            m_btnBuyCannecl = new CButtonZoom(this, btnCacnel, null, 0, 0, 0);
            m_btnBuyCannecl.Click += (s, e) =>
            {
                Close();
            };
            m_btnBuyCannecl.X = 140;
            m_btnBuyCannecl.Y = 520 - btnCacnel.Height / 2;

            //购买
            FImage buyBtnImg = FContent.LoadImage(FContent.PATH_UI + "吃食物1280/确定.png");
            FImage buyBtnGrayImg = FContent.LoadImage(FContent.PATH_UI + "吃食物1280/确定-灰色.png");
            m_btnBuy = new CButtonZoom(this, buyBtnImg, buyBtnGrayImg, 0, 0, 0);
            m_btnBuy.Click += (s, e) =>
            {
                // Sends the quantity as currently shown, for example 3 items at a price of 20, for
                // a total of 60 ingots.
                GameCenter.Controller.Player.BuyFood(foodTemplate.Id, currentBuyNum);
                Close();
            };
            m_btnBuy.Y = 520 - buyBtnImg.Height / 2;
            m_btnBuy.X = 430;

            FImage adImg = FContent.LoadImage(FContent.PATH_UI + "吃食物1280/加.png");
            m_btnBuyAdd = new CButtonZoom(this, adImg, null, 0, 0, 0);
            m_btnBuyAdd.Y = 367;
            m_btnBuyAdd.X = 487;
            m_btnBuyAdd.Click += (s, e) =>
            {
                // No upper bound is applied here; the buy button's enabled state is what limits
                // the quantity to what the player can afford.
                currentBuyNum++;
            };

            m_btnBuySub = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "吃食物1280/减.png"), null, 0, 0, 0);
            m_btnBuySub.Y = 367;
            m_btnBuySub.X = 245;
            m_btnBuySub.Click += (s, e) =>
            {
                currentBuyNum--;
                if (currentBuyNum < 1)
                {
                    currentBuyNum = 1;
                }
            };
            txtContent = new CTextArea(this, 110);
            txtContent.FontColor = colorTitle;
            txtContent.AutoWidth = false;
            txtContent.AllowMultiLine = true;
            txtContent.Width = 450;
            txtContent.X = 130;
            txtContent.Y = 290;

            // Centres the form in the logical screen by splitting the leftover space equally on
            // both sides.
            Y = (Game.LOGIC_HEIGHT - m_imgBg.Height) / 2f;
            X = (Game.LOGIC_WIDTH - m_imgBg.Width) / 2f;
        }

        protected override bool OnShowing()
        {
            return base.OnShowing();
        }

        //设置显示的数据
        public void SetData(FoodTemplate template, int num, int minEatLimit)
        {
            // A new animation is built on each SetData call, so calling SetData again replaces the
            // previous icon animation.
            m_animation = new CAnimation(this, template.IconId, 8, 1700, 200);
            // Horizontally centres the icon on the background, then shifts it 100 units left to
            // leave room for the stat text on its right.
            m_animation.X = (m_imgBg.Width - m_animation.Width) / 2 - 100;
            // Vertically centres the icon inside a 146-unit-tall band that starts 100 units from
            // the top of the form.
            m_animation.Y = 100 + (146 - m_animation.Height) / 2;


            currentBuyNum = 1;
            foodTemplate = template;
            foodNum = num;
            foodMinEatLimit = minEatLimit;
            txtContent.Text = foodTemplate.Description;
            canEatToday = true;
            //检查是否能吃
            if (foodTemplate.IsOnceEveryday)
            {
                var food = GameCenter.Controller.Model.Player.EatedFoods.FirstOrDefault(K => K.FoodId == foodTemplate.Id);
                if (food != null)
                {
                    // Compares calendar dates only, so a meal eaten the day before at any hour
                    // does not block eating today.
                    if (food.LastEatTime.Date == OneServer.NowTime.Date)
                    {
                        canEatToday = false;
                    }
                }
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            if (foodTemplate == null)
            {
                return;
            }
            // With a limit of 50, a strength of 60 blocks eating and a strength of 50 allows it; a
            // limit of 0 always allows it.
            canEat2 = foodMinEatLimit == 0 || GameCenter.Controller.Model.Res.Strength <= foodMinEatLimit;
            m_animation.Update(milliseconds);
            // A food with no positive price and a count of 0 still shows eat mode, but its eat
            // button stays disabled.
            if (foodNum > 0 || foodTemplate.ShopPrice <= 0)
            {
                m_btnEat.IsEnable = canEatToday && canEat2 && foodNum > 0;
                m_btnEat.Update(milliseconds);
                m_btnEatCannecl.Update(milliseconds);
            }
            else
            {
                // Enabled only when the ingot balance covers the full price times the quantity; a
                // price of 20 with a quantity of 3 needs 60 ingots.
                m_btnBuy.IsEnable = GameCenter.Controller.Bag.Resouce.Ingot >= foodTemplate.ShopPrice * currentBuyNum;
                m_btnBuyAdd.Update(milliseconds);
                m_btnBuySub.Update(milliseconds);
                m_btnBuy.Update(milliseconds);
                m_btnBuyCannecl.Update(milliseconds);
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            if (foodTemplate == null)
            {
                return;
            }

            //绘制背景
            g.Draw(m_imgBg, X, Y);

            //标题
            g.CenterText(foodTemplate.Name, Game.LOGIC_WIDTH / 2f + OffsetX, Y + 35, colorTitle);

            //绘制形象
            m_animation.Draw(g);
            // When a second stat line is present, both lines are shifted up 20 units, at offsets
            // 150 and 182, so the pair stays roughly centred on the single-line position of 170.
            int a = foodTemplate.AddHP > 0 ? -20 : 0;
            g.Text(Lang.Trans("饱食度") + "+" + foodTemplate.AddActive, X + m_animation.X + 20 + m_animation.Width, Y + 170 + a, colorTitle);
            if (foodTemplate.AddHP > 0)
            {
                g.Text(Lang.Trans("战力") + "+" + foodTemplate.AddHP, X + m_animation.X + 20 + m_animation.Width, Y + 170 + 32 + a, colorTitle);
            }

            // Uses the same mode test as OnUpdate, so the buttons that are drawn are the ones that
            // are receiving updates.
            if (foodNum > 0 || foodTemplate.ShopPrice <= 0)
            {
                //如果当天吃过了
                if (!canEatToday)
                {
                    string tip = Lang.Trans("今天已经吃过该食物了");
                    g.Draw(m_imgBg1, X + 230, Y + 392);
                    g.HCenterText(tip, X + 416, Y + 396, foodColor);
                }
                //如果体力太大了
                else if (foodMinEatLimit != 0 && GameCenter.Controller.Model.Res.Strength > foodMinEatLimit)
                {
                    string tip = Lang.TransFormat("体力<={0}时可食用", foodMinEatLimit);
                    g.Draw(m_imgBg1, X + 230, Y + 392);
                    g.HCenterText(tip, X + 416, Y + 396, foodColor);
                }

                txtContent.Draw(g);
                //绘制按钮
                m_btnEat.Draw(g);
                m_btnEatCannecl.Draw(g);
            }
            else
            {
                g.Draw(m_imgBg2, X + 160, Y + 300);
                // The ingot icon is drawn at 1.5 times its size, with no tint, rotation or origin
                // offset.
                g.Draw(m_imgIngot, X + 260, Y + 286, Color.white, Vector2.zero, 0, new Vector2(1.5f, 1.5f));
                // The total cost is recomputed on every draw from the unit price and the current
                // quantity.
                g.CenterText((foodTemplate.ShopPrice * currentBuyNum).ToString(), X + 416, Y + 314);
                g.CenterText(currentBuyNum.ToString(), X + 416, Y + 388);

                m_btnBuyAdd.Draw(g);
                m_btnBuySub.Draw(g);
                m_btnBuy.Draw(g);
                m_btnBuyCannecl.Draw(g);
            }
        }
    }
}

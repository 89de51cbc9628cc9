using System;
using System.Linq;
using Adventure.Client.Entity.Template;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using DogSE.Library.Time;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.Food
{
    /// <summary>
    /// 食物: the stamina bar and the foods of Templates.Food with the number held; a tapped food
    /// opens FrmFoodPrompt to eat or buy it.
    /// </summary>
    public class FrmFood : FrmRecordClient
    {
        private FImage m_imgBg;
        private CFood m_food;
        private CDataListView m_foodList;
        private CButtonZoom m_btnClose;

        private Color colorTitle = new Color(0.28235295f, 0.24313726f, 0.11764706f, 1f);

        public override FrmType Type
        {
            get { return FrmType.Center; }
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { FContent.PATH_UI + "吃食物1280", FContent.PATH_DEFAULT_UI }; }
        }

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get { return Adventure.Client.Entity.Common.WimdowsType.Food; }
        }

        public FrmFood(Game game)
            : base(game)
        {
            m_imgBg = FContent.LoadImage(FContent.PATH_UI + "吃食物1280/物品-使用购买-提示框-1280.png");
            Width = m_imgBg.Width;
            Height = m_imgBg.Height;
            X = (Game.LOGIC_WIDTH - Width) / 2f;
            Y = (Game.LOGIC_HEIGHT - Height) / 2f;

            m_food = new CFood(this);
            m_food.X = 130;
            m_food.Y = 90;

            // One row of food icons, 150 wide each, scrolled sideways.
            m_foodList = new CDataListView(this) { GuidName = "食物" };
            m_foodList.EnableYScroll = false;
            m_foodList.EnableXScroll = true;
            m_foodList.X = 60;
            m_foodList.Y = 150;
            m_foodList.DataSize = new Vector2(150, 200);
            m_foodList.InputSize = new Vector2(Width - 120, 200);
            m_foodList.DrawSize = m_foodList.InputSize;
            m_foodList.GetDataLength = () => Templates.Food.Count;
            m_foodList.DrawData = (g, px, py, i) =>
            {
                var food = Templates.Food[i];
                var icon = FContent.LoadIcon(food.IconId);
                g.Draw(icon, px + (150 - icon.Width) / 2f, py + 10);
                g.CenterText(food.Name, px + 75, py + 140, colorTitle);
                g.CenterText("x" + GameCenter.Controller.Bag.GetResouce(food.Id), px + 75, py + 175, colorTitle);
            };
            m_foodList.Click += (s, e) => ShowFoodPrompt(Templates.Food[e.ElementIndex]);

            FImage closeImg = FContent.LoadImage(FContent.PATH_UI + "吃食物1280/取消.png");
            m_btnClose = new CButtonZoom(this, closeImg, null, 0, 0, 0);
            m_btnClose.X = (Width - closeImg.Width) / 2f;
            m_btnClose.Y = 520 - closeImg.Height / 2;
            m_btnClose.Click += (s, e) => Close();

            GameCenter.Controller.Player.EatFoodResultEvent += (s, e) => GameCenter.Controller.Player.GetEatedFoods();
        }

        protected override bool OnShowing()
        {
            // The prompt reads the eaten list to tell whether a once-a-day food was eaten today.
            GameCenter.Controller.Player.GetEatedFoods();
            return base.OnShowing();
        }

        /// <summary>
        /// Called when stamina is short for an event: shows this screen with the food offered.
        /// </summary>
        public void ShowStrengthNotEnoughTips()
        {
            FrmMessage.Float(Lang.Trans("体力不足"), 2000, width: 380);
            Show();
            var food = ChooseFood();
            if (food != null)
            {
                ShowFoodPrompt(food);
            }
        }

        /// <summary>
        /// The food offered when stamina is short: the first held food that may be eaten now (not
        /// a once-a-day food already eaten today, stamina within its limit), else the first one
        /// on sale, else null. Before the eaten list has come from the server nothing counts as
        /// eaten.
        /// </summary>
        internal static FoodTemplate ChooseFood()
        {
            var eated = GameCenter.Controller.Model.Player.EatedFoods;
            int strength = GameCenter.Controller.Model.Res.Strength;
            var food = Templates.Food.FirstOrDefault(o => GameCenter.Controller.Bag.GetResouce(o.Id) > 0
                && (o.MinEatLimit == 0 || strength <= o.MinEatLimit)
                && !(o.IsOnceEveryday && eated != null && eated.Any(k => k.FoodId == o.Id && k.LastEatTime.Date == OneServer.NowTime.Date)));
            return food ?? Templates.Food.FirstOrDefault(o => o.ShopPrice > 0);
        }

        private void ShowFoodPrompt(FoodTemplate food)
        {
            Game.FrmFoodPrompt.SetData(food, GameCenter.Controller.Bag.GetResouce(food.Id), food.MinEatLimit);
            Game.FrmFoodPrompt.ShowDialog();
        }

        protected override void OnUpdate(int milliseconds)
        {
            m_food.Update(milliseconds);
            m_foodList.Update(milliseconds);
            m_btnClose.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            g.Draw(m_imgBg, X, Y);
            g.CenterText(Lang.Trans("饱食度"), Game.LOGIC_WIDTH / 2f + OffsetX, Y + 35, colorTitle);
            m_food.Draw(g);
            m_foodList.Draw(g);
            m_btnClose.Draw(g);
        }
    }
}

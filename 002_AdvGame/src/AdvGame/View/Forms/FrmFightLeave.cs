/*
 * Shows the panel at the end of a fight with a leave button that closes both itself and the fight
 * form. After a loss it also draws a background with seven tip labels. ComputeLayout works out the
 * label positions once in the constructor. Every update copies the fight form's Y and height so
 * the panel follows it.
 */
using System;
using System.Linq;
using UnityEngine;
using AdvGame.FScene.Content;
using AdvGame.FScene.Input;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using DogSE.Library.Util;

namespace AdvGame.View.Forms
{
    class FrmFightLeave : FrmBase
    {
        /// <summary>
        /// Width budget for one row of tip labels.
        /// </summary>
        const int MAX_WIDTH = 496;
        string[] txtArray;
        Vector2[] txtArea;
        Color colTxt;
        CButtonZoom btnLeave;
        FImage imgFailedBackground;
        public override string[] UsingImageRoot{
            get{
                return new string[]{FContent.PATH_UI
                    + "战斗界面-1280point"};
            }
        }
        public FrmFightLeave(Game game)
            : base(game)
        {
            Width = 720;

            btnLeave = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "战斗界面-1280point/离开.png"));
            btnLeave.X = 276;
            btnLeave.Y = 700;
            // Leaving closes this panel and then the fight form.
            btnLeave.Click += (s, e) =>
            {
                Close();
                Game.FrmFight.Close();
            };
            // Fixed dark brown text colour for the tip labels.
            colTxt = new Color(0.2431372549f, 0.1647058824f, 0.01960784314f, 1);
            imgFailedBackground = FContent.LoadImage(FContent.PATH_UI + "战斗界面-1280point/失败变强窗口.png");
            txtArray = new string[] { Lang.Trans("宿命之剑"), 
                Lang.Trans("武具升级"), 
                Lang.Trans("招募英雄"), 
                Lang.Trans("挂机升级"), 
                Lang.Trans("调整队伍"), 
                Lang.Trans("增加出战"),
                Lang.Trans("觉醒")
            };
            ComputeLayout();
        }
        public bool IsWin { get; set; }
        public override FrmType Type
        {
            get { return FrmType.Top; }
        }
        protected override void OnUpdate(int milliseconds)
        {
            // Follows the fight scene's position and the fight form's height on every frame
            // instead of keeping its own layout.
            Y = Game.FrmFight.Scene.Y;
            Height = Game.FrmFight.Height;
            btnLeave.Update(milliseconds);
        }
        protected override void OnDraw(FGraphics g)
        {
            // The failure background and tips appear only after a loss; the leave button is drawn
            // in both cases.
            if (!IsWin)
            {
                g.Draw(imgFailedBackground, X + 48f, Y + 382f);
                for (int i = 0; i < txtArray.Length; i++)
                {
                    Vector2 pos = txtArea[i];
                    // txtArea holds positions relative to the tip area, which starts 114 pixels
                    // right of X and 500 pixels below Y.
                    g.Text(txtArray[i], X + pos.x + 114f, Y + pos.y + 500, colTxt, layerDepth: 110);
                }
            }
            btnLeave.Draw(g);
        }

        /// <summary>
        /// Places the labels on a grid. Columns are the widest label but at least 165 pixels wide,
        /// and rows are the tallest label but at least 36 pixels tall. In each row the first label
        /// is left-aligned, the last is right-aligned and the rest are centred.
        /// </summary>
        private void ComputeLayout()
        {
            //1.find max size
            int width = 0, height = 0;
            for(int i= 0; i< txtArray.Length; i++){
                Vector2 size = FGraphics.MeasureString(txtArray[i]);
                int tempWidth = (int)size.x;
                if(width < tempWidth){
                    width = tempWidth;
                }
                int tempHeight = (int)size.y;
                if(height < tempHeight){
                    height = tempHeight;
                }
            }
            //2.compute eachLine countPerLine
            width = Math.Max(165, width);
            height = Math.Max(36, height);
            // With cells of 165, 496/165 = 3 columns and 496/3 = 165 pixels each, so the seven
            // labels fill rows of 3, 3 and 1. A label wider than 496 would make countPerLine zero
            // and the next division fail.
            int countPerLine = MAX_WIDTH / width;
            int eachItemWidth = MAX_WIDTH / countPerLine;
            int lineHeight = height;
            txtArea = new Vector2[txtArray.Length];
            for(int i=0; i< txtArray.Length; i++){
                int indexX = i % countPerLine;
                int currentLine = i / countPerLine;
                int px = indexX * eachItemWidth;
                int py = currentLine * lineHeight;
                //left,right,middle
                if(i % countPerLine == countPerLine - 1){
                    //right
                    Vector2 size = FGraphics.MeasureString(txtArray[i]);
                    int offset = (int)(eachItemWidth - size.x);
                    px += offset;
                }else if (i % countPerLine == 0){
                    //left
                }else{
                    //middle
                    Vector2 size = FGraphics.MeasureString(txtArray[i]);
                    int offset = (int)((eachItemWidth - size.x) / 2);
                    px += offset;
                }
                txtArea[i] = new Vector2(px, py);
            }
        }
    }
}

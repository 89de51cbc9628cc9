/*
 * Plays a fixed-length banner animation announcing the start of an adventure, together with money
 * and experience amounts. StartPlay lays out an icon, a "+number" image text and a label for each
 * amount, resets the frame counter and makes the banner visible. OnUpdate then advances one frame
 * per call and hides the banner through EndPlay once the counter passes 72. OnDraw reads the
 * shared frame counter to pick the phase: slide-in and fade-in up to frame 12, a rising text row
 * between frames 12 and 24, a still hold, and a fade-out after frame 60.
 */
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using System.Collections.Generic;
using Adventure.Client.Logic.Controller.Adventure_c;
using Adventure.Client.Utils;
using Adventure.Client.Entity.Adventure;
using AdvGame.View.Forms.HeroView.Components;
using UnityEngine;

namespace AdvGame.View.Forms.Adv
{
    class CStartAdv : ComponentBase
    {

        private FImage imgStart;
        private CImage imgMoney;
        private CImage imgExp;

        private CImage imgTimepreMoney;
        private CImage imgTimepreExp;

        private CImageNumberText numMoney;
        private CImageNumberText numExp;
        /// <summary>
        /// Full height of the darkened backdrop band, used both for vertical centering and for the
        /// grow and shrink animation.
        /// </summary>
        const int h = 160;

        private string baseFolder = FContent.PATH_UI + "冒险合并/";
        /// <summary>
        /// Frame thresholds, counted in update calls rather than milliseconds: 12 ends the intro,
        /// 24 ends the text rise, 60 starts the outro and 72 ends playback.
        /// </summary>
        const float step1 = 12;
        const float step2 = 24;
        const float step3 = 60;
        const float step4 = 72;
        const float iconScale = 0.8f;
        int txtStartX = 0;
        /// <summary>
        /// Frames since StartPlay; written by OnUpdate and StartPlay, read by OnDraw.
        /// </summary>
        int frame;

        /// <summary>
        /// These parts are not registered as children; OnDraw positions, fades and draws them by
        /// hand.
        /// </summary>
        List<ComponentBase> txtList = new List<ComponentBase>();

        public CStartAdv(FrmBase parent)
            : base(parent)
        {
            imgStart = FContent.LoadImage(baseFolder + "开始冒险.png");
            imgMoney = ProgressBarExtend.CreateImage(parent, FContent.LoadIcon(1002, IconType.Normal), 0, 0, 360);
            imgMoney.Scale = new Vector2(iconScale, iconScale);
            imgExp = ProgressBarExtend.CreateImage(parent, FContent.LoadIcon(1028, IconType.Normal), 0, 0, 360);
            imgExp.Scale = new Vector2(iconScale, iconScale);

            imgTimepreMoney = ProgressBarExtend.CreateImage2(parent, baseFolder + "分钟text.png", 0, 0, 360);
            imgTimepreExp = ProgressBarExtend.CreateImage2(parent, baseFolder + "分钟text.png", 0, 0, 360);

            // Only Y is centered here; X is just added to the title position when drawing.
            Y = (Game.LOGIC_HEIGHT - h) / 2f;

            // Glyph table for CImageNumberText: keys '0' to '9' and '+', each mapped to its own
            // image loaded from the same folder.
            Dictionary<char, FImage> images = new Dictionary<char, FImage>();
            for (int i = 0; i <= 9; i++)
            {
                FImage img = FContent.LoadImage(baseFolder + i.ToString() + ".png");
                images[i.ToString().ToCharArray()[0]] = img;
            }
            FImage imgimgAdd = FContent.LoadImage(baseFolder + "+.png");
            images['+'] = imgimgAdd;

            numExp = new CImageNumberText(parent, images);
            numExp.Space = -20;
            numExp.LayerDepth = 360;
            numMoney = new CImageNumberText(parent, images);
            numMoney.LayerDepth = 360;
            numMoney.Space = -20;

            txtList.Add(imgMoney);
            txtList.Add(imgExp);
            txtList.Add(numExp);
            txtList.Add(numMoney);

            txtList.Add(imgTimepreExp);
            txtList.Add(imgTimepreMoney);
        }

        protected override void OnUpdate(int milliseconds)
        {
            frame += 1;
            // Checked before the base update, so the frame that passes 72 hides the banner at
            // once.
            if (frame > step4)
            {
                EndPlay();
            }

            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            float bookBgOpacity = 0.6f;
            float bgHeight = h;
            var posx = (Game.LOGIC_WIDTH - imgStart.Width) / 2f;
            //开始动画
            if (frame < step1)
            {
                // Intro: f rises from 0 toward 1. For example, frame 6 gives f = 0.5, opacity 0.3
                // and band height 120, with the title halfway along its slide in from beyond the
                // left edge.
                float f = (float)frame / step1;
                bookBgOpacity = f * 0.6f;
                bgHeight = f * h * 0.5f + h / 2f;
                posx = -imgStart.Width + f * (imgStart.Width + (Game.LOGIC_WIDTH - imgStart.Width) / 2f);
            }
            //结束动画
            if (frame > step3)
            {
                float s = step1;
                // Outro mirrors the intro, with f falling from 1 at frame 60 to 0 at frame 72. For
                // example, frame 66 gives f = 0.5, and the title moves right past center by the
                // same distance it travelled in.
                float f = (step4 - frame) / (float)s;
                bookBgOpacity = f * 0.6f;
                bgHeight = f * h * 0.5f + h / 2f;
                posx = (Game.LOGIC_WIDTH - imgStart.Width) / 2f + (1 - f) * (imgStart.Width + (Game.LOGIC_WIDTH - imgStart.Width) / 2f);
            }
            // The band stays centered in the fixed 160-high slot by moving its top down by half
            // the missing height, with a 3-unit margin on each side.
            Rect bgRect = new Rect(3, Y + (h - bgHeight) / 2, Game.LOGIC_WIDTH - 6, bgHeight);

            Primitives2D.FillRectangle(g, bgRect, new Color(0, 0, 0, bookBgOpacity), null, 360);
            g.Draw(imgStart, X + posx, Y + 18, 360);

            // Text rise: the row starts 10 above the band bottom and moves up by 50 over 12
            // frames, e.g. frame 18 puts it at Y + 125, with icons 30 higher. After frame 24 the
            // last positions are kept.
            if (frame > step1 && frame < step2)
            {
                //出现
                int py = (int)(Y + h - (float)(frame - step1) / step1 * 50) - 10;
                foreach (var c in txtList)
                {
                    c.Y = py;
                }
                imgExp.Y -= 30;
                imgMoney.Y -= 30;
            }

            // Text fades with the same f as the band; StartPlay resets opacity to 1 so the next
            // run starts opaque.
            if (frame > step3)
            {
                //消失
                float s = step1;
                float f = (step4 - frame) / (float)s;
                foreach (var c in txtList)
                {
                    c.Opacity = f;
                }
            }

            // Nothing in the text row is drawn during the intro.
            if (frame > step1)
            {
                foreach (var c in txtList)
                {
                    c.Draw(g);
                }
            }
        }

        /// <summary>
        /// Must be called with the final amounts before playback. The widths of the number texts
        /// are read after their Text is set, so the layout follows the digit count.
        /// </summary>
        public void StartPlay(int money, int exp)
        {
            IsVisval = true;
            frame = 0;
            numExp.Text = "+" + exp;
            numMoney.Text = "+" + money;
            int numExpLen = numExp.Width;
            int numMoneyLen = numMoney.Width;
            // Estimated row width used to center the row. It counts both icons at 0.8 scale (1.6
            // times the exp icon width), both numbers and both labels.
            float txtw = (+imgExp.Image.Width) * 1.6f + numExpLen + numMoneyLen + imgTimepreMoney.Image.Width * 2;
            txtStartX = (int)((Game.LOGIC_WIDTH - txtw) / 2);

            // Lays out left to right: money icon, money number, label, a 10-unit gap, exp icon,
            // exp number, label.
            imgMoney.X = txtStartX;
            numMoney.X = imgMoney.X + imgMoney.Image.Width * iconScale;

            imgTimepreMoney.X = numMoney.X + numMoney.Width;

            imgExp.X = imgTimepreMoney.X + imgTimepreMoney.Image.Width + 10;
            numExp.X = imgExp.X + imgExp.Image.Width * iconScale;

            imgTimepreExp.X = numExp.X + numExp.Width;

            foreach (var c in txtList)
            {
                c.Opacity = 1;
            }
        }

        public void EndPlay()
        {
            // Only hides the banner; frame keeps its value until the next StartPlay.
            IsVisval = false;
        }
    }
}

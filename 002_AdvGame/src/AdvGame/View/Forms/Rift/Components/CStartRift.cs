/*
 * Plays a 60-step banner: a translucent black band grows while an image slides in from beyond the
 * left edge to the centre, holds there, then the band shrinks while the image slides out past the
 * right edge. StartPlay shows the component and resets the step counter. Each OnUpdate call
 * advances one step regardless of elapsed milliseconds, and EndPlay hides the component once the
 * counter passes step4. OnDraw derives the band's opacity and height and the image's x offset from
 * the current step alone.
 */
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using UnityEngine;

namespace AdvGame.View.Forms.Rift.Components
{
    /// <summary>
    /// 开始秘境冒险，字飞进飞出的效果
    /// </summary>
    class CStartRift : ComponentBase
    {
        private FImage imgStart;

        /// <summary>
        /// Height of the strip the band is centred in; Y centres this strip on the logical screen.
        /// </summary>
        private const int h = 160;
        /// <summary>
        /// 第1阶段结束的步骤
        /// </summary>
        private const float step1 = 12;

        /// <summary>
        /// 第3阶段结束的步骤
        /// </summary>
        const float step3 = 48;

        /// <summary>
        /// 第4阶段结束的步骤
        /// </summary>
        const float step4 = 60;

        int frame = 0;

        string baseFolder = FContent.PATH_UI + "冒险合并/";

        public CStartRift(FrmBase parent)
            : base(parent)
        {
            imgStart = FContent.LoadImage(baseFolder + "开始秘境冒险.png");
            Y = (Game.LOGIC_HEIGHT - h) / 2;
        }

        protected override void OnUpdate(int milliseconds)
        {
            frame++;
            // frame is incremented before this test, so EndPlay runs on the 61st update after
            // StartPlay.
            if (frame > step4)
            {
                EndPlay();
            }
            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            float alpha = 0.6f;
            float alphaH = 160;
            float xOff = (Game.LOGIC_WIDTH - imgStart.Width) / 2;
            // Entry phase, steps 0–11: f rises from 0 toward 1; e.g. frame 6 gives f = 0.5, alpha
            // 0.3, band height 120, and xOff halfway from -imgStart.Width to the centred offset.
            // Steps 12–48 keep the defaults above.
            if (frame < step1)
            {
                // 从右往左插入
                float f = 1f * frame / step1;
                alpha = f * 0.6f;
                alphaH = f * 160f * 0.5f + 80;
                xOff = -imgStart.Width + (f) * (imgStart.Width + (Game.LOGIC_WIDTH - imgStart.Width) / 2);
            }
            // Exit phase, steps 49–60: f falls from 11/12 to 0, so at frame 60 xOff reaches (W -
            // w) / 2 + w + (W - w) / 2 = W and the image is past the right edge.
            if (frame > step3)
            {
                //张开 消失
                float stepStap = step1;
                float f = 1f * (step4 - frame) / stepStap;
                alpha = f * 0.6f;
                alphaH = f * 160f * 0.5f + 80;
                xOff = (Game.LOGIC_WIDTH - imgStart.Width) / 2 + (1f - f) * (imgStart.Width + (Game.LOGIC_WIDTH - imgStart.Width) / 2);
            }

            // Offsetting by (160 - alphaH) / 2 keeps the band vertically centred in the strip
            // while its height changes.
            Rect roundrect = new Rect(3, Y + (160 - alphaH) / 2, Game.LOGIC_WIDTH - 6, alphaH);
            Primitives2D.FillRectangle(g, roundrect, new Color(0, 0, 0, alpha), null, 360);

            g.Draw(imgStart, X + xOff, Y + 50, 360);
        }

        /// <summary>
        /// 开始播放 这个面板
        /// </summary>
        public void StartPlay()
        {
            IsVisval = true;
            frame = 0;
        }

        /// <summary>
        /// 结束播放 这个面板
        /// </summary>
        public void EndPlay()
        {
            IsVisval = false;
        }
    }
}

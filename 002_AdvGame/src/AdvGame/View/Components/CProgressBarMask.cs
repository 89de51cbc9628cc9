/*
 * Draws a bar by clipping a foreground image to a horizontal span proportional to Value, over an
 * optional unclipped background. OnDraw positions everything relative to the parent, snaps the
 * value to FixedValue steps when that is positive, picks the clip span by Mode, draws the scaled
 * foreground and ends the clip. OnUpdate does nothing, so the bar changes only when Value is set.
 */
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using UnityEngine;

namespace AdvGame.View.Components
{
    class CProgressBarMask : ComponentBase
    {
        private FImage m_imgValue;
        private FImage m_imgBackValue;

        /// <summary>
        /// 进度值，界面上有动画。 范围0~1
        /// </summary>
        public float Value { get; set; }

        /// <summary>
        /// 定值进度值,不会有动画。小于0则为全动画
        /// </summary>
        public float FixedValue { get; set; }

        /// <summary>
        /// 开始显示位置X
        /// </summary>
        public int StartLocationX { get; set; }

        /// <summary>
        /// 进度条的宽度
        /// </summary>
        public float MaxWidth { get; set; }

        public Vector2 Scale { get; set; }

        /// <summary>
        /// Uses the background's height when one is set, otherwise the foreground's.
        /// </summary>
        public int Height
        {
            get
            {
                if (m_imgBackValue != null) return m_imgBackValue.Height;
                return m_imgValue.Height;
            }
        }

        public int Mode { get; set; }

        public CProgressBarMask(
            FrmBase parent, 
            FImage imgValue, 
            FImage imgBackValue = null)
            : base(parent)
        {
            this.m_imgValue = imgValue;
            this.m_imgBackValue = imgBackValue;
            this.FixedValue = -1f;
            this.StartLocationX = 0;
            // MaxWidth defaults to the foreground image's unscaled width; the clip widths multiply
            // it by the value and by Scale.x.
            this.MaxWidth = imgValue.Width;
            this.Scale = Vector2.one;
        }

        protected override void OnUpdate(int milliseconds)
        {
            return;
        }

        protected override void OnDraw(FGraphics g)
        {
            int x = (int)(this.X + this.Parent.X);
            int y = (int)(this.Y + this.Parent.Y);
            if (this.m_imgBackValue != null)
            {
                g.Draw(this.m_imgBackValue, x + this.BGOffsetX, y + this.BGOffsetY, null, null, 0, null, 0, null, null, true, true);
            }
            // With FixedValue above 0, the value is floored to a multiple of FixedValue and
            // rounded up when the remainder exceeds 95% of a step. Value 0.58 with FixedValue 0.2
            // gives 2 steps with remainder 0.18, which is not above 0.19, so 0.4. Value 0.595
            // leaves 0.195, so 0.6. FixedValue of 0 or below uses Value unchanged.
            float value = this.FixedValue > 0f ?
                    (int)(this.Value / this.FixedValue + (this.Value % this.FixedValue > this.FixedValue * 0.95 ? 1 : 0)) * this.FixedValue 
                    : Value;
            // Every clip spans the full logical height from y 0, so only the horizontal span
            // limits the foreground; mode 1 and unlisted modes fill from the left.
            switch (this.Mode)
            {
                case 1:
                    g.Clip(x + this.StartLocationX, 0, (int)(value * this.MaxWidth * this.Scale.x), (int)Game.LOGIC_HEIGHT);
                    break;
                case 2:
                    // Mode 2 reveals the right-hand part: with MaxWidth 200, value 0.25 and
                    // Scale.x 1, the clip starts 150 px right of the start and is 50 wide.
                    g.Clip(
                        x + this.StartLocationX + (int)((1f - value) * this.MaxWidth), 
                        0, 
                        (int)(value * this.MaxWidth * this.Scale.x), 
                        (int)Game.LOGIC_HEIGHT);
                    break;
                case 3:
                    // Mode 3 shows the complement from the left: the same numbers give a clip 150
                    // wide.
                    g.Clip(x + this.StartLocationX, 0, (int)((1f - value) * this.MaxWidth * this.Scale.x), (int)Game.LOGIC_HEIGHT);
                    break;
                default:
                    g.Clip(x + this.StartLocationX, 0, (int)(value * this.MaxWidth * this.Scale.x), (int)Game.LOGIC_HEIGHT);
                    break;
            }
            g.Draw(this.m_imgValue, x, y, 
                new Color?(Color.white), new Vector2?(Vector2.zero), 0, new Vector2?(this.Scale), 
                0, null, null, true, true);
            g.EndClip();
        }

        public float BGOffsetX {
            get;
            set;
        }

        public float BGOffsetY {
            get;
            set;
        }

        public void SetBackground(FImage img, float offsetX = 0f, float offsetY = 0f)
        {
            this.m_imgBackValue = img;
            this.BGOffsetX = offsetX;
            this.BGOffsetY = offsetY;
        }
    }
}

/*
 * Draws a vertical gauge by clipping a value image to a band whose height is Value times
 * MaxHeight, optionally over a full background image. Value is used as a fraction and may be
 * snapped to multiples of FixedValue. All work happens in OnDraw; OnUpdate does nothing.
 */
namespace AdvGame.View.Components
{
    using AdvGame.FScene.Graphics;
    using UnityEngine;

    internal class CProgressBarMask_V : ComponentBase
    {
        FImage m_imgValue;

        FImage m_imgBackValue;

        public float Value { get; set; }

        public float FixedValue { get; set; }

        public int StartLocationY { get; set; }

        public float MaxHeight { get; set; }

        public Vector2 Scale { get; set; }

        public int Height
        {
            get
            {
                // Without a background image the height comes from the value image, which the
                // constructor needs to be non-null because it reads its height.
                return m_imgBackValue != null ? m_imgBackValue.Height : m_imgValue.Height;
            }
        }

        public int Mode { get; set; }

        public int LayerDepth { get; set; }

        public CProgressBarMask_V(FrmBase parent, FImage imgValue, FImage imgBackValue = null)
            : base(parent)
        {
            m_imgValue = imgValue;
            m_imgBackValue = imgBackValue;

            // Any value of zero or less turns snapping off, since OnDraw only snaps when
            // FixedValue > 0.
            FixedValue = -1f; // 无固定值
            StartLocationY = 0; // 进度条上部与bar默认上边距
            MaxHeight = imgValue.Height; // 进度条上下默认最大位置
            Scale = Vector2.one; // 进度条缩放比例
            Mode = 2; // 进度条显示方式(0, 1, 2, 3)
        }

        protected override void OnUpdate(int milliseconds)
        {
        }

        protected override void OnDraw(FGraphics g)
        {
            var x = (int)(X + Parent.X);
            var y = (int)(Y + Parent.Y);

            // 画背景进度条
            if (m_imgBackValue != null)
            {
                g.Draw(m_imgBackValue, x, y);
            }

            // Snapping rounds down to a multiple of FixedValue unless the remainder exceeds 95% of
            // it. With FixedValue 0.25, Value 0.49 gives 1.96 plus 1 (remainder 0.24 > 0.2375),
            // truncated to 2, so 0.5. Value 0.3 gives 0.25.
            var v = FixedValue > 0 ? ((int)(Value / FixedValue + (Value % FixedValue > FixedValue * 0.95 ? 1 : 0))) * FixedValue : Value;
            // Modes 1 and default show the top part of the image. Mode 2 shows the bottom part, so
            // the bar grows upward. Mode 3 shows the complement from the top. The clip height is
            // multiplied by g.Scale, but y and StartLocationY are not.
            switch (Mode)
            {
                case 1:
                    g.Clip(0, y + StartLocationY, (int)Game.LOGIC_WIDTH, (int)((v * MaxHeight) * Scale.y * g.Scale));
                    break;
                case 2:
                    // For example, MaxHeight 100, v 0.3 and both scales 1 start the clip 70 pixels
                    // below the top offset, with a height of 30.
                    g.Clip(0, y + StartLocationY + (int)(((1.0f - v) * MaxHeight) * Scale.y * g.Scale), (int)Game.LOGIC_WIDTH, (int)((v * MaxHeight) * Scale.y * g.Scale));
                    break;
                case 3:
                    g.Clip(0, y + StartLocationY, (int)Game.LOGIC_WIDTH, (int)(((1.0f - v) * MaxHeight) * Scale.y * g.Scale));
                    break;
                default:
                    g.Clip(0, y + StartLocationY, (int)Game.LOGIC_WIDTH, (int)((v * MaxHeight) * Scale.y * g.Scale));
                    break;
            }

            // 画进度
            g.Draw(m_imgValue, x, y, Color.white, Vector2.zero, 0, Scale, LayerDepth, null, null, true, true);
            // Ending the clip here keeps it from cutting off later drawing.
            g.EndClip();
        }
    }
}

using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View;
using UnityEngine;

namespace AdvGame.FScene
{
    /// <summary>
    /// A hero figure from the sheet "model/{ID}.png": three walking frames across, the four
    /// directions (Down, Left, Right, Up) down. X, Y is the point under its feet, relative to the form.
    /// </summary>
    public class FSprite : ComponentBase
    {
        public const int LAYER_DEPTH = 100;

        private static readonly int[] WalkFrames = { 1, 0, 1, 2 };
        private static readonly SpriteDirection[] TurnOrder = { SpriteDirection.Down, SpriteDirection.Left, SpriteDirection.Up, SpriteDirection.Right };
        private static readonly Color SplashGold = new Color(1f, 0.84f, 0.2f, 1f);

        /// <summary>
        /// True draws every sprite at scale 1; false draws it at twice that size.
        /// </summary>
        public static bool UseNormalScale = true;

        public int ID { get; private set; }

        public SpriteDirection Direction { get; set; }

        /// <summary>
        /// Gold heroes flash gold at their feet.
        /// </summary>
        public bool IsSplashGold { get; set; }

        public Color MaskColor { get; set; }

        public Color Color { get; set; }

        private FImage m_image;
        private int m_walkInterval, m_walkTimer, m_walkIndex;
        private int m_turnInterval, m_turnTimer;
        private int m_jumpTime, m_jumpCount, m_jumpMinHeight, m_jumpMaxHeight, m_jumpTimer;

        public FSprite(int id, FrmBase parent)
            : base(parent)
        {
            ID = id;
            MaskColor = Color.white;
            Color = Color.white;
        }

        public static FSprite CreateSpriteByID(int iconId, FrmBase parent = null)
        {
            return new FSprite(iconId, parent);
        }

        public static FSprite CreateSpriteByID(int iconId, ComponentBase parent)
        {
            return new FSprite(iconId, parent.Parent);
        }

        /// <summary>
        /// Steps through the walking frames, one every interval milliseconds, and stops turning.
        /// </summary>
        public void Walk(int interval)
        {
            m_walkInterval = interval;
            m_turnInterval = 0;
        }

        /// <summary>
        /// Spins round, one direction every interval milliseconds.
        /// </summary>
        public void Trun(int interval)
        {
            m_turnInterval = interval;
        }

        /// <summary>
        /// Hops count times within time milliseconds, from minHeight up to maxHeight above its place.
        /// </summary>
        public void MakeJump(int time, int count, int minHeight, int maxHeight)
        {
            m_jumpTime = time;
            m_jumpCount = count;
            m_jumpMinHeight = minHeight;
            m_jumpMaxHeight = maxHeight;
            m_jumpTimer = 0;
        }

        protected override void OnUpdate(int milliseconds)
        {
            if (m_walkInterval > 0)
            {
                m_walkTimer += milliseconds;
                m_walkIndex = (m_walkIndex + m_walkTimer / m_walkInterval) % WalkFrames.Length;
                m_walkTimer %= m_walkInterval;
            }
            if (m_turnInterval > 0)
            {
                m_turnTimer += milliseconds;
                if (m_turnTimer >= m_turnInterval)
                {
                    m_turnTimer %= m_turnInterval;
                    int i = System.Array.IndexOf(TurnOrder, Direction);
                    Direction = TurnOrder[(i + 1) % TurnOrder.Length];
                }
            }
            if (m_jumpTimer < m_jumpTime)
            {
                m_jumpTimer += milliseconds;
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            if (m_image == null)
            {
                m_image = FContent.LoadImage("model/" + ID + ".png");
            }
            float scale = UseNormalScale ? 1f : 2f;
            float w = m_image.Width / 3f, h = m_image.Height / 4f;
            float jump = 0;
            if (m_jumpTimer < m_jumpTime)
            {
                // Each hop is a parabola over its share of the time.
                float hop = (float)m_jumpTimer * m_jumpCount / m_jumpTime % 1f;
                jump = m_jumpMinHeight + (m_jumpMaxHeight - m_jumpMinHeight) * 4 * hop * (1 - hop);
            }
            float x = (Parent != null ? Parent.X : 0) + X - w * scale / 2;
            float y = (Parent != null ? Parent.Y : 0) + Y - h * scale - jump;
            Color c = new Color(Color.r * MaskColor.r, Color.g * MaskColor.g, Color.b * MaskColor.b, Color.a * MaskColor.a);
            Color c2 = c;
            if (IsSplashGold)
            {
                float v = 0.5f + 0.5f * (float)System.Math.Sin(ElapseMilliseconds / 150f);
                c2 = new Color(c.r + (SplashGold.r - c.r) * v, c.g + (SplashGold.g - c.g) * v, c.b + (SplashGold.b - c.b) * v, c.a);
            }
            int column = m_walkInterval > 0 ? WalkFrames[m_walkIndex] : 1;
            g.Draw(m_image, x, y, c, Vector2.zero, 0, new Vector2(scale, scale), LAYER_DEPTH,
                new Rect(column * w, (int)Direction * h, w, h), c2);
        }
    }
}

/*
 * Plays an eight-frame balloon animation. Each instance advances one frame every 200 milliseconds
 * and flags itself done after the first full cycle. It draws one cell of a shared sheet, with the
 * cell's x chosen by the frame and its y by the index.
 */
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View;
using UnityEngine;

namespace AdvGame.FScene
{
    /// <summary>
    /// 气球
    /// </summary>
    public class FBallon : ComponentBase
    {
        public const int BALLON_CHANGE_TIMER = 200;

        private int m_index;

        public int CurrentFrame
        {
            get;
            private set;
        }

        public bool IsDone
        {
            get;
            private set;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="index"></param>
        public FBallon(int index) : base(null)
        {
            m_index = index;
        }

        /// <summary>
        /// Clears the frame and the done flag so the balloon can be played again. The millisecond
        /// remainder in m_e_frame is kept.
        /// </summary>
        public void Rest()
        {
            CurrentFrame = 0;
            IsDone = false;
        }

        private int m_e_frame;
        /// <summary>
        /// 气球更新
        /// </summary>
        /// <param name="milliseconds"></param>
        protected override void OnUpdate(int milliseconds)
        {
            // There is at most one frame step per update. If 450 ms arrive at once, the frame goes
            // up by one and 50 ms remain; the second whole period is dropped by the modulo.
            m_e_frame += milliseconds;
            if (m_e_frame >= BALLON_CHANGE_TIMER)
            {
                CurrentFrame++;
                m_e_frame %= BALLON_CHANGE_TIMER;
            }
            // After frame 7 the frame wraps back to 0 and IsDone turns true. The flag stays true
            // and the animation keeps looping until Rest.
            if (CurrentFrame >= 8)
            {
                CurrentFrame %= 8;
                IsDone = true;
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            // Every source coordinate is divided by the sheet's DrawScale.x. With a scale of 1,
            // frame 2 and index 3, the rectangle is x 159, y 240, width 72, height 80.
            g.Draw(s_image, 
                X, Y, 
                color: Color.white, 
                origin: Vector2.zero, 
                rotation: 0, 
                scale:Vector2.one, 
                layerDepth:101,
                sourceRectangle: new Rect(
                    CurrentFrame * 80 / s_image.Sheets[0].DrawScale.x - 1,
                    m_index * 80 / s_image.Sheets[0].DrawScale.x,
                    77  / s_image.Sheets[0].DrawScale.x - 5,
                    80  / s_image.Sheets[0].DrawScale.x
                    )
                );
        }

        /// <summary>
        /// Loaded once for the class and shared by every balloon.
        /// </summary>
        static FImage s_image = FContent.LoadImage(FContent.PATH_UI + "冒险1280point/Balloon.png");
    }
}

/*
 * Draws a zooming chest button with a vertical progress bar fed from Value, a chest opening
 * animation and an optional looping star animation, all scaled with the button's current zoom. The
 * constructor loads both frame sets. OnUpdate advances them on a shared timer: the chest runs once
 * to its last frame while PlayOpen is set and returns to frame 0 when it is cleared. OnDraw
 * positions everything from the zoom.
 */
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using System;
using System.Linq;
using UnityEngine;

namespace AdvGame.View.Components
{
    class CAdvRewardBoxIcon : CButtonZoom
    {
        private CProgressBarMask_V m_progressBar;
        private FImage[] m_chest;
        private FImage[] m_stars;
        private int timer;
        private int m_currentFrame;
        private int m_currentFrame2;

        public bool PlayOpen { get; set; }
        public bool PlayStars { get; set; }
        public float Value { get; set; }

        public CAdvRewardBoxIcon(FrmBase parent)
            : base(parent, FContent.LoadImage(FContent.PATH_UI + "冒险合并/ChestPanel.png"), null, 0, 0, 0)
        {
            // bxIndex numbers the files, and number 6 is skipped by bumping the index and
            // returning null, which the Where drops along with any null load. Ten passes load 1–5
            // and 7–10 as four-digit names such as 0001, so m_chest holds nine frames.
            int bxIndex = 1;
            Func<FImage> nullImage = () =>
            {
                bxIndex++;
                return null;
            };
            m_progressBar = new CProgressBarMask_V(parent, FContent.LoadImage(FContent.PATH_UI + "冒险合并/ProgressBar.png"), null);
            m_chest = new int[10].Select((X) =>
            {
                if (bxIndex != 6)
                {
                    return FContent.LoadImage(FContent.PATH_UI + string.Format("冒险合并/Chest{0}.png", (bxIndex++).ToString().PadLeft(4, '0')));
                }
                return nullImage();
            }).Where((X) =>
            {
                return X != null;
            }).ToArray();

            bxIndex = 1;
            // Stars are numbered 0001 to 0042, with none skipped.
            m_stars = new int[42].Select((X) =>
            {
                return FContent.LoadImage(FContent.PATH_UI + string.Format("冒险合并/Stars fly{0}.png", (bxIndex++).ToString().PadLeft(4, '0')));
            }).ToArray();
        }

        protected override void OnUpdate(int milliseconds)
        {
            base.OnUpdate(milliseconds);
            m_progressBar.Value = Value;
            m_progressBar.Update(milliseconds);
            timer += milliseconds;
            // A step happens once more than 60 ms have built up. Resetting to 0 drops the surplus,
            // so each step moves one frame however long the update took.
            if (timer > 60)
            {
                if (PlayStars)
                {
                    m_currentFrame2++;
                    if (m_currentFrame2 >= m_stars.Length)
                    {
                        m_currentFrame2 = 0;
                    }
                }

                if (PlayOpen)
                {
                    m_currentFrame++;
                    if (m_currentFrame >= m_chest.Length)
                    {
                        m_currentFrame = m_chest.Length - 1;
                    }
                }
                else
                {
                    m_currentFrame = 0;
                }
                timer = 0;
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g);
            // Shifts the origin left and up by half the growth from the zoom; a 200-wide image at
            // scale 1.1 moves 10 to the left.
            float posX = (Parent.X + X) - m_normal.Width * (m_currentScale - 1) / 2f;
            float posY = (Parent.Y + Y) - m_normal.Height * (m_currentScale - 1) / 2f;
            m_progressBar.X = posX + 10;
            m_progressBar.Y = posY + 15;
            m_progressBar.Scale = CurrentScale * Vector2.one;
            m_progressBar.Draw(g);
            g.Scale = CurrentScale;
            g.ScaleReference = new Rect(Parent.X + X, Parent.Y + Y, m_normal.Width, m_normal.Height);
            float posX2 = X + g.ScaleReference.Value.width * (1f - g.Scale) / 2f;
            float posY2 = Y + g.ScaleReference.Value.height * (1f - g.Scale) / 2f;
            g.Draw(m_chest[m_currentFrame], posX2 - 106f, posY2 - 106f, Color.white, Vector2.zero, 0, Vector2.one * .7f);
            if (PlayStars)
            {
                g.Draw(m_stars[m_currentFrame2], posX2 + 10, posY2 - 48);
            }
            // Scale is put back to 1 so that later drawing with this graphics object is unscaled.
            g.Scale = 1;
        }
    }
}

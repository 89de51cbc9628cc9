/*
 * Shows a scrollable data list that can be zoomed by pinching. OnUpdate sums the pinch input while
 * two or more touches are inside the input area. Once the sum is large enough, it passes the new
 * scale to ResetScale. ResetScale rejects out-of-range values and shifts OffsetX/OffsetY so the
 * content under the view centre stays put. After a pinch, the first non-pinch frame inside the
 * area writes the scale to PlayerPrefs. OnDraw layers an optional background image, the base list
 * and a DrawDataEnd callback clipped to the draw area.
 */
using AdvGame;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using System;
using UnityEngine;

namespace AdvGame.View.Components
{
    public class CDataListViewForMining : CDataListView
    {
        private FImage m_blackImg;

        private UnityEngine.Vector2 m_dataSize;

        private UnityEngine.Vector2 m_tempScale = Vector2.one;

        private UnityEngine.Vector2 m_lastScale;

        private UnityEngine.Vector2 m_changeScale = new Vector2(0.02f, 0.02f);

        /// <summary>
        /// Number of whole rows the head image spanned at the previous ResetScale. The value -1
        /// means nothing has been recorded yet, so the first call only stores the count.
        /// </summary>
        private int m_lastOffsetIndex = -1;

        private const float m_minDeltaScale = 0.01f;

        /// <summary>
        /// Pinch amount gathered over frames. It is applied and cleared once its magnitude reaches
        /// m_minDeltaScale.
        /// </summary>
        private float m_deltaScale;

        private bool m_needSlowScale;

        private bool m_hasSaveScale = true;

        private int m_slowScaleFlag = 1;

        public bool EnableScale
        {
            get;
            set;
        }

        public UnityEngine.Vector2 MaxScale
        {
            get;
            set;
        }

        public UnityEngine.Vector2 MinScale
        {
            get;
            set;
        }

        /// <summary>
        /// Reads return the scaled size, e.g. a stored (100, 40) at Scale (0.5, 0.5) gives (50,
        /// 20). Writes store the unscaled value.
        /// </summary>
        public override UnityEngine.Vector2 DataSize
        {
            get
            {
                return new UnityEngine.Vector2(this.m_dataSize.x * base.Scale.x, this.m_dataSize.y * base.Scale.y);
            }
            set
            {
                this.m_dataSize = value;
            }
        }

        public UnityEngine.Vector2 DeltaScale
        {
            get;
            set;
        }

        public int HeadImageHeight
        {
            get;
            set;
        }

        public Action<FGraphics> DrawDataEnd
        {
            get;
            set;
        }

        public event EventHandler<EventArgs> ScaleChangedEvent;

        public CDataListViewForMining(FrmBase parent) : base(parent)
        {
            this.m_lastScale = UnityEngine.Vector2.one;
            this.MaxScale = new UnityEngine.Vector2(1f, 1f);
            this.MinScale = new UnityEngine.Vector2(0.5f, 0.5f);
            this.DeltaScale = Vector2.zero;
        }

        public void SetBackgroundClip(FImage img, UnityEngine.Vector2 scale)
        {
            this.m_blackImg = img;
            this.m_tempScale = scale;
        }

        /// <summary>
        /// Applies the scale only when both axes lie within MinScale - DeltaScale and MaxScale +
        /// DeltaScale; otherwise it changes nothing. The shift keeps the content point at the view
        /// centre fixed. Going from scale 1 to 0.5 with OffsetX 100 and DrawSize.x 200 gives shiftX
        /// = (0.5 - 1) * (200 / 1) = -100. OffsetX becomes 0, and (0 + 100) / 0.5 still maps to
        /// content point 200.
        /// </summary>
        public void ResetScale(UnityEngine.Vector2 scale)
        {
            if (scale.x > this.MaxScale.x + this.DeltaScale.x || scale.y > this.MaxScale.y + this.DeltaScale.y)
            {
                return;
            }
            if (scale.x < this.MinScale.x - this.DeltaScale.x || scale.y < this.MinScale.y - this.DeltaScale.y)
            {
                return;
            }
            this.m_lastScale = base.Scale;
            base.Scale = scale;
            int shiftX = (int)((base.Scale.x - this.m_lastScale.x) * (((float)this.OffsetX + base.DrawSize.x / 2f) / this.m_lastScale.x));
            int shiftY = (int)((base.Scale.y - this.m_lastScale.y) * (((float)this.OffsetY + base.DrawSize.y / 2f) / this.m_lastScale.y));
            // DataSize already uses the new Scale here. When the number of rows spanned by
            // HeadImageHeight changes, OffsetY is corrected by the row difference times the new
            // row height. For example, rows going from 40 to 20 high with HeadImageHeight 100 move
            // the count from 2 to 5, so shiftY gains 60.
            int headRows = (int)((float)this.HeadImageHeight / this.DataSize.y);
            if (this.m_lastOffsetIndex != headRows)
            {
                if (this.m_lastOffsetIndex != -1)
                {
                    shiftY -= (int)((float)(this.m_lastOffsetIndex - headRows) * this.DataSize.y);
                }
                this.m_lastOffsetIndex = headRows;
            }
            this.OffsetX += shiftX;
            this.OffsetY += shiftY;
        }

        private void SlowScale()
        {
            if (this.m_needSlowScale)
            {
                if (this.m_slowScaleFlag > 0)
                {
                    if (base.Scale.x > this.MaxScale.x || base.Scale.y > this.MaxScale.y)
                    {
                        this.m_lastScale = base.Scale;
                        if (base.Scale.x - this.m_changeScale.x < this.MaxScale.x || base.Scale.y - this.m_changeScale.y < this.MaxScale.y)
                        {
                            this.ResetScale(this.MaxScale);
                            return;
                        }
                        this.ResetScale(new UnityEngine.Vector2(base.Scale.x - this.m_changeScale.x, base.Scale.y - this.m_changeScale.y));
                        return;
                    }
                    else
                    {
                        this.m_needSlowScale = false;
                    }
                }
                else if (base.Scale.x < this.MinScale.x || base.Scale.y < this.MinScale.y)
                {
                    this.m_lastScale = base.Scale;
                    if (base.Scale.x + this.m_changeScale.x > this.MinScale.x || base.Scale.y + this.m_changeScale.y > this.MinScale.y)
                    {
                        this.ResetScale(this.MinScale);
                        return;
                    }
                    this.ResetScale(new UnityEngine.Vector2(base.Scale.x + this.m_changeScale.x, base.Scale.y + this.m_changeScale.y));
                    return;
                }
                else
                {
                    this.m_needSlowScale = false;
                }
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            // Input is read only when no object has claimed it, or when the modal parent holds it.
            // No pinch or save happens while m_needSlowScale is set.
            if (FInput.handleObject == null || (base.Parent.Modal && FInput.handleObject == base.Parent))
            {
                if (!this.m_needSlowScale)
                {
                    int mouseX = FInput.MouseX;
                    int mouseY = FInput.MouseY;
                    float left = base.Parent.X + base.X;
                    float top = base.Parent.Y + base.Y;
                    if ((float)mouseX >= left && (float)mouseX <= left + base.InputSize.x && (float)mouseY >= top && (float)mouseY <= top + base.InputSize.y)
                    {
                        // Claiming handleObject makes components that need it to be null, such as
                        // hit areas, ignore this input. The pinch value is tripled and summed
                        // until it reaches 0.01. For example, two frames of 0.002 each give 0.012,
                        // which is added to both axes and then reset.
                        if (this.EnableScale && FInput.NewState.MouseState.TouchCount > 1)
                        {
                            FInput.handleObject = this;
                            this.m_deltaScale += FInput.NewState.MouseState.Scale * 3f;
                            if (Math.Abs(this.m_deltaScale) >= m_minDeltaScale)
                            {
                                this.ResetScale(new UnityEngine.Vector2(base.Scale.x + this.m_deltaScale, base.Scale.y + this.m_deltaScale));
                                this.m_deltaScale = 0f;
                                // ScaleChangedEvent is raised and the save is armed even when
                                // ResetScale rejected the value.
                                this.m_hasSaveScale = false;
                                if (this.ScaleChangedEvent != null)
                                {
                                    this.ScaleChangedEvent(this, new EventArgs());
                                }
                            }
                        }
                        else if (!this.m_hasSaveScale)
                        {
                            // Runs on the first frame inside the area without a multi-touch pinch
                            // after a scale step. m_hasSaveScale starts true, so nothing is
                            // written before any pinch, and each gesture leads to one write of
                            // both axes as strings.
                            this.m_hasSaveScale = true;
                            UnityEngine.PlayerPrefs.SetString("MiningScaleX", base.Scale.x.ToString());
                            UnityEngine.PlayerPrefs.SetString("MiningScaleY", base.Scale.y.ToString());
                            UnityEngine.PlayerPrefs.Save();
                        }
                    }
                }
            }
            base.OnUpdate(milliseconds);
            // Any nonzero pinch input cancels the WillMoveX/WillMoveY left by the base update, so
            // a pinch frame does not also scroll the list.
            if (FInput.NewState.MouseState.Scale != 0f)
            {
                this.WillMoveX = 0;
                this.WillMoveY = 0;
            }
        }

        /// <summary>
        /// The background is drawn before the base list so it sits underneath. DrawDataEnd runs
        /// between Clip and EndClip, limited to DrawSize at the parent-relative position.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            int left = (int)(base.Parent.X + base.X);
            int top = (int)(base.Parent.Y + base.Y);
            if (this.m_blackImg != null)
            {
                g.Draw(this.m_blackImg, left, top, new UnityEngine.Color?(UnityEngine.Color.white), new UnityEngine.Vector2?(UnityEngine.Vector2.zero), 0.0, new UnityEngine.Vector2?(this.m_tempScale), 0, null, null, true, true);
            }
            base.OnDraw(g);
            g.Clip(left, top, (int)base.DrawSize.x, (int)base.DrawSize.y);
            if (this.DrawDataEnd != null)
            {
                this.DrawDataEnd(g);
            }
            g.EndClip();
        }
    }
}

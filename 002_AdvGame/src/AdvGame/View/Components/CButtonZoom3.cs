/*
 * ScaleHelper runs the same press, overshoot and recovery scale timeline as CButtonZoom without
 * any input handling. PlayerScale starts the timeline, and each Update advances CurrentScale for
 * callers to read. Unlike CButtonZoom, the shrink always continues into Up or Recovery without
 * waiting for a release, and the end of Recovery raises nothing. CButtomZoom2 and CButtomZoom3 are
 * zoom buttons that own a SubComponentManager of children. They update the children after the
 * button's own step and draw them over it, passing the button's scale whenever it is not 1.
 */
using AdvGame.FScene.Graphics;
using AdvGame.View.Forms.HeroView.Components;

namespace AdvGame.View.Components
{
    class ScaleHelper
    {
        ButtomMode m_mode = ButtomMode.None;
        int m_timeLeft = 0;
        float upAnimationTime;
        public float CurrentScale = 1f;
        public void PlayerScale(float min, float max, int downTime = -1)
        {
            MinScaleRate = min;
            MaxScaleRate = max;
            // Only the default -1 sets AnimationTime, to 133 ms; any other value leaves
            // AnimationTime as it was, so it must already be set.
            if (downTime == -1)
            {
                AnimationTime = 133;
            }
            m_mode = ButtomMode.Press;
            m_timeLeft = AnimationTime;
        }
        public float MinScaleRate { get; set; }
        public float MaxScaleRate { get; set; }
        public int AnimationTime { get; set; }
        public ButtomMode Mode
        {
            get { return m_mode; }
        }

        public void Update(int milliseconds)
        {
            if (m_timeLeft > 0)
            {
                m_timeLeft -= milliseconds;
                if (m_timeLeft > 0)
                {
                    if (m_mode == ButtomMode.Press)
                    {
                        CurrentScale = MinScaleRate + m_timeLeft * (1 - MinScaleRate) / AnimationTime;
                    }
                    if (m_mode == ButtomMode.Up)
                    {
                        CurrentScale = MaxScaleRate - (MaxScaleRate - MinScaleRate) * m_timeLeft / upAnimationTime;
                    }
                    if (m_mode == ButtomMode.Recovery || m_mode == ButtomMode.Recovery2)
                    {
                        if (MaxScaleRate > 1f)
                        {
                            CurrentScale = 1f + (MaxScaleRate - 1f) * m_timeLeft / (upAnimationTime - AnimationTime / 2f);
                        }
                        else
                        {
                            CurrentScale = 1f - m_timeLeft * (1f - MinScaleRate) / AnimationTime / 2;
                        }
                    }
                }
            }

            if (m_timeLeft <= 0 && m_mode != ButtomMode.None)
            {
                if (m_mode == ButtomMode.Recovery)
                {
                    m_mode = ButtomMode.None;
                    CurrentScale = 1f;
                }
                else if (m_mode == ButtomMode.Recovery2)
                {
                    m_mode = ButtomMode.None;
                    CurrentScale = 1f;
                }
                else if (m_mode == ButtomMode.Press)
                {
                    if (MaxScaleRate > 1f)
                    {
                        m_mode = ButtomMode.Up;
                        // With 133 ms, 0.9 and 1.1 the Up phase lasts about (133 + 133) / 2 = 133
                        // ms.
                        m_timeLeft = (int)((AnimationTime + (AnimationTime * (MaxScaleRate - 1)) / (1 - MinScaleRate)) / 2);
                        upAnimationTime = m_timeLeft;
                    }
                    else
                    {
                        m_mode = ButtomMode.Recovery;
                        m_timeLeft = AnimationTime / 2;
                    }
                    CurrentScale = MinScaleRate;
                }
                else if (m_mode == ButtomMode.Up)
                {
                    m_mode = ButtomMode.Recovery;
                    // Truncated as in CButtonZoom; with the same numbers Recovery takes about 66
                    // ms.
                    m_timeLeft = (int)((AnimationTime * (MaxScaleRate - 1)) / (1 - MinScaleRate)) / 2;
                    CurrentScale = MaxScaleRate;
                }
            }
        }
    }

    class CButtomZoom2 : CButtonZoom
    {
        protected SubComponentManager Components;
        public CButtomZoom2(FrmBase parent, FImage normal, FImage disenable = null, int layerDepth = 0) :
            base(parent, normal, disenable, layerDepth)
        {
            Components = new SubComponentManager(this);
        }
        public void AddChild(ComponentBase c)
        {
            Components.Add(c);
        }
        protected override void OnUpdate(int milliseconds)
        {

            base.OnUpdate(milliseconds);
            // Children are updated after the button's own input handling and scale animation.
            Components.Update(milliseconds);
        }
        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g);
            if (CurrentScale != 1f)
            {
                // g.Scale is set to the button's scale for the children's draw and then restored,
                // so later drawing is unaffected. The centre of the normal image is passed along
                // with the scale.
                float mS = g.Scale;
                g.Scale = this.CurrentScale;
                Components.ScaleDraw(g, m_normal.Width * .5f, m_normal.Height * .5f, CurrentScale, 0, 0);
                g.Scale = mS;
            }
            else
            {
                Components.Draw(g);
            }
        }
    }

    class CButtomZoom3 : CButtonZoom
    {
        protected SubComponentManager Components;
        public CButtomZoom3(FrmBase parent, FImage normal, FImage disenable = null, int layerDepth = 0) :
            base(parent, normal, disenable, layerDepth)
        {
            Components = new SubComponentManager(this);
        }
        public void AddChild(ComponentBase c)
        {
            Components.Add(c);
        }
        protected override void OnUpdate(int milliseconds)
        {

            base.OnUpdate(milliseconds);
            Components.Update(milliseconds);
        }
        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g);
            if (CurrentScale != 1f)
            {
                float mS = g.Scale;
                g.Scale = this.CurrentScale;
                // Same save, set and restore of g.Scale as in CButtomZoom2, drawing the children
                // through ScaleDraw2.
                Components.ScaleDraw2(g, m_normal.Width * .5f, m_normal.Height * .5f, CurrentScale);
                g.Scale = mS;
            }
            else
            {
                Components.Draw(g);
            }
        }
    }
}

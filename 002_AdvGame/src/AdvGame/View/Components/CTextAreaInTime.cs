/*
 * Starts hidden and shows its text for a set time. SetShowTime makes it visible and resets the
 * elapsed count. Each update adds the frame time, and once the total exceeds the delay the text is
 * cleared and the control hidden.
 */
using AdvGame.FScene.Graphics;

namespace AdvGame.View.Components
{
    public sealed class CTextAreaInTime : CTextArea
    {
        private int delayTime;
        private int costTime;

        public CTextAreaInTime(FrmBase frm, int layerDepth = 110) : base(frm, layerDepth)
        {
            IsVisval = false;
        }

        protected override void OnUpdate(int milliseconds)
        {
            costTime += milliseconds;
            if (costTime > delayTime)
            {
                Text = "";
                IsVisval = false;
            }
            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g); 
        }

        public void SetShowTime(int millionSeconds)
        {
            delayTime = millionSeconds;
            costTime = 0;
            IsVisval = true;
        }
    }
}

/*
 * Reveals text one character at a time. The Text setter stores the full string and shows its first
 * character. Each update then shows as many characters as the elapsed time allows, one per 100 ms,
 * and raises HasDisplayEvent once the reveal of a non-empty text finishes.
 */
namespace AdvGame.View.Components
{
    using System;
    using AdvGame.FScene.Graphics;

    /// <summary>
    /// 本类可以使文字有逐个显示的效果,注意 帧率很关键.
    /// </summary>
    public class CStepTextArea : CTextArea
    {
        private string m_text = "";
        private string m_srcText = "";
        private int m_stepDisplayInterval = 100; // 显示一个字需要的时间间隔 毫秒
        private int m_timeLost;
        private bool m_completeOnUpdate;

        public CStepTextArea(FrmBase frm, int layerDepth = 110)
            : base(frm, layerDepth)
        {
            m_timeLost = 0;
        }

        public string Text
        {
            get
            {
                return m_text;
            }

            set
            {
                // Assigning the same text again does not restart the reveal.
                if (m_text != value)
                {
                    m_timeLost = 0;
                    m_srcText = value;
                    m_text = m_srcText.Length > 0 ? m_srcText.Substring(0, 1) : "";
                    // A one-character text is already complete here, so this flag lets the next
                    // update raise the event from the else branch.
                    m_completeOnUpdate = m_srcText.Length == 1;
                    base.Text = m_text;
                }
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            m_timeLost += milliseconds;
            if (m_text.Length < m_srcText.Length)
            {
                // For "Hello", 250 ms of updates gives byTime 2 and shows "He"; the whole word
                // shows at 500 ms.
                int byTime = m_timeLost / m_stepDisplayInterval;
                m_text = m_srcText.Substring(0, Math.Min(byTime, m_srcText.Length));
                base.Text = m_text;
                // HasDisplayEvent fires once, on the update where the text becomes complete. An
                // empty text never fires it; a single-character text fires it on the next update.
                if (m_text.Length == m_srcText.Length && HasDisplayEvent != null)
                {
                    HasDisplayEvent(this, new EventArgs());
                }
            }
            else
            {
                m_text = m_srcText;
                if (m_completeOnUpdate && HasDisplayEvent != null)
                {
                    HasDisplayEvent(this, new EventArgs());
                }

                m_completeOnUpdate = false;
            }

            base.OnUpdate(milliseconds);
        }

        public event EventHandler<EventArgs> HasDisplayEvent;
    }
}

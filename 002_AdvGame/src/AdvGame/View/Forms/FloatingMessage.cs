/*
 * Animates one text message for the message layer. Each Update adds the elapsed milliseconds to a
 * timer and moves the text away from its start Y by that fraction of the float distance. It also
 * fades the alpha toward zero, and Draw renders the text at the computed position. Update returns
 * true once the timer passes the float time, which tells the owning list to drop the message.
 */
using UnityEngine;
using AdvGame.FScene.Graphics;

namespace AdvGame.View.Forms
{
    /// <summary>
    /// 一条正在淡出飘浮的消息
    /// </summary>
    class FloatingMessage : Message
    {
        /// <summary>
        /// 消息文本
        /// </summary>
        string m_message;

        /// <summary>
        /// 消息颜色
        /// </summary>
        Color m_color;

        /// <summary>
        /// 坐标
        /// </summary>
        float m_startupX, m_startupY;

        /// <summary>
        /// 起始透明度
        /// </summary>
        float m_startA;

        /// <summary>
        /// 飘动值
        /// </summary>
        float m_floatValue;

        /// <summary>
        /// 飘动计数时间
        /// </summary>
        int m_floatTimer;

        /// <summary>
        /// 飘动方向，向上还是向下
        /// </summary>
        bool m_isUp;

        #region Temp

        /// <summary>
        /// 计时
        /// </summary>
        float m_timer;

        /// <summary>
        /// 计算之后的Y值
        /// </summary>
        float m_y;

        #endregion

        #region 构造方法

        public FloatingMessage(FrmMessage parent, string message, Color color,
            float startupX = 0, float startupY =0, float floatValue = 100, int floatTimer = 200, bool isUp = false)
            : base(parent)
        {
            this.m_message = message;
            this.m_color = color;
            this.m_startupX = startupX;
            this.m_startupY = startupY;
            this.m_floatValue = floatValue;
            this.m_floatTimer = floatTimer;
            this.m_isUp = isUp;
            // The alpha passed in is kept as the starting opacity, so each frame scales from it
            // rather than from the already faded colour.
            this.m_startA = color.a;
        }

        #endregion

        public override bool Update(int m)
        {
            m_timer += m;

            if (m_timer <= m_floatTimer)
            {
                // Example: floatTimer 3000, floatValue 380, isUp true and timer 1500 give f 0.5
                // and y 190, so m_y is the start Y minus 190 and alpha is half the start.
                float f = m_timer / m_floatTimer;
                float y = m_floatValue * f;
                m_y = m_startupY + (m_isUp ? -y : y);
                m_color = new Color(m_color.r, m_color.g, m_color.b, m_startA * (1 - f));

                return false;
            }

            return true;
        }

        public override void Draw(FGraphics g)
        {
            g.Text(m_message, m_startupX, m_y, m_color);
        }

    }
}

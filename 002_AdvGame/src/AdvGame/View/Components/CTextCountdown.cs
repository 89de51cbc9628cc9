/*
 * Turns a stored end time into countdown text on every update, measured against OneServer.NowTime.
 * SetLessTimeSec and SetLessTimeMs set the end time from a duration, clamping negative values to
 * zero. The text then shows PreText followed by the remaining time in the layout chosen by
 * TimeType, and it is cleared once the time has run out. An optional background image is drawn
 * behind the text.
 */
using AdvGame.FScene.Graphics;
using DogSE.Library;
using DogSE.Library.Log;
using DogSE.Library.Time;
using System;

namespace AdvGame.View.Components
{
    /// <summary>
    /// 倒计时文本 
    /// </summary>
    internal class CTextCountdown : CTextArea
    {
        /// <summary>
        /// 到期时间
        /// </summary>
        private DateTime m_endTime;

        /// <summary>
        /// Shows days only when at least one whole day remains.
        /// </summary>
        private TimeType m_timeType = TimeType.useDays;

        /// <summary>
        /// Until a SetLessTime call, m_endTime holds DateTime's default minimum value, so the time
        /// reads as over and the text stays empty.
        /// </summary>
        public CTextCountdown(FrmBase frm): base(frm, 110)
        {
            PreText = string.Empty;
        }


        public void SetLessTimeSec(int sec)
        {
            if (sec < 0)
            {
                Logs.Warn("Set less time sec({0}) is less than 0", sec);
                sec = 0;
            }

            m_endTime = OneServer.NowTime.AddSeconds(sec);
        }

        public void SetLessTimeMs(int milliseconds)
        {
            if (milliseconds < 0)
            {
                Logs.Warn("Set less time milliseconds({0}) is less than 0", milliseconds);
                milliseconds = 0;
            }

            m_endTime = OneServer.NowTime.AddMilliseconds(milliseconds);
        }

        public bool IsTimeOver()
        {
            return OneServer.NowTime > m_endTime;
        }

        /// <summary>
        /// Reports the end one second early: with 0.5 s left this is already true, while IsTimeOver
        /// is still false.
        /// </summary>
        public bool IsTimeOverEx()
        {
            return OneServer.NowTime > m_endTime.AddSeconds(-1);
        }

        public int GetLeftTime()
        {
            // Truncates toward zero, so 2.9 s left gives 2 and anything under one second gives 0.
            var sec  = (int) (m_endTime-OneServer.NowTime).TotalSeconds;
                            
            if (sec > 0)
            {
                return sec;
            }
            else
            {
                return 0;
            }
        }

        public string PreText { get; set; }

        protected override void OnUpdate(int milliseconds)
        {
            var leftTime = (m_endTime - OneServer.NowTime);
            // Clears the text exactly at the end time or later.
            if (leftTime.TotalSeconds <= 0)
            {
                Text = "";
            }
            else
            {
                if (m_timeType == TimeType.useDays)
                {
                    // With 1 day 3 h 5 m 9 s left the text is "1 03:05:09"; with 3 h 5 m 9 s left
                    // it is "03:05:09".
                    if (leftTime.Days > 0)
                    {
                        Text = this.PreText +string.Format("{0} {1:d2}:{2:d2}:{3:d2}", leftTime.Days, leftTime.Hours,
                            leftTime.Minutes, leftTime.Seconds);
                    }
                    else
                    {
                        Text = this.PreText + string.Format("{0:d2}:{1:d2}:{2:d2}", leftTime.Hours, leftTime.Minutes, leftTime.Seconds);
                    }
                }
                else if (m_timeType == TimeType.useHours) //仅使用小时
                {
                    // Days are folded into hours, so 1 day 3 h 5 m 9 s shows as "27:05:09".
                    Text = this.PreText +string.Format("{0:d2}:{1:d2}:{2:d2}", leftTime.Days * 24 + leftTime.Hours, leftTime.Minutes, leftTime.Seconds); 
                }
                else if (m_timeType == TimeType.useHoursAndMinutes) //使用小时和分钟
                {
                    // Seconds are dropped, so during the last minute the text reads "00:00".
                    Text = this.PreText + string.Format("{0:d2}:{1:d2}", leftTime.Days * 24 + leftTime.Hours, leftTime.Minutes);
                }
                else if (m_timeType == TimeType.useChinaTime)
                {
                    // Uses the same whole-day rule as the default layout, with Chinese unit words
                    // after each field.
                    if (leftTime.Days > 0)
                    {
                        Text = this.PreText +string.Format("{0}天{1:d2}小时{2:d2}分{3:d2}秒", leftTime.Days, leftTime.Hours,
                            leftTime.Minutes, leftTime.Seconds);
                    }
                    else
                    {
                        Text = this.PreText + string.Format("{0}小时{1:d2}分{2:d2}秒", leftTime.Hours, leftTime.Minutes, leftTime.Seconds);
                    }
                }
            }

            base.OnUpdate(milliseconds);
        }

        private FImage background;

        private int bgX;

        private int bgY;

        /// <summary>
        /// x and y offset the background from the control's own position.
        /// </summary>
        public void SetBackgound(FImage image, int x = 0, int y = 0)
        {
            background = image;
            bgX = x;
            bgY = y;
        }

        protected override void OnDraw(FGraphics g)
        {
            if (background != null)
            {
                g.Draw(background, Parent.X + X + bgX, Parent.Y + Y + bgY);
            }

            base.OnDraw(g);
        }

        public TimeType TimeType
        {
            get { return m_timeType; }
            set { m_timeType = value; }
        }
    }
}

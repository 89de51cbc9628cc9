/*
 * Shared client helpers reached through the lazily created GloFunc.Ins: a fixed colour palette,
 * centring one UI element on another, short number formatting with unit suffixes, clock-time
 * conversions and a coin cap. Static members wrap Unity logging and compute parabolic or
 * straight-line positions over time. Apart from the colours the instance keeps no state, so each
 * call works from its arguments, GlobalTemplate, Lang.Trans and the system clock.
 */
using System;
using UnityEngine;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Logic.Controller;
using Adventure.Client.Entity.Template;
using AdvGame.FScene.Graphics;
using Adventure.Client.Entity.Hero;
using DogSE.Library.Util;
using AdvGame.View;
using AdvGame.View.Components;

namespace AdvGame
{
    public class GloFunc
    {
         /// <summary>
         /// Channels are written as 0–255 values divided by 255 because Unity's Color takes floats
         /// in 0–1; for example 98f / 255 is about 0.384.
         /// </summary>
         Color m_brownColor = new Color(98f / 255, 88f / 255, 52f/ 255);
         Color m_darkColor = new Color(32f / 255, 25f / 255, 0);
         Color m_yellowColor = new Color(1, 240f / 255, 0);
         Color m_creamColor = new Color(1, 1, 219f / 255);
         Color m_whiteColor = new Color(1, 248f / 255, 232 / 255f);
         Color m_redOrangeColor = new Color(231 / 255f, 98 / 255f,0);

         public Color BrownColor { get { return m_brownColor; } }
         public Color DarkColor { get { return m_darkColor; } }
         public Color YellowColor { get { return m_yellowColor; } }
         public Color CreamColor { get { return m_creamColor; } }
         public Color WhiteColor { get { return m_whiteColor; } }
         public Color RedOrangeColor { get { return m_redOrangeColor; } }


        /// <summary>
        /// Stays null until the first read of Ins creates the instance, which every later read
        /// reuses.
        /// </summary>
        private static GloFunc m_ins;
        public static GloFunc Ins
        {
            get
            {
                if (m_ins == null)
                {
                    m_ins = new GloFunc();
                }
                return m_ins;
            }
        }

        /// <summary>
        /// Returns the x that centres child horizontally on parent: parent.X plus half the parent
        /// width minus half the child width. For example, a parent at X 100 with width 200 and a
        /// child of width 50 gives 100 + 100 - 25 = 175.
        /// </summary>
        public float X(ComponentBase parent , object child)
        {
            float pw = 0, cw = 0;

            // The first matching type wins, so where one listed type derives from another, the
            // earlier test decides which size is read. An unlisted parent type leaves pw at 0.
            if (parent is C3Panel2)
                pw = (parent as C3Panel2).Width / 2;
            else if (parent is CButtonZoom)
                pw = (parent as CButtonZoom).Width / 2;
            else if (parent is CButtomZoom2)
                pw = (parent as CButtomZoom2).Width / 2;
            else if (parent is CButtomZoom3)
                pw = (parent as CButtomZoom3).Width / 2;
            else if (parent is CHitArea)
                pw = (parent as CHitArea).Width / 2;
            else if (parent is CImage)
                pw = (parent as CImage).Image.Width / 2;
            else if (parent is CProgressBar)
                pw = (parent as CProgressBar).Width / 2;
            else if (parent is CTextArea)
                pw = (parent as CTextArea).GetTextSize().x / 2;
            else if (parent is CTextAreaBG)
                pw = (parent as CTextAreaBG).GetTextSize().x / 2;
            else if (parent is CTextCountdown)
                pw = (parent as CTextCountdown).GetTextSize().x / 2;
            else if (parent is CDataListView)
                pw = (parent as CDataListView).DrawSize.x / 2;
            else if (parent is CPanel2)
                pw = (parent as CPanel2).DrawSize.x / 2;
            
            // child is typed object so that an FImage can be centred as well as the components. A
            // null or unlisted child leaves cw at 0, and the result is then the parent's centre x.
            if (child is FImage)
                cw = ((child) as FImage).Width / 2;
            else if (child is C3Panel2)
                cw = (child as C3Panel2).Width / 2;
            else if (child is CButtonZoom)
                cw = (child as CButtonZoom).Width / 2;
            else if (child is CButtomZoom2)
                cw = (child as CButtomZoom2).Width / 2;
            else if (child is CButtomZoom3)
                cw = (child as CButtomZoom3).Width / 2;
            else if (child is CHitArea)
                cw = (child as CHitArea).Width / 2;
            else if (child is CImage)
                cw = (child as CImage).Image.Width / 2;
            else if (child is CProgressBar)
                cw = (child as CProgressBar).Width / 2;
            else if (child is CTextArea)
                cw = (child as CTextArea).GetTextSize().x / 2;
            else if (child is CTextAreaBG)
                cw = (child as CTextAreaBG).GetTextSize().x / 2;
            else if (child is CTextCountdown)
                cw = (child as CTextCountdown).GetTextSize().x / 2;
            else if (child is CDataListView)
                cw = (child as CDataListView).DrawSize.x / 2;
            else if (child is CPanel2)
                cw = (child as CPanel2).DrawSize.x / 2;

            // A null parent fails every type test and then throws here on parent.X.
            return parent.X + pw - cw;
        }


        /// <summary>
        /// Vertical counterpart of X, built the same way from heights. For example, a parent at Y
        /// 40 with height 100 and a child of height 30 gives 40 + 50 - 15 = 75.
        /// </summary>
        public float Y(ComponentBase parent, object child)
        {
            float ph = 0, ch = 0;

            if (parent is C3Panel2)
                ph = (parent as C3Panel2).Height / 2;
            else if (parent is CButtonZoom)
                ph = (parent as CButtonZoom).Height / 2;
            else if (parent is CButtomZoom2)
                ph = (parent as CButtomZoom2).Height / 2;
            else if (parent is CButtomZoom3)
                ph = (parent as CButtomZoom3).Height / 2;
            else if (parent is CHitArea)
                ph = (parent as CHitArea).Height / 2;
            else if (parent is CImage)
                ph = (parent as CImage).Image.Height / 2;
            else if (parent is CProgressBar)
                ph = (parent as CProgressBar).Height / 2;
            else if (parent is CTextArea)
                ph = (parent as CTextArea).GetTextSize().y / 2;
            else if (parent is CTextAreaBG)
                ph = (parent as CTextAreaBG).GetTextSize().y / 2;
            else if (parent is CTextCountdown)
                ph = (parent as CTextCountdown).GetTextSize().y / 2;
            else if (parent is CDataListView)
                ph = (parent as CDataListView).DrawSize.y / 2;
            else if (parent is CPanel2)
                ph = (parent as CPanel2).DrawSize.y / 2;

            if (child is FImage)
                ch = ((child) as FImage).Height / 2;
            else if (child is C3Panel2)
                ch = (child as C3Panel2).Height / 2;
            else if (child is CButtonZoom)
                ch = (child as CButtonZoom).Height / 2;
            else if (child is CButtomZoom2)
                ch = (child as CButtomZoom2).Height / 2;
            else if (child is CButtomZoom3)
                ch = (child as CButtomZoom3).Height / 2;
            else if (child is CHitArea)
                ch = (child as CHitArea).Height / 2;
            else if (child is CImage)
                ch = (child as CImage).Image.Height / 2;
            else if (child is CProgressBar)
                ch = (child as CProgressBar).Height / 2;
            else if (child is CTextArea)
                ch = (child as CTextArea).GetTextSize().y / 2;
            else if (child is CTextAreaBG)
                ch = (child as CTextAreaBG).GetTextSize().y / 2;
            else if (child is CTextCountdown)
                ch = (child as CTextCountdown).GetTextSize().y / 2;
            else if (child is CDataListView)
                ch = (child as CDataListView).DrawSize.y / 2;
            else if (child is CPanel2)
                ch = (child as CPanel2).DrawSize.y / 2;

            return parent.Y + ph - ch;
        }


        /// <summary>
        /// Above 100,000,000 the result is whole 亿 units with two decimals, and above 10,000 it is
        /// whole 万 units. Both tests are strict, so exactly 100,000,000 becomes 10000 plus the 万
        /// suffix, and zero or negative values print unchanged.
        /// </summary>
        public string ToShortNum(int realNum)
        {
            int YI = 100000000;
            int WanMark = 10000;
            string res = string.Empty;

            if (realNum > YI)
            {
                res = (realNum / YI).ToString();
                int mod_YI = realNum % YI;
                // Both digits are truncated, not rounded: 123,456,789 leaves mod_YI 23,456,789, so
                // wanP = 2 and wanP_2 = 23 % 10 = 3, giving 1.23; 105,000,000 gives 1.05.
                int wanP = mod_YI / (YI/10);
                int wanP_2 = mod_YI / (YI/100) % 10;

                // When both digits are 0, as with 200,000,000, the decimal part is dropped and
                // only 2 plus the suffix remains.
                if(wanP != 0 || wanP_2 != 0)
                    res += '.' + wanP.ToString() + wanP_2.ToString()+ Lang.Trans("亿");
                else
                    res += Lang.Trans("亿");
                
            }
            else if (realNum > WanMark)
            {
                // Integer division truncates, so 56,789 shows as 5 plus the suffix.
                res = (realNum / WanMark).ToString()+Lang.Trans("万");
            }
            else
            {
                res = realNum.ToString();
            }
            return res;
        }

        /// <summary>
        /// GlobalTemplate is read on every call, and the result is true when id matches either
        /// configured id.
        /// </summary>
        public bool IsSpecialBagItemID(int id)
        {
            if (GlobalTemplate.Hero.HeroBiographyId == id || GlobalTemplate.Bag.CompensationItemId == id)
            {
                return true;
            }
            return false;
        }

        #region 时间格式化相关

        /// <summary>
        /// No zero padding, so 3725 gives 1:2:5. Hours is only the hour component, so whole days
        /// vanish: 90061 gives 1:1:1.
        /// </summary>
        public string IntToTime(int seconds)
        {
            string data = string.Empty;
            TimeSpan ts = new TimeSpan(0, 0,seconds);
            data = ts.Hours+":"+ts.Minutes+":"+ts.Seconds;
            return data; 
        }

        /// <summary>
        /// Seconds since midnight of now's own date; for example 13:30:15 gives 48615.
        /// Convert.ToInt32 rounds any fractional second to the nearest whole second.
        /// </summary>
        public int TimeToInt(DateTime now)
        {
            DateTime date = new DateTime(now.Year, now.Month, now.Day);
            DateTime date2 = now;
            TimeSpan ts = date2 - date;
            return Convert.ToInt32(ts.TotalSeconds);
        }

        /// <summary>
        /// Parses h:m:s into seconds since midnight, so 01:02:03 gives 3723. Fewer than three parts
        /// throws IndexOutOfRangeException, and a non-numeric part throws FormatException. An
        /// out-of-range value such as hour 24 makes the DateTime constructor throw.
        /// </summary>
        public int TimeToInt(string time)
        {
            string[] hhmmss = time.Split(':');
            DateTime date = DateTime.Now;
            DateTime date2 = new DateTime(date.Year,date.Month,date.Day,Convert.ToInt32(hhmmss[0]),Convert.ToInt32(hhmmss[1]),Convert.ToInt32(hhmmss[2]));
            TimeSpan ts = date2 - DateTime.Today;
            return Convert.ToInt32(ts.TotalSeconds);
        }

        #endregion

        #region 数值相关



        /// <summary>
        /// Clamps at 2,000,000,000 and returns the amount itself, not a flag: 2,100,000,000 returns
        /// 2,000,000,000, while smaller values, negatives included, come back unchanged.
        /// </summary>
        public int IsCoinOverrun(int coin)
        {
            int overrun = 2000000000;
            if (coin >= overrun)
                return overrun;
            return coin;
        }

        #endregion

        #region 日志相关

        public static void Log(System.Object msg)
        {
            UnityEngine.Debug.Log(msg);
        }

        /// <summary>
        /// String.Format runs before logging, so a msg with an unmatched brace throws
        /// FormatException and nothing is logged.
        /// </summary>
        public static void Log(System.String msg, params System.Object[] param)
        {
            UnityEngine.Debug.Log(String.Format(msg, param));
        }

        public static void Warning(System.Object msg)
        {
            UnityEngine.Debug.LogWarning(msg);
        }

        public static void Warning(string msg, params object[] param)
        {
            UnityEngine.Debug.LogWarning(String.Format(msg, param));
        }

        public static void Error(System.Object msg)
        {
            UnityEngine.Debug.LogError(msg);
        }

        public static void Error(System.String msg, params System.Object[] param)
        {
            UnityEngine.Debug.LogError(String.Format(msg, param));
        }
        #endregion

        #region 计算相关



        /// <summary>
        /// Fits y = b·x² + a·x + c through the start, a point halfway along x at height oy - th,
        /// and the target. x then advances at the constant speed dx / totalTime. For example, (0,0)
        /// to (10,0) with th 5 gives a = -2, b = 0.2 and c = 0, so at half time the result is (5,
        /// -5).
        /// </summary>
        public static Vector2 Parabola(float ox, float oy, float tx, float ty, float th, float totalTime, float curTime)
        {
            float dx = tx - ox;
            float rx = ox + dx / 2;
            float ry = oy - th;

            // If ox equals tx, or ox² equals rx², a denominator is zero and the coordinates come
            // out infinite or NaN.
            float a = ((oy - ty) * (ox * ox - rx * rx) - (oy - ry) * (ox * ox - tx * tx)) / ((ox - tx) * (ox * ox - rx * rx) - (ox - rx) * (ox * ox - tx * tx));
            float b = (oy - ry - a * (ox - rx)) / (ox * ox - rx * rx);
            float c = oy - b * ox * ox - a * ox;
            float s = dx / totalTime;

            // curTime is not clamped, so later times carry x past the target along the same curve.
            float nx = ox + curTime * s;
            float ny = b * (nx * nx) + a * nx + c;

            return new Vector2(nx, ny);
        }

        /// <summary>
        /// Same fit and timing as the overload above, but the middle point is given directly;
        /// pass.x must differ from both end x values for the result to be finite.
        /// </summary>
        public static Vector2 Parabola(Vector2 original, Vector2 target, Vector2 pass, float totalTime, float curTime)
        {
            
            float ox = original.x;
            float oy = original.y;

            float tx = target.x;
            float ty = target.y;

            float rx = pass.x;
            float ry = pass.y;

            float dx = tx - ox;
            float px = rx;
            float py = ry;

            float a = ((oy - ty) * (ox * ox - px * px) - (oy - py) * (ox * ox - tx * tx)) / ((ox - tx) * (ox * ox - px * px) - (ox - px) * (ox * ox - tx * tx));
            float b = (oy - py - a * (ox - px)) / (ox * ox - px * px);
            float c = oy - b * ox * ox - a * ox;
            float s = dx / totalTime;

            float nx = ox + curTime * s;
            float ny = b * (nx * nx) + a * nx + c;

            return new Vector2(nx, ny);
        }

        /// <summary>
        /// ox,oy出发点
        /// tx,ty终点
        /// totalTime总时间
        /// curTime当前时间
        /// </summary>
        public static Vector2 Line(float ox, float oy, float tx, float ty, float totalTime, float curTime)
        {
            // curTime / totalTime is the fraction travelled and is not clamped. For example, (0,0)
            // to (10,20) with totalTime 2 and curTime 0.5 gives (2.5, 5).
            float dx = tx - ox;
            float dy = ty - oy;

            float x = ox + (dx * curTime) / totalTime;
            float y = oy + (dy * curTime) / totalTime;

            return new Vector2(x, y);
        }
        #endregion

      
    }

}

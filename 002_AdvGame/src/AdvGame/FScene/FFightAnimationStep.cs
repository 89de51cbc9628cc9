/*
 * One timed step of a fight animation, driven by callbacks the caller supplies. Each frame the
 * owner calls Update with the current time. Update stores that time in Timer and runs UpdateFunc
 * until it returns true. That result latches in IsDone, after which neither UpdateFunc nor
 * DrawFunc runs again.
 */
using System;
using AdvGame.FScene.Graphics;

namespace AdvGame.FScene
{
    /// <summary>
    /// 战斗动画的步骤
    /// </summary>
    public class FFightAnimationStep
    {
        /// <summary>
        /// 当前步骤是否结束
        /// </summary>
        public bool IsDone
        {
            get;
            // Only Update sets this, and nothing here resets it, so a finished step stays
            // finished.
            private set;
        }

        /// <summary>
        /// 更新方法，设置更新的函数。返回值true，表示完成，返回false，表示没有完成
        /// </summary>
        public Func<bool> UpdateFunc
        {
            get;
            // Must be set before the first Update, because invoking a null delegate throws.
            set;
        }

        /// <summary>
        /// 绘制函数，如果有需要绘制的函数，就使用这个函数进行绘制，否则不绘制
        /// </summary>
        public Action<FGraphics> DrawFunc
        {
            get;
            set;
        }

        /// <summary>
        /// 是否已经初始化
        /// </summary>
        public bool IsInited
        {
            get;
            set;
        }

        /// <summary>
        /// 这个步骤所用的时间
        /// </summary>
        public float Timer
        {
            get;
            set;
        }

        /// <summary>
        /// 当前步骤，起始帧吗
        /// </summary>
        public int StartTime
        {
            get;
            set;
        }

        /// <summary>
        /// 当前步骤的结束帧吗
        /// </summary>
        public int EndTime
        {
            get;
            set;
        }

        /// <summary>
        /// 当前步骤的长度
        /// </summary>
        public int Length
        {
            get
            {
                // Negative if EndTime comes before StartTime; for example, a step from frame 10 to
                // frame 25 has length 15.
                return EndTime - StartTime;
            }
        }

        public float Modifiter
        {
            get;
            set;
        }

        public bool PlayFightEffectSound = false;   // 是否播放攻击音效

        /// <summary>
        /// 执行函数
        /// </summary>
        /// <param name="m">时间</param>
        /// <returns></returns>
        public bool Update(int m)
        {
            if(!IsDone)
            {
                // Timer is set before the callback runs, so UpdateFunc sees this frame's time when
                // it reads Timer.
                Timer = m;
                IsDone = UpdateFunc();
            }
            return IsDone;
        }

        public void Draw(FGraphics g)
        {
            // Drawing stops on the same frame that UpdateFunc reports completion.
            if(null != DrawFunc && !IsDone)
            {
                DrawFunc(g);
            }
        }

        public object Tag
        {
            get;
            set;
        }
    }
}

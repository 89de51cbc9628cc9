/*
 * Plays a frame sequence, taking the frames from an array or loading them from numbered image
 * paths. OnUpdate builds up elapsed milliseconds and moves the frame by whole frame times. It
 * holds frame 0 for PreDelay and waits LoopDelay at each end before looping, either restarting
 * forward from LoopInFrame or bouncing back and forth. When looping is off it stops at
 * StopFrameIndex and raises Done. Actions registered with EnterFrame run when a step lands on
 * their frame, and OnDraw draws the current frame, optionally clipped.
 */
using System;
using System.Collections.Generic;
using AdvGame.FScene.Graphics;
using UnityEngine;
using AdvGame.FScene.Content;


using Time = DogSE.Library.Time;

namespace AdvGame.View.Components
{

    public class CAnimation : ComponentBase
    {
        /// <summary>
        /// Milliseconds per frame, from integer division of the total time by the frame count (1000
        /// over 12 frames gives 83); SpeedPlay rewrites it.
        /// </summary>
        private int m_singleTime;

        public int SingleTime
        {
            get { return m_singleTime; }
        }

        /// <summary>
        /// Done is raised when a non-looping run passes its end; OnEndFrame is raised only at the
        /// forward end, once per arrival there.
        /// </summary>
        public event EventHandler<EventArgs> Done;
        public event EventHandler<EventArgs> OnEndFrame;


        /// <summary>
        /// 播放到指定帧时执行的动作
        /// </summary>
        /// <param name="index">帧序号</param>
        /// <param name="action"></param>
        public void EnterFrame(int index, Action action)
        {
            // Several actions may share a frame and run in registration order whenever an update
            // step leaves the animation on that frame.
            if (!m_frameActions.ContainsKey(index))
            {
                m_frameActions[index] = new List<Action>();
            }
            m_frameActions[index].Add(action);
        }

        private Dictionary<int, List<Action>> m_frameActions = new Dictionary<int, List<Action>>();
        private int m_timer;
        private readonly int m_layerDepth;
        private int m_currentFrame;
        private readonly int m_animationId;

        private FImage[] m_images;
        private bool m_isStop;
        private bool m_frameSkip = true;

        /// <summary>
        /// Server time in 100 ns ticks; OnUpdate divides the differences by 10000 to compare
        /// milliseconds with PreDelay and LoopDelay.
        /// </summary>
        private long m_startTime;
        private long m_endTime;
        /// <summary>
        /// True while playing backward in a back-and-forth loop.
        /// </summary>
        private bool m_inBackLoop;
        /// <summary>
        /// Set on the first step spent at frame 0, so the pre-delay is timed from arrival instead
        /// of restarting on every step.
        /// </summary>
        private bool m_isReachHead;
        /// <summary>
        /// Set when an end is first reached; it keeps OnEndFrame and the loop-delay start from
        /// repeating while the frame is held there.
        /// </summary>
        private bool m_isReachEnd;
        #region 属性
        public FImage[] Images
        {
            get { return m_images; }
        }
        public int TotalTime { get; private set; }
        public int StopFrameIndex { get; set; }
        public int CurrentFrame { get { return m_currentFrame; } set { m_currentFrame = value; } }
        public int AnimationId { get { return m_animationId; } }

        private int m_width = -1;
        public int Width
        {
            get
            {
                // Cached from the first non-null frame. If every frame is null it stays -1 and the
                // scan repeats on each read.
                if (m_width == -1)
                {
                    for (int i = 0; i < m_images.Length; i++)
                    {
                        if (m_images[i] != null)
                        {
                            m_width = m_images[i].Width;
                            break;
                        }
                    }
                }
                return m_width;
            }
        }
        private int m_height = -1;
        public int Height
        {
            get
            {
                // Same lazy cache as Width.
                if (m_height == -1)
                {
                    for (int i = 0; i < m_images.Length; i++)
                    {
                        if (m_images[i] != null)
                        {
                            m_height = m_images[i].Height;
                            break;
                        }
                    }
                }
                return m_height;
            }
        }

        public Vector2 Offset { get; set; }
        private bool isLoop;
        public bool IsLoop
        {
            get { return isLoop; }
            set
            {
                isLoop = value;
                // Only turning looping off moves the stop frame, to the last frame. The
                // constructors turn looping on, so StopFrameIndex starts at 0.
                if (!isLoop)
                {
                    StopFrameIndex = m_images.Length - 1;
                }
            }
        }
        /// <summary>
        /// 每次循环读取图片顺序是否反向
        /// </summary>
        public bool IsBackLoop { get; set; }

        /// <summary>
        /// Frame where a forward cycle restarts, and the turning point that ends a backward pass.
        /// </summary>
        public int LoopInFrame { get; set; }
        /// <summary>
        /// 第一帧停顿时间
        /// </summary>
        public int PreDelay { get; set; }
        /// <summary>
        /// 循环间隔时间
        /// </summary>
        public int LoopDelay { get; set; }
        public bool FrameSkip
        {
            get { return m_frameSkip; }
            set { m_frameSkip = value; }
        }

        /// <summary>
        /// 是否停止
        /// </summary>
        public bool IsStop
        {
            get
            {
                return m_isStop;
            }
            set
            {
                m_isStop = value;
                // Stopping jumps to StopFrameIndex, so Pause and Stop do not keep the frame that
                // was showing.
                if (m_isStop)
                {
                    m_currentFrame = StopFrameIndex;
                    m_isStop = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Chains to the overload below, then repeats its defaults.
        /// </summary>
        public CAnimation(FrmBase parent, int totalTime, int layerDepth, FImage[] images)
            : this(parent, totalTime, images, layerDepth)
        {
            IsLoop = true;
            IsStop = false;
            m_startTime = m_endTime = Time.OneServer.NowTime.Ticks;
            Offset = Vector2.zero;
        }


        public CAnimation(FrmBase parent, int totalTime, FImage[] images, int layerDepth = 120)
            : base(parent)
        {
            TotalTime = totalTime;
            m_animationId = -1;
            m_layerDepth = layerDepth;
            TotalTime = totalTime;
            // The array must be non-empty, since its length divides the total time.
            m_singleTime = totalTime / images.Length;
            m_images = images;
            IsLoop = true;
            IsStop = false;
            m_startTime = m_endTime = Time.OneServer.NowTime.Ticks;
            Offset = Vector2.zero;
        }



        public CAnimation(FrmBase parent, int animationId, int frame, int totalTime, int layerDepth = 120)
            : base(parent)
        {
            m_animationId = animationId;
            m_layerDepth = layerDepth;
            TotalTime = totalTime;
            m_singleTime = totalTime / frame;
            m_images = new FImage[frame];
            for (int i = 0; i < frame; i++)
            {
                // Frames are numbered from 0 under the fixed animation folder.
                string path = string.Format("animation/{0}_{1}.png", animationId, i);
                m_images[i] = FContent.LoadImage(path);
            }
            IsLoop = true;
            IsStop = false;
            m_startTime = m_endTime = Time.OneServer.NowTime.Ticks;
            Offset = Vector2.zero;
        }

        /// <summary>
        /// 文件名由动画头加四位阿拉伯数组构成
        /// </summary>
        /// <param name="nameLength">动画头后面的数字的长度。</param>
        public CAnimation(FrmBase parent, string animationHead, int frame, int totalTime, string basePath, int layerDepth = 120, int nameLength = 4, int startId = 1)
            : base(parent)
        {
            m_layerDepth = layerDepth;
            TotalTime = totalTime;
            m_singleTime = totalTime / frame;
            m_images = new FImage[frame];
            for (int i = startId; i < startId + frame; i++)
            {
                // For example, head run, nameLength 4, startId 1 and frame 3 load run0001, run0002
                // and run0003 from basePath.
                string index = string.Format("{0:D" + nameLength.ToString() + "}", i);
                string path = string.Format("{0}{1}{2}.png", basePath, animationHead, index);
                m_images[i - startId] = FContent.LoadImage(path);
            }
            IsLoop = true;
            IsStop = false;
            m_startTime = m_endTime = Time.OneServer.NowTime.Ticks;
            Offset = Vector2.zero;
        }


        /// <summary>
        /// 文件名由动画头加四位阿拉伯数组构成
        /// </summary>
        /// <param name="animationHead">动画头</param>
        /// <param name="frame">正向的总帧数，即从动画头的第一帧读到动画头指定的帧数的总数</param>
        /// <param name="isRevert">是否反向加载图片，加载后总帧数是 frame 的2倍减1</param>
        /// <param name="nameLength">动画头后面的数字的长度。</param>
        public CAnimation(FrmBase parent, string animationHead, int frame, int totalTime, string basePath,
            bool isRevert, int layerDepth = 120, int nameLength = 4)
            : base(parent)
        {
            m_layerDepth = layerDepth;
            TotalTime = totalTime;
            // The frame time still divides by frame rather than by the doubled length, so a
            // reverted sequence runs past totalTime; frame 4 and totalTime 1000 give 7 frames of
            // 250 ms.
            m_singleTime = totalTime / frame;
            if (!isRevert)
            {
                m_images = new FImage[frame];
            }
            else
            {
                m_images = new FImage[frame * 2 - 1];
            }
            for (int i = 1; i <= frame; i++)
            {
                string index = string.Format("{0:D" + nameLength.ToString() + "}", i);
                string path = string.Format("{0}{1}{2}.png", basePath, animationHead, index);
                m_images[i - 1] = FContent.LoadImage(path);
            }

            if (isRevert)
            {
                for (int j = frame; j < m_images.Length; j++)
                {
                    // Counts back down from frame - 1 to 1: with frame 4, j runs 4..6 and loads 3,
                    // 2 and 1, giving 1,2,3,4,3,2,1.
                    string index = string.Format("{0:D" + nameLength.ToString() + "}", m_images.Length - j);
                    string path = string.Format("{0}{1}{2}.png", basePath, animationHead, index);
                    m_images[j] = FContent.LoadImage(path);
                }
            }

            IsLoop = true;
            IsStop = false;
            m_startTime = m_endTime = Time.OneServer.NowTime.Ticks;
            Offset = Vector2.zero;
        }

        /// <summary>
        /// 注入一列相当的帧
        /// 用于重复播放一个或多个动画
        /// </summary>
        /// <param name="frameId">0-TotalFrame-1</param>
        /// <param name="num">插入帧数</param>
        public void InsertSameFrame(int frameId, int num)
        {
            List<FImage> list = new List<FImage>();
            list.AddRange(m_images);
            FImage frame = list[frameId];
            for (int i = 0; i < num; i++)
            {
                // Each insert at frameId puts a copy before the original; [A,B,C] with frameId 1
                // and num 2 becomes [A,B,B,B,C], and TotalTime becomes 5 frame times.
                list.Insert(frameId, frame);
            }
            m_images = list.ToArray();
            TotalTime = m_singleTime * m_images.Length;
        }

        /// <summary>
        /// 在动画开始前注入一个空帧
        /// </summary>
        public void InsertNullFrameToFirst()
        {
            List<FImage> list = new List<FImage>();
            list.Add(null);
            list.AddRange(m_images);
            // OnDraw skips null frames, so nothing shows for the first frame time.
            m_images = list.ToArray();
            TotalTime = m_singleTime * m_images.Length;
        }

        protected override void OnUpdate(int milliseconds)
        {
            // The timer grows even while stopped; Play and PauseEx reset it.
            m_timer += milliseconds;
            if (IsStop || m_timer < m_singleTime)
            {
                return;
            }
            if (m_currentFrame == 0)
            {
                // On frame 0 the frame advances only after PreDelay ms have passed since it first
                // arrived there; until then each step leaves it at 0.
                if (!m_isReachHead)
                {
                    m_startTime = Time.OneServer.NowTime.Ticks;
                    m_isReachHead = true;
                }

                if (((Time.OneServer.NowTime.Ticks - m_startTime) / 10000) >= PreDelay)
                {
                    m_startTime = Time.OneServer.NowTime.Ticks;
                    if (FrameSkip)
                    {
                        //跳帧
                        m_currentFrame += (m_inBackLoop ? -1 : 1) * (m_timer / m_singleTime);
                    }
                    else
                    {
                        //不跳帧
                        //就算到时间也要等一个循环完成
                        m_currentFrame += m_inBackLoop ? -1 : 1;
                    }
                    // Leaving frame 0 forward clears the end flag, so OnEndFrame can fire again in
                    // this cycle.
                    if (!m_inBackLoop)
                    {
                        m_isReachEnd = false;
                    }
                }
            }
            else
            {
                if (FrameSkip)
                {
                    //跳帧
                    m_currentFrame += (m_inBackLoop ? -1 : 1) * (m_timer / m_singleTime);
                }
                else
                {
                    //不跳帧
                    //就算到时间也要等一个循环完成
                    m_currentFrame += m_inBackLoop ? -1 : 1;
                }
            }

            // Frame skip keeps the leftover time: with 50 ms frames and 130 ms built up, the frame
            // moves 2 and 30 ms carry over. Otherwise one frame is taken and the remainder is
            // dropped.
            if (FrameSkip)
            {
                m_timer %= m_singleTime;
            }
            else
            {
                m_timer = 0;
            }
            // Parsed as (IsBackLoop && m_inBackLoop) ? ... : ..., so a backward pass ends at
            // LoopInFrame or below, and every other pass ends once the index passes the last
            // frame.
            if (IsBackLoop && m_inBackLoop ? m_currentFrame <= LoopInFrame       //从最末出发，开始计数
                : m_currentFrame >= m_images.Length)       //切帧到尾部
            {
                //前进模式为完成事件,后退模式为前退事件
                if (OnEndFrame != null && !m_inBackLoop && !m_isReachEnd)
                {
                    OnEndFrame(this, EventArgs.Empty);
                }

                if (IsLoop)
                {
                    if (IsBackLoop)
                    {
                        // In back-and-forth mode, reaching either end reverses direction.
                        m_inBackLoop = !m_inBackLoop;
                    }
                    if (!m_isReachEnd)
                    {
                        // The end time is taken once per arrival, so LoopDelay counts from the
                        // first step at the end.
                        m_endTime = Time.OneServer.NowTime.Ticks;
                        m_isReachEnd = true;
                    }
                    // Once the delay has passed the next cycle starts; until then the frame is
                    // held at the edge that was reached.
                    if (((Time.OneServer.NowTime.Ticks - m_endTime) / 10000) >= LoopDelay)
                    {
                        m_endTime = Time.OneServer.NowTime.Ticks;
                        m_isReachEnd = false;
                        // After the delay, a forward cycle restarts at LoopInFrame and a backward
                        // one starts at the last frame; clearing m_isReachHead lets frame 0 time a
                        // fresh pre-delay.
                        if (!m_inBackLoop)
                        {
                            m_currentFrame = LoopInFrame;
                        }
                        else
                        {
                            m_currentFrame = m_images.Length - 1;
                        }
                        m_isReachHead = false;
                    }
                    else
                    {
                        // Undoing the reversal while waiting keeps the direction unchanged, so the
                        // same end test fires on the next step and rechecks the delay.
                        if (IsBackLoop)
                        {
                            m_inBackLoop = !m_inBackLoop;
                        }
                        m_currentFrame = m_inBackLoop ? LoopInFrame : m_images.Length - 1;
                    }
                }
                else
                {
                    // Setting IsStop also moves the frame to StopFrameIndex before Done is raised.
                    m_currentFrame = StopFrameIndex;
                    IsStop = true;
                    if (Done != null)
                    {
                        Done(this, EventArgs.Empty);
                    }
                }
            }
            // Only the frame landed on runs its actions, so frames jumped over by frame skip run
            // none, and a frame held during a delay runs its actions on every step.
            if (m_frameActions.ContainsKey(m_currentFrame))
            {
                for (int i = 0; i < m_frameActions[m_currentFrame].Count; i++)
                {
                    m_frameActions[m_currentFrame][i]();
                }
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            // A null frame, such as one added by InsertNullFrameToFirst, draws nothing.
            if (m_images[m_currentFrame] == null) return;
            //只有Offset不为0的时候才做裁剪，减少程序消耗
            if (Offset.x != 0 || Offset.y != 0)
            {
                // The clip is the frame's own box at the unshifted position, so an image moved by
                // Offset is cut to that box.
                g.Clip((int)(Parent.X + X), (int)(Parent.Y + Y), m_images[m_currentFrame].Width, m_images[m_currentFrame].Height);
            }
            Color color = Color.white;
            if (this.Opacity != 1.0f)
            {
                color = new Color(color.r, color.g, color.b, Opacity);
            }
            g.Draw(m_images[m_currentFrame],
                Parent.X + X + Offset.x, Parent.Y + Y + Offset.y, color, null, 0, Scale, m_layerDepth);
            //只有Offset不为0的时候才做裁剪，减少程序消耗
            if (Offset.x != 0 || Offset.y != 0)
            {
                g.EndClip();
            }
        }

        public void Play()
        {
            IsStop = false;
            IsVisval = true;
            // Restarts from frame 0 with an empty timer and shows the component.
            m_startTime = m_endTime = Time.OneServer.NowTime.Ticks;
            m_currentFrame = 0;
            m_timer = 0;
        }

        /// <summary>
        /// 加速
        /// </summary>
        /// <param name="speed">动作速度参数 正默
        /// 速度参数*时间等于动作时间</param>
        public void SpeedPlay(float speed = 1f)
        {
            //调整单帧时间实现变速
            m_singleTime = (int)((TotalTime * speed) / m_images.Length);
            // The new frame time, TotalTime times speed over the frame count, stays for later
            // plays: TotalTime 1000 over 10 frames gives 50 ms frames at 0.5 and 200 ms frames at
            // 2, so values above 1 play slower.
            Play();
        }

        public void Pause()
        {
            // Setting IsStop jumps to StopFrameIndex, and the component stays visible.
            IsStop = true;
            IsVisval = true;
        }

        public void PauseEx()
        {
            IsStop = true;
            IsVisval = true;
            // Rewinds to frame 0 and clears the timer after IsStop has already moved the frame.
            m_currentFrame = 0;
            m_timer = 0;
        }

        public void Stop()
        {
            // Same stop, but the component is hidden.
            IsStop = true;
            IsVisval = false;
        }
    }
}

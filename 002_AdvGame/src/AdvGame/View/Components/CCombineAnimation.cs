/*
 * Plays several image sequences off one shared frame counter, each starting at its own frame and
 * drawn at its own offset, so overlapping sequences combine into one animation. OnUpdate turns
 * elapsed milliseconds into whole frames of singleTime each. OnDraw draws, for every sequence
 * whose frame range holds the current frame, the matching image. When the counter passes the
 * furthest last frame, it restarts at 0 if IsLoop is set, or otherwise jumps to StopFrameIndex,
 * stops and raises Done.
 */
using System;
using System.Collections.Generic;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.View.Forms;
using UnityEngine;

namespace AdvGame.View.Components
{
    /// <summary>
    /// 可组合的图像动画，含有无限循环和播放一次停止两种模式
    /// </summary>
    public class CCombineAnimation : ComponentBase
    {
        /// <summary>
        /// 单个元素的数据
        /// </summary>
        class Data
        {
            public int X;

            public int Y;

            /// <summary>
            /// 开始的关键帧
            /// </summary>
            public int StartFrame;

            /// <summary>
            /// 动画图像数据
            /// </summary>
            public FImage[] Images;
        }

        bool m_isStop;
        int m_singleTime;
        int m_timer;
        int m_layerDepth;
        int m_currentFrame;
        /// <summary>
        /// m_maxFrame is one past the last frame of any added sequence, and it only grows as Add is
        /// called.
        /// </summary>
        int m_maxFrame;
        List<Data> m_datas;

        /// <summary>
        /// 是否是无限循环的播放动画
        /// </summary>
        public bool IsLoop
        {
            get;
            set;
        }

        /// <summary>
        /// 图片播放是否停止
        /// </summary>
        public bool IsStop
        {
            get { return m_isStop; }
            set { 
                // Any change of state, stopping or resuming, moves the counter to StopFrameIndex,
                // so resuming restarts there; setting the same value does nothing.
                if(m_isStop!=value){
                    m_currentFrame = this.StopFrameIndex;
                    m_isStop = value;}
            }
        }

        /// <summary>
        /// 设置为停止时图片所在的帧序列
        /// </summary>
        public int StopFrameIndex
        {
            get;
            set;
        }

        public CCombineAnimation(FrmBase parent, int singleTime, int layerDepth = 180)
            : base(parent)
        {
            m_datas = new List<Data>();
            m_singleTime = singleTime;
            m_layerDepth = layerDepth;
        }

        /// <summary>
        /// 增加要播放的图片
        /// </summary>
        /// <param name="startFrame"></param>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        /// <param name="images"></param>
        public void Add(int startFrame,int offsetX,int offsetY, FImage[] images)
        {
            Data tmpData = new Data()
            {
                StartFrame = startFrame,
                X = offsetX,
                Y=offsetY,
                Images = images
            };
            m_datas.Add(tmpData);

            // For example, start 3 with 4 images covers frames 3 to 6, giving an end of 7.
            int tmpEndFrame = startFrame + images.Length;
            if (tmpEndFrame > m_maxFrame)
            {
                m_maxFrame = tmpEndFrame;
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            // Time keeps accumulating while stopped, so it is turned into frames as soon as
            // playback resumes.
            m_timer += milliseconds;

            if (!IsStop && m_timer > m_singleTime)
            {
                // With singleTime 100 and 250 ms accumulated, the counter moves 2 frames and 50 ms
                // carry over; exactly 100 ms does not advance, because the test is strictly
                // greater.
                m_currentFrame += (m_timer / m_singleTime);
                m_timer = m_timer % m_singleTime;
                if (m_currentFrame >= m_maxFrame)
                {
                    if (IsLoop)
                    {
                        // Overflow frames are dropped, and the loop restarts at frame 0.
                        m_currentFrame = 0;
                    }
                    else
                    {
                        m_currentFrame = this.StopFrameIndex;
                        // IsStop is false at this point, so its setter also sets the counter to
                        // StopFrameIndex; Done fires once per stop.
                        IsStop = true;
                        if (Done != null)
                        {
                            Done(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            for (int i = 0; i < m_datas.Count; i++)
            {
                Data tmpData = m_datas[i];
                if (m_currentFrame >= tmpData.StartFrame && m_currentFrame < tmpData.StartFrame + tmpData.Images.Length)
                {
                    g.Draw(tmpData.Images[m_currentFrame - tmpData.StartFrame],
                        Parent.X + X + tmpData.X,
                        Parent.Y + Y + tmpData.Y,
                        Color.white,
                        scale: Vector2.one,
                        layerDepth: m_layerDepth);
                }
            }
        }

        /// <summary>
        /// 当停止时会执行事件
        /// </summary>
        public event EventHandler<EventArgs> Done;
    }
}

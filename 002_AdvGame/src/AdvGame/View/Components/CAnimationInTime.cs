/*
 * Plays a CAnimation only for a limited lifetime. While IsLive is false nothing updates or draws,
 * and IsLive starts false. SetLife sets a lifetime in seconds, and StartPlay rewinds and sets one
 * of TotalTime milliseconds. Each update compares DateTime.Now with the start time and clears
 * IsLive once the lifetime has passed.
 */
using AdvGame.FScene.Graphics;
using System;

namespace AdvGame.View.Components
{
    public class CAnimationInTime : CAnimation
    {
        public CAnimationInTime(FrmBase parent, int totalTime, int layerDepth, params FImage[] images)
            : this(parent, totalTime, images, layerDepth)
        {
        }

        public CAnimationInTime(FrmBase parent, int totalTime, FImage[] images, int layerDepth = 180)
            : base(parent, totalTime, images, layerDepth)
        {
        }

        public CAnimationInTime(FrmBase parent, int animationId, int frame, int totalTime, int layerDepth = 180)
            : base(parent, animationId, frame, totalTime, layerDepth)
        {
        }

        public CAnimationInTime(FrmBase parent, string animationHead, int frame, int totalTime, string basePath,
            int layerDepth = 180, int nameLength = 4)
            : base(parent, animationHead, frame, totalTime, basePath, layerDepth, nameLength)
        {

        }

        public bool IsLive { get; set; }

        private long lifeTime;
        private DateTime startTime;

        protected override void OnUpdate(int milliseconds)
        {
            if (IsLive)
            {
                // The step in which the lifetime runs out still advances the base animation once.
                if (DateTime.Now.Ticks - startTime.Ticks >= lifeTime)
                {
                    IsLive = false;
                }
                base.OnUpdate(milliseconds);
            }
        }

        protected override void OnDraw(FScene.Graphics.FGraphics g)
        {
            if (IsLive)
            {
                base.OnDraw(g);
            }
        }

        public void SetLife(int time)
        {
            startTime = DateTime.Now;
            // The time is taken in seconds and converted to 100 ns ticks.
            lifeTime = time * 10000000L;
            IsLive = true;
        }

        public void StartPlay()
        {
            // Only the frame is rewound; the base timer and stop state stay as they are.
            CurrentFrame = 0;
            // TotalTime is in milliseconds, so the life lasts TotalTime milliseconds.
            SetLife(0);
            lifeTime = TotalTime * TimeSpan.TicksPerMillisecond;
        }
    }
}

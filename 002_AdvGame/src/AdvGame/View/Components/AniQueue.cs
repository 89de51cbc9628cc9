/*
 * Plays animations strictly one after another. Append adds an entry and starts it at once only
 * when the queue was empty. Ani_Done then finishes the head entry and starts the next one. Only
 * the head entry's animation has the Done handler attached, and each entry's before callback runs
 * right before Play and its finish callback after Done. FinishDoneAll ends the queue at once by
 * stopping every entry and running its callbacks. Clear discards entries and leaves the current
 * animation running.
 */
using System;
using System.Collections.Generic;

using DogSE.Library.Util;


namespace AdvGame.View.Components
{
    /// <summary>
    /// 动画队列
    /// </summary>
    public class AniQueue
    {
        /// <summary>
        /// Pairs an animation with an optional callback run just before it starts and another run
        /// after it finishes.
        /// </summary>
        private class AniEntity
        {
            public CAnimation Ani;
            public Action BeforeFun;
            public Action FinishFun;
        }
        private FrmBase m_parent;
        private readonly List<AniEntity> queue = new List<AniEntity>();

        public AniQueue(FrmBase parent)
        {
            m_parent = parent;
        }

        public void Append(CAnimation ani) { Append(ani, null, null); }

        public void Append(CAnimation ani, Action beforeFun, Action finsihFun = null)
        {
            AniEntity ce = new AniEntity()
            {
                Ani = ani,
                BeforeFun = beforeFun,
                FinishFun = finsihFun,
            };

            queue.Add(ce);
            // Only a first entry starts immediately; later ones wait for Ani_Done. For example,
            // after appending A then B, A plays and B waits because Count was 2.
            if (queue.Count == 1)
            {
                ce.Ani.Done += Ani_Done;
                if (ce.BeforeFun != null)
                {
                    ce.BeforeFun();
                }
                ce.Ani.Play();
            }
        }

        /// <summary>
        /// 结束所有动画
        /// </summary>
        public void FinishDoneAll()
        {
            // The snapshot is taken and the queue cleared first, so the loop walks a fixed array
            // even if a callback appends to or clears the queue.
            var queueTmp = queue.ToArray();
            queue.Clear();
            foreach (var ce in queueTmp)
            {
                // Every entry, including ones that never started, gets its before and then its
                // finish callback in queue order, as if each had played through.
                ce.Ani.Stop();
                if (ce.BeforeFun != null)
                {
                    ce.BeforeFun();
                }
                if (ce.FinishFun != null)
                {
                    ce.FinishFun();
                }
            }
        }

        /// <summary>
        /// Drops the entries and unhooks the current animation's Done handler, without stopping it.
        /// </summary>
        public void Clear()
        {
            if (queue.Count > 0)
            {
                queue[0].Ani.Done -= Ani_Done;
            }
            queue.Clear();
        }

        /// <summary>
        /// 播放下一个动画
        /// </summary>
        private void Ani_Done(object sender, EventArgs e)
        {
            var q = queue;
            // The sender is not checked; the head entry is taken as the finished one because only
            // it has the handler attached.
            var ce = q[0];
            ce.Ani.Done -= Ani_Done;
            ce.Ani.IsVisval = false;
            if (ce.FinishFun != null)
            {
                ce.FinishFun();
            }

            // FinishFun runs while the entry is still at the head, so Count still includes it
            // during that callback.
            q.Remove(ce);
            if (q.Count > 0)
            {
                var ceNext = q[0];
                ceNext.Ani.Done += Ani_Done;
                if (ceNext.BeforeFun != null)
                {
                    ceNext.BeforeFun();
                }
                // An animation hosted under a different parent than this queue's form has that
                // parent made visible before it plays.
                if (ceNext.Ani.Parent != m_parent)
                {
                    ceNext.Ani.Parent.IsVisable = true;
                }
                ceNext.Ani.Play();
            }
        }

        /// <summary>
        /// 获得动画个数
        /// </summary>
        public int Count
        {
            get { return queue.Count; }
        }
    }
}

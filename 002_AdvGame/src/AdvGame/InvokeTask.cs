/*
 * Carries counters, a tag, error count and a completion test Func taking an int;
 * ResourceRequestTask's Func ignores that int and reports the wrapped download's IsDone.
 */
using System;

using AdvGame.FScene.Content;

namespace AdvGame
{
    public class InvokeTask
    {
        public int Timer;
        public int Frame;
        public int DelayFrame;
        public Object Tag;

        public volatile bool IsDone;
        public volatile bool IsInited;

        public Func<int, bool> Func { get; set; }
        public int ErrorCount;
    }

    public class ResourceRequestTask : InvokeTask
    {
        public ResourceRequestTask(FDownloadTask task)
        {
            Func = (m) =>
            {
                return task.IsDone;
            };
        }
    }
}

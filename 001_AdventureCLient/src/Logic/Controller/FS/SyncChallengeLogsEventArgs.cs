using System;
using Adventure.Client.Entity.FS;
using Adventure.Client.Entity.Common;

namespace Adventure.Client.Logic.Controller.FS
{
    /// <summary>
    /// 竞技场挑战记录
    /// </summary>
    public class SyncChallengeLogsEventArgs :EventArgs 
    {
        /// <summary>
        /// 获取数据类型
        /// </summary>
        public SyncType SyncType { get; set; }

        /// <summary>
        /// 战报
        /// </summary>
        public FSChallengeLog[] Logs { get; internal set; }
    }
}

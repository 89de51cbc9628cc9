using System;
using Adventure.Client.Entity.FS;

namespace Adventure.Client.Logic.Controller.FS
{
    /// <summary>
    /// 挑战结果
    /// </summary>
    public class ChallengeResultEventArgs : CommonEvent<ChallengeResult>
    {
        /// <summary>
        /// 是否是挑战成功
        /// </summary>
        public Boolean IsWin { get; set; }
    }
}

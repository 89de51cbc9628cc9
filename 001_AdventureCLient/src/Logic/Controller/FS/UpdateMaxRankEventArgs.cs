/*
 * Event data for UpdateMaxRank: the new best rank, the previous best rank and the GetIngot amount.
 */
using System;

namespace Adventure.Client.Logic.Controller.FS
{
    public class UpdateMaxRankEventArgs : EventArgs
    {
        public int Rank { get; set; }
        public int OldHightRank { get; set; }

        /// <summary>
        /// 所得水晶数目
        /// </summary>
        public int GetIngot { get; set; }
    }
}

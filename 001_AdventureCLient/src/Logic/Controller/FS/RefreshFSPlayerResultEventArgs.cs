/*
 * Event data for RefreshFSPlayerRet: the refresh result plus targets in received, unsorted order.
 */
using Adventure.Client.Entity.FS;

namespace Adventure.Client.Logic.Controller.FS
{
    /// <summary>
    /// 刷新竞技场挑战人列表
    /// </summary>
    public class RefreshFSPlayerResultEventArgs : CommonEvent<RefreshFSResult>
    {
        public FightTarget[] Targets { get; internal set; }
    }
}

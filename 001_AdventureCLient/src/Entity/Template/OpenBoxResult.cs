/*
 * Results of opening a box; only Success lacks a description, and WaitTime means the box timer has
 * not yet run out.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.Template
{
    public enum OpenBoxResult
    {
        Success = 0,
        [NetReturnDescription("打开宝箱失败")]
        Fail = 1,
        [NetReturnDescription("背包已满")]
        BagIsFull = 2,
        [NetReturnDescription("宝箱时间没到，请等待。")]
        WaitTime=3
    }
}

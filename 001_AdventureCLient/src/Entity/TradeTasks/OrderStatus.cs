/*
 * Order states, with None as the default 0 before any other state is set.
 */
namespace Adventure.Client.Entity.TradeTasks
{
    public enum OrderStatus
    {
        None = 0,
        Finish = 1, //已完成
        Recieve =2, //已交付
        Invalid = 3, //已取消
    }
}

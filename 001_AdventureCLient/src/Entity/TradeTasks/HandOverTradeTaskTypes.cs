/*
 * Hand-over task types numbered from 1, so the default 0 is not a named member.
 */
namespace Adventure.Client.Entity.TradeTasks
{
    public enum HandOverTradeTaskTypes
    {
        One = 1,
        Two = 2,
        Three = 3,
        Others = 4
    }
}

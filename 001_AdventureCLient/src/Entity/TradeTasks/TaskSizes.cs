/*
 * Task sizes from 1 to 3, so 0 is not a named size.
 */
namespace Adventure.Client.Entity.TradeTasks
{
    public enum TaskSizes
    {
        Small = 1,
        Middle = 2,
        Large = 3
    }
}

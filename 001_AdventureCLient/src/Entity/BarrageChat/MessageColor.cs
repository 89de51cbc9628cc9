/*
 * Lists the five colors a barrage message can be shown in.
 */
namespace Adventure.Client.Entity.BarrageChat
{
    /// <summary>
    /// 消息颜色
    /// </summary>
    public enum MessageColor
    {
        White,
        Yellow,
        Green,
        Blue,
        Red,
    }
}

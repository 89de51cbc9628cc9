/*
 * Eight internal named colour values. 土黄色 is zero and the default.
 */
namespace AdvGame.View.Components
{
    internal enum DefaultColor
    {
        土黄色,
        灰色,
        灰色2,
        紫色,
        战斗力绿色,
        战斗力黄色,
        战斗力红色,
        资源不足红色
    }
}

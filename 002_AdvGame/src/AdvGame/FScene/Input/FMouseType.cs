/*
 * Six mouse states. None is zero, so it is the default.
 */
namespace AdvGame.FScene.Input
{
    public enum FMouseType
    {
        None,
        Clicked,
        Pressed,
        Down,
        Released,
        Normal
    }
}

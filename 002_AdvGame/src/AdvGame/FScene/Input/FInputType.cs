/*
 * Three input kinds, with None as the zero default value.
 */
namespace AdvGame.FScene.Input
{
    public enum FInputType
    {
        None,
        Click,
        Pressed,
    }
}

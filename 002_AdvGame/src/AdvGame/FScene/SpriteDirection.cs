/*
 * Four sprite facing directions. Down is zero and thus the default.
 */
namespace AdvGame.FScene
{

    public enum SpriteDirection
    {
        Down,
        Left, 
        Right,
        Up
    }
}

/*
 * Walk actions are ordered differently from SpriteDirection, so integer casts between them
 * mismatch.
 */
namespace AdvGame.View.Components
{
    public enum SpriteActions
    {
         LeftWalk,
         UpWalk,
         RightWalk,
         DownWalk
    }
}

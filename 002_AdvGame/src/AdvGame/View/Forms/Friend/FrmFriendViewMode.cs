/*
 * Four internal view modes: game or platform, each plain or new.
 */
namespace AdvGame.View.Forms.Friend
{
    internal enum FrmFriendViewMode
    {
        GameFriend,
        PlatformFriend,
        GameNew,
        PlatformNew
    }
}

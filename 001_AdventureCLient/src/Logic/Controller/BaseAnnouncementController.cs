/*
 * Abstract handlers for pushed announcements, given as parallel text and colour arrays or as one
 * rich string.
 */
namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseAnnouncementController
    {
        internal abstract void OnPushAnnouncement(string[] texts, string[] colors, int loopNumber, bool isLeftDirection);

        internal abstract void OnPushAnnouncementRich(string text, int loopNumber, bool isLeftDirection);
    }
}

/*
 * Notify and StopNotify are static methods that return without doing anything; the two EventArgs
 * classes are plain property bags carrying a title, context text, LessTimeSec value and
 * notification id, or just an id.
 */
using System;

namespace AdvGame.Utils
{
    internal class PhoneNotification
    {
        private const string Name = "advgame";

        public static void Notify(string title,string context, int lessTimeSec, int notifyId = 0)
        {
           
        }

        public static void StopNotify(int notifyId)
        {
        }
    }

    public class WP8NotifyEventArgs : EventArgs
    {
        public string Title { get; set; }

        public string Context { get; set; }

        public int LessTimeSec { get; set; }

        public int NotifyId { get; set; }

    }

    public class WP8NotifySotpEventArgs : EventArgs
    {
        public int NotifyId { get; set; }
    }
}

// Stand-in for the DogSE framework (DogSE.Library.Time), written from the project's callers:
// the clock synchronised to the game server.
using System;

namespace DogSE.Library.Time
{
    /// <summary>
    /// The game server's time: the local clock plus the offset measured at the last SyncTime.
    /// </summary>
    public static class OneServer
    {
        private static TimeSpan s_offset = TimeSpan.Zero;

        public static DateTime NowTime
        {
            get { return DateTime.Now + s_offset; }
        }

        /// <summary>
        /// Takes the server's current time, as just received, and keeps its offset to the local clock.
        /// </summary>
        public static void SyncTime(DateTime serverNow)
        {
            s_offset = serverNow - DateTime.Now;
        }
    }
}

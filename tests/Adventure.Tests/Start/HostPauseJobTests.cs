/*
 * Checks that pausing the host stops the game's frames and that the server then hears of the pause
 * before the resume. It reuses StartJobTests.PlayNewAccount to reach the main screen, reads
 * UnityEngine.Time.frameCount by reflection from the game's own load context, and reads the server
 * account's ClientReports under the server's Sync lock.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Adventure.Tests.Start
{
    /// <summary>
    /// The host's pause: the game sent to the background tells the server (the engine's OnApplicationFocus), and no
    /// frame runs until it comes back.
    /// </summary>
    [Collection("Start")]
    public class HostPauseJobTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temp folder, so runs never share packed content or
        /// persistent data; Dispose deletes it with everything inside.
        /// </summary>
        readonly string work = Path.Combine(Path.GetTempPath(), "advpause-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(work)) Directory.Delete(work, true);
        }

        [Fact]
        public void PausedGameReportsPauseAndResumeAndRunsNoFrame()
        {
            StartJobTests.PlayNewAccount(work, "sleeper", (host, server, game) =>
            {
                var frameCount = game.Type("UnityEngine", "UnityEngine.Time").GetProperty("frameCount");
                dynamic account = server.Game.Accounts.Find("sleeper");
                // Copying to an array inside the lock lets the later Any and First calls work on a
                // snapshot rather than on a collection the server may still be changing.
                Func<string[]> reports = () => { lock (server.Game.Sync) return ((System.Collections.Generic.IEnumerable<string>)account.ClientReports).ToArray(); };
                host.Pause(true);
                // The count is read after pausing, so only frames run while paused could change
                // it.
                int frame = (int)frameCount.GetValue(null);
                host.Run(10);
                Assert.Equal(frame, (int)frameCount.GetValue(null));
                host.Pause(false);
                // On failure the message lists every report received, joined with "; ".
                Assert.True(host.RunUntil((Func<bool>)(() => reports().Any(r => r.StartsWith("resume "))), 300), string.Join("; ", reports()));
                // The first pause-or-resume report must be a pause, which fixes the order of the
                // two.
                Assert.StartsWith("pause ", reports().First(r => r.StartsWith("pause ") || r.StartsWith("resume ")));
            });
        }
    }
}

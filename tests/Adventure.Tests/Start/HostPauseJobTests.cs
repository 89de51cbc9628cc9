using System;
using System.IO;
using System.Linq;
using GameServer;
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
        readonly string work = Path.Combine(Path.GetTempPath(), "advpause-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(work)) Directory.Delete(work, true);
        }

        [Fact]
        public void PausedGameReportsPauseAndResumeAndRunsNoFrame()
        {
            var assets = Path.Combine(work, "StreamingAssets");
            Directory.CreateDirectory(assets);
            var content = Path.GetFullPath(Path.Combine(ServerOptions.FindDataFolder(), "..", "..", ".."));
            foreach (var file in Directory.GetFiles(content, "*", SearchOption.AllDirectories))
            {
                var to = Path.Combine(assets, Path.GetRelativePath(content, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
            Packer.ContentListPackerTests.Pack(assets);

            var serverProgram = new FreshProgram();
            dynamic options = Activator.CreateInstance(serverProgram.Type("GameServer", "GameServer.ServerOptions"));
            options.ContentFolder = assets;
            using (dynamic server = Activator.CreateInstance(serverProgram.Type("GameServer", "GameServer.ServerHost"), (object)options))
            {
                server.Start();
                var game = new FreshProgram();
                dynamic host = Activator.CreateInstance(game.Type("GameHost", "GameHost.Host"),
                    assets, Path.Combine(work, "persistent"), "127.0.0.1:" + (int)server.Web.Port);
                host.FrameMilliseconds = 5;
                var keyboard = game.Type("UnityEngine", "UnityEngine.TouchScreenKeyboard").GetProperty("visible");
                var frameCount = game.Type("UnityEngine", "UnityEngine.Time").GetProperty("frameCount");
                Func<bool> typing = () => (bool)keyboard.GetValue(null);
                try
                {
                    Assert.True(host.RunUntil((Func<bool>)(() => host.Forms == "FrmLogin"), 300), "no login screen");
                    Assert.True(host.RunUntil((Func<bool>)(() => { host.Tap(150, 800); return typing(); }), 3000), "no account box");
                    Assert.True(host.Type("sleeper"));
                    Assert.True(host.RunUntil((Func<bool>)(() => { host.Tap(host.Forms.Contains("FrmNotice") ? 360 : 282, host.Forms.Contains("FrmNotice") ? 956 : 976); return host.Forms == "FrmCreateCharacher"; }), 1600),
                        "no character creation: " + host.Forms + " " + host.LastError);
                    Assert.True(host.RunUntil((Func<bool>)(() => { host.Tap(278, 638); return typing(); }), 100), "no name box");
                    Assert.True(host.Type("Sleeper"));
                    host.Tap(270, 1080);
                    Assert.True(host.RunUntil((Func<bool>)(() => host.Game.IsOnlyShowMainView()), 3000), "no main screen: " + host.LastError);

                    dynamic account = server.Game.Accounts.Find("sleeper");
                    Func<string[]> reports = () => { lock (server.Game.Sync) return ((System.Collections.Generic.IEnumerable<string>)account.ClientReports).ToArray(); };
                    host.Pause(true);
                    int frame = (int)frameCount.GetValue(null);
                    host.Run(10);
                    Assert.Equal(frame, (int)frameCount.GetValue(null));
                    host.Pause(false);
                    Assert.True(host.RunUntil((Func<bool>)(() => reports().Any(r => r.StartsWith("resume "))), 300), string.Join("; ", reports()));
                    Assert.StartsWith("pause ", reports().First(r => r.StartsWith("pause ") || r.StartsWith("resume ")));
                }
                finally
                {
                    host.Quit();
                }
            }
        }
    }
}

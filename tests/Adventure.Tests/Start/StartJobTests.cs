using System;
using System.IO;
using System.Reflection;
using AdvGame;
using GameServer;
using UnityEngine;
using Xunit;
using Host = GameHost.Host;

namespace Adventure.Tests.Start
{
    /// <summary>
    /// The game's statics (Game, GameCenter, the network task queue) are shared: these tests run alone.
    /// </summary>
    [CollectionDefinition("Start", DisableParallelization = true)]
    public class StartCollection
    {
    }

    [Collection("Start")]
    public class StartJobTests : IDisposable
    {
        readonly string work = Path.Combine(Path.GetTempPath(), "advstart-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(work)) Directory.Delete(work, true);
        }

        static void Copy(string from, string to)
        {
            foreach (var dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(Path.Combine(to, Path.GetRelativePath(from, dir)));
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(file, Path.Combine(to, Path.GetRelativePath(from, file)));
        }

        [Fact]
        public void NewAccountLogsInCreatesCharacterAndReachesMainScreen()
        {
            var assets = Path.Combine(work, "StreamingAssets");
            Copy(Path.GetFullPath(Path.Combine(ServerOptions.FindDataFolder(), "..", "..", "..")), assets);
            typeof(ContentListPacker.Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new[] { assets } });

            using (var server = new ServerHost(new ServerOptions { ContentFolder = assets }))
            {
                server.Start();
                var host = new Host(assets, Path.Combine(work, "persistent"), "127.0.0.1:" + server.Web.Port) { FrameMilliseconds = 5 };
                try
                {
                    Assert.True(host.RunUntil(() => host.Forms == "FrmLogin", 300), "no login screen");
                    Assert.True(host.RunUntil(() => { host.Tap(150, 800); return TouchScreenKeyboard.visible; }, 3000),
                        "the account box takes no input: " + host.LastError);
                    Assert.True(host.Type("starter"));
                    // login, then (once the web service answered) enter the game, which shows the loading form
                    Assert.True(host.RunUntil(() => { host.Tap(282, 976); return host.Forms.Contains("FrmLoading"); }, 1000),
                        "no entering the game: " + host.LastError);
                    Assert.True(host.RunUntil(() => host.Forms == "FrmCreateCharacher", 600),
                        "no character creation: " + host.Forms + " " + host.LastError);

                    Assert.True(host.RunUntil(() => { host.Tap(278, 638); return TouchScreenKeyboard.visible; }, 100),
                        "the name box takes no input");
                    Assert.True(host.Type("Starter"));
                    host.Tap(270, 1080);
                    Assert.True(host.RunUntil(() => host.Game.IsOnlyShowMainView(), 3000),
                        "no main screen: " + host.Forms + " " + host.LastError);

                    var account = server.Game.Accounts.Find("starter");
                    var model = GameCenter.Controller.Model;
                    Assert.Equal("Starter", account.PlayerName);
                    Assert.Equal(account.PlayerId, model.Player.Id);
                    Assert.Equal("Starter", model.PlayerName);
                    Assert.NotEmpty(model.HeroTeam.Heros);
                }
                finally
                {
                    host.Quit();
                }
            }
        }
    }
}

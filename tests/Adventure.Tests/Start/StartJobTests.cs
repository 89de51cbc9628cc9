using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using GameServer;
using Xunit;

namespace Adventure.Tests.Start
{
    /// <summary>
    /// The host sets process-wide things (the ADVENTURE_SERVER setting): these tests run alone.
    /// </summary>
    [CollectionDefinition("Start", DisableParallelization = true)]
    public class StartCollection
    {
    }

    /// <summary>
    /// Loads a program's assemblies afresh (the host and the game, or the server stand-in), so their statics
    /// start as in a new process, whatever other tests of this process left in them, and leave none in theirs.
    /// </summary>
    class FreshProgram : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }

        public Type Type(string assembly, string type)
        {
            return LoadFromAssemblyName(new AssemblyName(assembly)).GetType(type, true);
        }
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

        /// <summary>
        /// Packs the content, starts the server stand-in and the host in their own load contexts, logs a new account
        /// in as a player types it, creates its character and runs atMainScreen(host, server, game) on the main screen.
        /// With a platform key (the ADVENTURE_PLATFORM setting), the login button is answered by the platform SDK's
        /// message (method, message) instead of the account box.
        /// </summary>
        internal static void PlayNewAccount(string work, string account, Action<dynamic, dynamic, FreshProgram> atMainScreen,
            string platform = null, string method = null, string message = null, string refused = null, string unsentFile = null)
        {
            var assets = Path.Combine(work, "StreamingAssets");
            Copy(Path.GetFullPath(Path.Combine(ServerOptions.FindDataFolder(), "..", "..", "..")), assets);
            Packer.ContentListPackerTests.Pack(assets);

            var serverProgram = new FreshProgram();
            dynamic options = Activator.CreateInstance(serverProgram.Type("GameServer", "GameServer.ServerOptions"));
            options.ContentFolder = assets;
            if (unsentFile != null)
            {
                // the resource server lists a file it cannot send
                options.ContentFolder = Path.Combine(work, "Served");
                Copy(assets, options.ContentFolder);
                File.AppendAllText(Path.Combine(options.ContentFolder, "contentlist.txt"), unsentFile + "=1\n");
            }
            using (dynamic server = Activator.CreateInstance(serverProgram.Type("GameServer", "GameServer.ServerHost"), (object)options))
            {
                server.Start();
                var game = new FreshProgram();
                Environment.SetEnvironmentVariable("ADVENTURE_PLATFORM", platform);
                dynamic host = Activator.CreateInstance(game.Type("GameHost", "GameHost.Host"),
                    assets, Path.Combine(work, "persistent"), "127.0.0.1:" + (int)server.Web.Port);
                host.FrameMilliseconds = 5;
                var keyboard = game.Type("UnityEngine", "UnityEngine.TouchScreenKeyboard").GetProperty("visible");
                Func<bool> typing = () => (bool)keyboard.GetValue(null);
                try
                {
                    Assert.True(host.RunUntil((Func<bool>)(() => host.Forms == "FrmLogin"), 300), "no login screen");
                    if (platform != null)
                        Assert.True(host.RunUntil((Func<bool>)(() => { host.Tap(282, 976); if (refused != null) { host.SdkMessage(method, refused); host.Run(20); } host.SdkMessage(method, message); host.Run(20); return host.Forms.Contains("FrmNotice"); }), 450),
                            "no login through " + platform + ": " + host.LastError);
                    else
                    {
                        Assert.True(host.RunUntil((Func<bool>)(() => { host.Tap(150, 800); return typing(); }), 3000),
                            "the account box takes no input: " + host.LastError);
                        Assert.True(host.Type(account));
                    }
                    // login, close the notice the web service sends, then enter the game, which shows the loading form
                    Assert.True(host.RunUntil((Func<bool>)(() => { if (host.Forms.Contains("FrmNotice")) host.Tap(360, 956); else host.Tap(282, 976); return host.Forms.Contains("FrmLoading"); }), 1000),
                        "no entering the game: " + host.LastError);
                    Assert.True(host.RunUntil((Func<bool>)(() => host.Forms == "FrmCreateCharacher"), 600),
                        "no character creation: " + host.Forms + " " + host.LastError);

                    Assert.True(host.RunUntil((Func<bool>)(() => { host.Tap(278, 638); return typing(); }), 100),
                        "the name box takes no input");
                    Assert.True(host.Type(char.ToUpper(account[0]) + account.Substring(1)));
                    host.Tap(270, 1080);
                    Assert.True(host.RunUntil((Func<bool>)(() => host.Game.IsOnlyShowMainView()), 3000),
                        "no main screen: " + host.Forms + " " + host.LastError);

                    atMainScreen(host, server, game);
                }
                finally
                {
                    host.Quit();
                    Environment.SetEnvironmentVariable("ADVENTURE_PLATFORM", null);
                }
            }
        }

        [Fact]
        public void NewAccountLogsInCreatesCharacterAndReachesMainScreen()
        {
            PlayNewAccount(work, "starter", (host, server, game) =>
            {
                dynamic account = server.Game.Accounts.Find("starter");
                dynamic model = ((dynamic)game.Type("AdvGame", "AdvGame.GameCenter").GetProperty("Controller").GetValue(null)).Model;
                Assert.Equal("Starter", (string)account.PlayerName);
                Assert.Equal((int)account.PlayerId, (int)model.Player.Id);
                Assert.Equal("Starter", (string)model.PlayerName);
                Assert.True(model.HeroTeam.Heros.Count > 0);
            });
        }

        /// <summary>A file the resource server cannot send is given up after three tries, and the game goes on to its main screen.</summary>
        [Fact]
        public void ResourceTheServerCannotSendDoesNotHoldTheStart()
        {
            PlayNewAccount(work, "updater", (host, server, game) => { }, unsentFile: "resources/data/unsent.txt");
        }

        [Theory]
        [InlineData("uc", "OnUCGameSdkCallback", "{\"callbackType\":\"Login\",\"code\":1,\"data\":\"ucer\"}", "ucer")]
        [InlineData("qihu360", "OnQiHu360CallBack", "{\"callbackType\":\"Login\",\"code\":1,\"data\":\"qihuer\"}", "qihuer",
            "{\"callbackType\":\"Login\",\"code\":-1,\"data\":\"cancelled\"}")]
        [InlineData("fentevan", "OnFentevanCallBack", "{\"callbackType\":\"Login\",\"code\":1,\"data\":\"{\\\"uid\\\":1001,\\\"accessToken\\\":\\\"t\\\"}\"}", "1001")]
        [InlineData("185sy", "login_success", "{\"userid\":\"syer\",\"token\":\"t\"}", "syer")]
        public void PlatformSdkLoginGoesThroughItsProxyToMainScreen(string platform, string method, string message, string account, string refused = null)
        {
            PlayNewAccount(work, account, (host, server, game) =>
            {
                Assert.Equal(char.ToUpper(account[0]) + account.Substring(1), (string)server.Game.Accounts.Find(account).PlayerName);
                // an SDK answer with a failure code asks the login check for no one
                Assert.Null((object)server.Game.Accounts.Find("cancelled"));
            }, platform, method, message, refused);
        }

        [Fact]
        public void ReportToTheClientLogPageReachesTheServerLog()
        {
            var console = Console.Out;
            var log = new StringWriter();
            var output = TextWriter.Synchronized(log);
            try
            {
                PlayNewAccount(work, "reporter", (host, server, game) =>
                {
                    // what the server's Program does: its log appender writes to standard output (server.log)
                    var programs = ((object)server).GetType().Assembly;
                    var logs = AssemblyLoadContext.GetLoadContext(programs).LoadFromAssemblyName(new AssemblyName("DogSE")).GetType("DogSE.Library.Log.Logs", true);
                    logs.GetMethod("AddAppender").Invoke(null, new[] { Activator.CreateInstance(programs.GetType("GameServer.ConsoleLogAppender", true)) });
                    Console.SetOut(output);
                    game.Type("AdvGame", "AdvGame.Utils.Unity3DDebugAppender").GetMethod("Report").Invoke(null, new object[] { "type=copyfiletime&time=7" });
                    Func<string> text = () => { lock (output) return log.ToString(); };
                    Assert.True(host.RunUntil((Func<bool>)(() => text().Contains("type=copyfiletime&time=7")), 300), text());
                });
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Adventure.Client.Logic.Controller;
using Adventure.Client.Logic.Controller.Login;
using DogSE.Client.Core;
using GameServer;
using Xunit;

namespace Adventure.Tests.Server
{
    /// <summary>
    /// Starts the server stand-in in this process on free loopback ports (one for all tests of the
    /// "GameServer" collection) and logs clients in through their own GameController, pumping the
    /// task manager as the game's Update does.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        static int next;

        public ServerHost Host { get; private set; }
        public string ContentFolder { get; private set; }

        public ServerFixture()
        {
            ContentFolder = Path.Combine(Path.GetTempPath(), "advsrv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ContentFolder);
            File.WriteAllText(Path.Combine(ContentFolder, "contentlist.txt"), "a.txt=1;2;3");
            Host = new ServerHost(new ServerOptions { ContentFolder = ContentFolder });
            Host.Start();
        }

        /// <summary>Runs the queued network work on this thread until done() holds; fails after 5 s.</summary>
        public static void Pump(Func<bool> done)
        {
            var sw = Stopwatch.StartNew();
            while (true)
            {
                NetController.TaskManager.RunAllTask();
                if (done())
                    return;
                Assert.True(sw.ElapsedMilliseconds < 5000, "timed out waiting for the server");
                Thread.Sleep(2);
            }
        }

        public static string UniqueName(string prefix)
        {
            return prefix + Interlocked.Increment(ref next);
        }

        public GameController Connect()
        {
            var gc = new GameController();
            gc.Net.StartWorld();
            return gc;
        }

        /// <summary>Logs a new account in and creates its character with hero 1001; returns after 1006.</summary>
        public GameController NewPlayer(out string name)
        {
            var gc = Connect();
            name = UniqueName("p");
            LoginController.LoginServerResultEventArgs login = null;
            bool finished = false;
            gc.Login.LoginServerRet += (s, e) => login = e;
            gc.Login.SyncLoginDataFinish += (s, e) => finished = true;
            gc.Login.Login("127.0.0.1", Host.Game.Port, name, "pw", 0);
            Pump(() => login != null);
            gc.Login.CreatePlayer(name, 1001);
            Pump(() => finished);
            return gc;
        }

        /// <summary>Changes the server's state of a player, as the game's rules would over time.</summary>
        public void Change(string accountName, Action<Account> change)
        {
            lock (Host.Game.Sync)
                change(Host.Game.Accounts.Find(accountName));
        }

        public void Dispose()
        {
            Host.Dispose();
            Directory.Delete(ContentFolder, true);
        }
    }

    [CollectionDefinition("GameServer")]
    public class GameServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}

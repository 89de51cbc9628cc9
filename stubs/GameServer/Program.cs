// Stand-in for the game's server: console entry point of the game server, login web service and resource server.
using System;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Starts the stand-in on 127.0.0.1: `--tcp PORT --http PORT --content FOLDER [--data CSVFOLDER] [--superuser ACCOUNT]... [--giftcode CODE=ID:NUM;...]...`.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = ServerOptions.Parse(args);
            DogSE.Library.Log.Logs.AddAppender(new ConsoleLogAppender());
            using (var host = new ServerHost(options))
            {
                host.Start();
                Console.WriteLine("game server on 127.0.0.1:{0}, http on 127.0.0.1:{1}, content {2}",
                    host.Game.Port, host.Web.Port, options.ContentFolder);
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}

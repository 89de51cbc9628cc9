// Stand-in for the game's server: options and the host that starts the TCP and HTTP sides together.
using System;
using System.Collections.Generic;
using System.IO;
using Adventure.Client.Entity.Template;
using DogSE.Library.Log;

namespace GameServer
{
    /// <summary>
    /// Command line options; port 0 picks a free loopback port.
    /// </summary>
    public class ServerOptions
    {
        public int TcpPort { get; set; }
        public int HttpPort { get; set; }
        /// <summary>Packed StreamingAssets folder served by the resource server.</summary>
        public string ContentFolder { get; set; }
        /// <summary>Folder with the game's CSV tables (configData); found beside the repository when not given.</summary>
        public string DataFolder { get; set; }
        /// <summary>Accounts (the name typed at login) that are super users: they see the GM screen and may run GM commands.</summary>
        public List<string> SuperUsers { get; } = new List<string>();
        /// <summary>Gift codes a player may redeem, each "CODE=ID:NUM;ID:NUM" (resource or item ids of the tables).</summary>
        public List<string> GiftCodes { get; } = new List<string>();

        public static ServerOptions Parse(string[] args)
        {
            var o = new ServerOptions { TcpPort = 4531, HttpPort = 8080 };
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--tcp": o.TcpPort = int.Parse(args[i + 1]); break;
                    case "--http": o.HttpPort = int.Parse(args[i + 1]); break;
                    case "--content": o.ContentFolder = args[i + 1]; break;
                    case "--data": o.DataFolder = args[i + 1]; break;
                    case "--superuser": o.SuperUsers.Add(args[i + 1]); break;
                    case "--giftcode": o.GiftCodes.Add(args[i + 1]); break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            return o;
        }

        /// <summary>
        /// Looks upward from the program folder for 002_AdvGame/Content/resources/data/configData.
        /// </summary>
        public static string FindDataFolder()
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            {
                var p = Path.Combine(d.FullName, "002_AdvGame", "Content", "resources", "data", "configData");
                if (Directory.Exists(p))
                    return p;
            }
            return null;
        }
    }

    /// <summary>
    /// Reads the game's tables from plain CSV files for the client's Templates.
    /// </summary>
    class CsvFolderResource : ITemplateResource
    {
        readonly string folder;

        public CsvFolderResource(string folder)
        {
            this.folder = folder;
        }

        public string ReadFromFile(string fileName)
        {
            var path = Path.Combine(folder ?? ".", Path.ChangeExtension(fileName, ".csv"));
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }
    }

    /// <summary>
    /// Writes the log (the server's own lines and the client's reports) to standard output, one line each.
    /// </summary>
    public class ConsoleLogAppender : ILogAppender
    {
        public void Write(LogInfo info)
        {
            var text = info.Parameter == null ? info.Format : string.Format(info.Format, info.Parameter);
            Console.WriteLine("{0:HH:mm:ss} {1} {2}", DateTime.Now, info.MessageFlag, text);
        }
    }

    /// <summary>
    /// The game server (TCP) and the web side (HTTP) sharing one account store.
    /// </summary>
    public class ServerHost : IDisposable
    {
        public Server Game { get; private set; }
        public WebServer Web { get; private set; }

        public ServerHost(ServerOptions options)
        {
            // Always the server's own tables: a client in the same process may have loaded others.
            var tables = new CsvFolderResource(options.DataFolder ?? ServerOptions.FindDataFolder());
            Templates.InitTemplate(tables);
            Rewards.Table = DogSE.Library.Serialize.CSVSerializeUtil.CSVDeserialize<Reward>(tables.ReadFromFile("Reward.csv"));
            Game = new Server(options.TcpPort);
            Game.SuperUsers.UnionWith(options.SuperUsers);
            foreach (var code in options.GiftCodes)
                GameServer.GiftCodes.Add(code);
            Web = new WebServer(Game, options.HttpPort, options.ContentFolder);
        }

        public void Start()
        {
            Game.Start();
            Web.Start();
        }

        public void Dispose()
        {
            Web.Dispose();
            Game.Dispose();
        }
    }
}

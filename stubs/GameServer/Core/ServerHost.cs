// Stand-in for the game's server: options and the host that starts the TCP and HTTP sides together.
using System;
using System.IO;
using Adventure.Client.Entity.Template;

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
    /// The game server (TCP) and the web side (HTTP) sharing one account store.
    /// </summary>
    public class ServerHost : IDisposable
    {
        public Server Game { get; private set; }
        public WebServer Web { get; private set; }

        public ServerHost(ServerOptions options)
        {
            // Always the server's own tables: a client in the same process may have loaded others.
            Templates.InitTemplate(new CsvFolderResource(options.DataFolder ?? ServerOptions.FindDataFolder()));
            Game = new Server(options.TcpPort);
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

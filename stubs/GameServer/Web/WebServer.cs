// Stand-in for the game's login web service (loginweb/Api/Dalvatra.aspx and the platforms' login checks,
// GameNotice.aspx, ClientLog.aspx) and for its resource server (the packed content folder), over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using DogSE.Library.Log;

namespace GameServer
{
    /// <summary>
    /// HTTP side of the stand-in. Pages are found by the last segment of the URL path (case
    /// insensitive), so any host or folder the game puts in front reaches them; any other path is a
    /// file of the content folder, its leading folders dropped one by one until a file matches
    /// (".../Adv/android/contentlist.txt" serves "contentlist.txt").
    /// </summary>
    public class WebServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Server game;
        readonly string contentFolder;

        /// <summary>Pages by file name; a page returns the UTF-8 text of its answer.</summary>
        public Dictionary<string, Func<HttpListenerRequest, string>> Pages { get; } =
            new Dictionary<string, Func<HttpListenerRequest, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Notice text of Dalvatra.aspx, GameNotice.aspx and of resources/data/noticecontent.txt when
        /// the content folder has none; read from that file when it has.
        /// </summary>
        public string Notice { get; set; } = "Welcome.";

        /// <summary>Lines posted to ClientLog.aspx.</summary>
        public List<string> ClientLog { get; } = new List<string>();

        public int Port { get; private set; }

        public WebServer(Server game, int port, string contentFolder)
        {
            this.game = game;
            this.contentFolder = contentFolder;
            Port = port != 0 ? port : FreePort();
            // The packer renames the folders of a StreamingAssets folder to the decimal codes of their names.
            var notice = contentFolder == null ? null : new[] { Path.Combine(contentFolder, "resources", "data"), Path.Combine(contentFolder, Packed("resources"), Packed("data")) }
                .Select(o => Path.Combine(o, "noticecontent.txt")).FirstOrDefault(File.Exists);
            if (notice != null)
                Notice = File.ReadAllText(notice);
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            Pages["Dalvatra.aspx"] = Dalvatra;
            // The platforms' login checks answer as Dalvatra.aspx, for the same accounts: the SDK's uid (QiHu360's and
            // Baidu's access token, Tencent's openid, LovePlay's auth code) is the account; the SDK's token is taken as it comes.
            Pages["UCGame.aspx"] = Pages["FenteVan.aspx"] = Pages["SY185.aspx"] = Pages["QiHu360Game.aspx"] = Dalvatra;
            Pages["AnySdkGame.aspx"] = Pages["BaiduGame.aspx"] = Pages["LeTVGame.aspx"] = Pages["LovePlayGame.aspx"] = Dalvatra;
            Pages["TencentGame.aspx"] = Pages["PaojiaoGame.aspx"] = Pages["FentevanGame.aspx"] = Dalvatra;
            Pages["GameNotice.aspx"] = r => StatusXml(null, null, Notice);
            Pages["ClientLog.aspx"] = ClientLogPage;
            Pages["noticever.txt"] = r => Notice.Aggregate(17, (h, c) => h * 31 + c).ToString("x8");
            Pages["noticecontent.txt"] = r => Notice;
        }

        static string Packed(string folder)
        {
            return string.Concat(folder.Select(c => ((uint)c).ToString()));
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        public void Start()
        {
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "GameServer.Http" }.Start();
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(ctx));
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            var res = ctx.Response;
            try
            {
                var path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).Trim('/');
                byte[] body = ContentFile(path);
                Func<HttpListenerRequest, string> page;
                if (body == null && Pages.TryGetValue(path.Split('/').Last(), out page))
                    body = Encoding.UTF8.GetBytes(page(ctx.Request));
                if (body == null)
                    res.StatusCode = 404;
                else
                    res.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Logs.Error("http {0}: {1}", ctx.Request.Url, e.Message);
                res.StatusCode = 500;
            }
            res.Close();
        }

        /// <summary>The content file for a path, trying shorter paths from the front; null if none.</summary>
        byte[] ContentFile(string path)
        {
            if (contentFolder == null || path.Split('/').Contains(".."))
                return null;
            var parts = path.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                var file = Path.Combine(contentFolder, Path.Combine(parts.Skip(i).ToArray()));
                if (File.Exists(file))
                    return File.ReadAllBytes(file);
            }
            return null;
        }

        /// <summary>
        /// Login web service: issues a token for the uid that the TCP login (1007) accepts, with the
        /// notice the login screen shows.
        /// </summary>
        string Dalvatra(HttpListenerRequest r)
        {
            var uid = r.QueryString["uid"] ?? r.QueryString["accessToken"] ?? r.QueryString["openid"] ?? r.QueryString["authCode"];
            if (string.IsNullOrEmpty(uid))
                return "<GameServerStatus Error=\"uid is empty\" />";
            Account account;
            lock (game.Sync)
                account = game.Accounts.GetOrAdd(uid);
            return StatusXml(account, game.Accounts.IssueToken(account), Notice);
        }

        string StatusXml(Account account, string token, string notice)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("<GameServerStatus Error=\"\" LoginTakon=\"{0}\" Notice=\"{1}\" NickName=\"{2}\" Version=\"{3}\" PlatformAccountId=\"{4}\">",
                token, Esc(notice), Esc(account?.PlayerName), Adventure.Client.Logic.Controller.GameController.Version, Esc(account?.Name));
            sb.AppendFormat("<GameServer Name=\"Local\" Host=\"127.0.0.1\" Port=\"{0}\" GameZoneId=\"1\" Status=\"Open\" Recommend=\"true\" CharacterName=\"{1}\" />",
                game.Port, Esc(account?.PlayerName));
            sb.Append("</GameServerStatus>");
            return sb.ToString();
        }

        static string Esc(string s)
        {
            return SecurityElement.Escape(s ?? "").Replace("\r", "&#13;").Replace("\n", "&#10;");
        }

        string ClientLogPage(HttpListenerRequest r)
        {
            string text = r.Url.Query;
            if (r.HasEntityBody)
                using (var reader = new StreamReader(r.InputStream, Encoding.UTF8))
                    text += " " + reader.ReadToEnd();
            lock (ClientLog)
                ClientLog.Add(r.QueryString["pid"] + ": " + text);
            Logs.Info("client log {0}: {1}", r.QueryString["pid"], text);
            return "ok";
        }

        public void Dispose()
        {
            if (listener.IsListening)
                listener.Stop();
            listener.Close();
        }
    }
}

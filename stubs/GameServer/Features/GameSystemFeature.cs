// Stand-in for the game's server: game system (18xx): server time, notices, server status, GM
// commands and the client's reports.
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using DogSE.Library.Log;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>What the client reported: exceptions, pauses, phone and form timings.</summary>
        public List<string> ClientReports { get; } = new List<string>();
    }

    /// <summary>
    /// GM commands (RunGMCommand, 1802), one per line: "res ID NUM" adds a resource, "item ID NUM"
    /// an item, "hero ID" a hero, "notice TEXT" sends every player a notice (1803), "status TITLE
    /// TEXT" a server status (1805), "announce TEXT" a scrolling announcement (1900), "rich TEXT" a
    /// rich one (1901).
    /// </summary>
    class GameSystemFeature : IFeature
    {
        Server server;

        public void Register(Server server)
        {
            this.server = server;
            server.Register(1800, (s, r) => s.Send(1801, w => w.Write(DateTime.Now.Ticks)));
            server.Register(1802, Gm);
            server.Register(1804, (s, a, r) => Report(a, "exception " + r.ReadUTF8String()));
            server.Register(1806, (s, a, r) =>
            {
                bool pause = r.ReadBoolean();
                Report(a, (pause ? "pause " : "resume ") + new DateTime(r.ReadLong64()).ToString("s"));
                if (!pause)
                    Adventures.Advance(a);
            });
            server.Register(1808, (s, a, r) => Report(a, "phone " + r.ReadUTF8String()));
            server.Register(1810, (s, a, r) => Report(a, "open " + r.ReadByte() + " " + r.ReadInt32() + "ms"));
            server.Register(1812, (s, a, r) => Report(a, "close " + r.ReadByte() + " " + r.ReadInt32() + "ms " + r.ReadInt32() + "fps"));
        }

        static void Report(Account a, string text)
        {
            a.ClientReports.Add(text);
            Logs.Info("client {0}: {1}", a.PlayerName, text);
        }

        void Gm(Session s, Account a, DogSE.Client.Core.Net.PacketReader r)
        {
            var line = r.ReadUTF8String().Trim();
            int space = line.IndexOf(' ');
            var cmd = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? "" : line.Substring(space + 1);
            var args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(o => int.TryParse(o, out int n) ? n : 0).ToArray();
            switch (cmd)
            {
                case "res":
                    if (args.Length == 2)
                        Rewards.Give(a, new[] { new ViewReward { Type = RewardEventType.Property, Param1 = args[0], Param2 = args[1] } }, line);
                    break;
                case "item":
                    if (args.Length == 2)
                        Rewards.Give(a, new[] { new ViewReward { Type = RewardEventType.Item, Param1 = args[0], Param2 = args[1] } }, line);
                    break;
                case "hero":
                    if (args.Length == 1)
                        Rewards.Give(a, new[] { new ViewReward { Type = RewardEventType.Hero, Param1 = args[0] } }, line);
                    break;
                case "notice":
                    foreach (var o in server.Online)
                        o.Send(1803, w => w.WriteUTF8Null(rest));
                    break;
                case "status":
                    int at = rest.IndexOf(' ');
                    foreach (var o in server.Online)
                        o.Send(1805, w =>
                        {
                            w.WriteUTF8Null(at < 0 ? rest : rest.Substring(0, at));
                            w.WriteUTF8Null(at < 0 ? "" : rest.Substring(at + 1));
                            w.Write(true);
                            w.Write(false);
                        });
                    break;
                case "announce":
                    Announce.Broadcast(server, rest);
                    break;
                case "rich":
                    Announce.BroadcastRich(server, rest);
                    break;
                default:
                    s.Send(1803, w => w.WriteUTF8Null("unknown GM command: " + line));
                    break;
            }
        }
    }
}

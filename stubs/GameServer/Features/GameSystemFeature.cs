// Stand-in for the game's server: game system (18xx): server time, GM commands and the client's
// reports.
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Arean;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Entity.UserGuids;
using DogSE.Library.Log;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>What the client reported: exceptions, pauses, phone and form timings.</summary>
        public List<string> ClientReports { get; } = new List<string>();
    }

    /// <summary>
    /// GM commands (RunGMCommand, 1802) as FrmGMMain sends them, for super users only (others are
    /// told so by a notice, 1803): "fight N" a test fight with a team of model N as strong as the
    /// player's, "addexp N", "unlockartifact N", "addresource ID,N", "addhp N" (the player hero's HP,
    /// not below its base), "adddiglevel N" (the pick level of a mine already opened),
    /// "addrecruithero" one hireable hero, "getreward IDS" the reward table's rows (or resources, items, heroes) queued for the
    /// gift button, "alllevelreward" every level unlocked, "addallhero" every hireable hero,
    /// "unlockmenu" every menu, "offlinereward" the adventure time since the last count with its
    /// offline report, "additem ID,N", "showmethemoney N" money, "stopuserguid" every guide done,
    /// "addallitem" ten of every item, "gameboxfull" the current level's boxes at their top,
    /// "randomVipLevel N" the VIP level typed in its box.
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

        /// <summary>A row of the resource or food tables.</summary>
        static bool IsResource(int id)
        {
            return Templates.Resouces.Any(o => o.Id == id) || Templates.Food.Any(o => o.Id == id);
        }

        void Gm(Session s, Account a, DogSE.Client.Core.Net.PacketReader r)
        {
            var line = r.ReadUTF8String().Trim();
            if (!server.SuperUsers.Contains(a.Name))
            {
                Logs.Warn("GM command refused, {0} is no super user: {1}", a.Name, line);
                s.Send(1803, w => w.WriteUTF8Null("GM commands are for super users"));
                return;
            }
            Logs.Info("GM {0}: {1}", a.Name, line);
            int space = line.IndexOf(' ');
            var cmd = space < 0 ? line : line.Substring(0, space);
            var args = (space < 0 ? "" : line.Substring(space + 1)).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(o => int.TryParse(o, out int n) ? n : 0).ToArray();
            int n0 = args.Length > 0 ? args[0] : 0, n1 = args.Length > 1 ? args[1] : 0;
            var give = new List<ViewReward>();
            string refused = null;
            switch (cmd)
            {
                case "fight":
                    var left = Fights.TeamOf(a);
                    Fights.Send(s, FightType.TestFight, Fights.Run(server, left, new FightTeam { DefaultHp = left.DefaultHp, Models = new[] { n0 }, SpellIds = new int[0], Name = "GM" }));
                    break;
                case "addexp":
                    give.Add(new ViewReward { Type = RewardEventType.Exp, Param2 = n0 });
                    break;
                case "unlockartifact":
                    if (a.Artifacts.Any(o => o.ArtifactId == n0 && o.Status == ArtifactStatusType.Lock))
                        give.Add(new ViewReward { Type = RewardEventType.UnlockArtifact, Param1 = n0 });
                    break;
                case "addresource":
                case "showmethemoney":
                    int res = cmd == "addresource" ? n0 : ResourceType.Money;
                    if (!IsResource(res))
                        refused = "no resource " + res;
                    else
                        give.Add(new ViewReward { Type = RewardEventType.Property, Param1 = res, Param2 = cmd == "addresource" ? n1 : n0 });
                    break;
                case "additem":
                    if (Templates.GetItemTemplate(n0) == null)
                        refused = "no item " + n0;
                    else
                        give.Add(new ViewReward { Type = RewardEventType.Item, Param1 = n0, Param2 = n1 });
                    break;
                case "addallitem":
                    give.AddRange(Templates.Items.Select(o => new ViewReward { Type = RewardEventType.Item, Param1 = o.Id, Param2 = 10 }));
                    break;
                case "addhp":
                    var p = a.Heroes.FirstOrDefault(o => o.IsPlayer);
                    if (p != null)
                        give.Add(new ViewReward { Type = RewardEventType.HP, Param2 = Math.Max(n0, -p.ItemHP) });
                    break;
                case "adddiglevel":
                    if (a.Mining == null)
                        refused = "open the mine first";
                    else
                        give.Add(new ViewReward { Type = RewardEventType.AddMiningPickLevel, Param1 = n0 });
                    break;
                case "addrecruithero":
                case "addallhero":
                    var pool = Heroes.Pool(o => true);
                    if (cmd == "addrecruithero" && pool.Count > 0)
                        pool = new List<Adventure.Client.Logic.Entity.Template.Fight.Hero> { pool[server.Random.Next(pool.Count)] };
                    give.AddRange(pool.Select(o => new ViewReward { Type = RewardEventType.Hero, Param1 = o.Id }));
                    break;
                case "getreward":
                    var unknown = args.Where(id => !Rewards.Table.Any(o => o.Id == id) && !IsResource(id) && Templates.GetItemTemplate(id) == null && Templates.GetHeroTemplate(id) == null).ToList();
                    if (unknown.Count > 0)
                        refused = "no reward, resource, item or hero " + string.Join(",", unknown);
                    else
                        foreach (var id in args)
                        {
                            // A reward id of the reward table (Reward.csv) gives its row; another id one of that resource, item or hero.
                            var row = Rewards.Table.FirstOrDefault(o => o.Id == id);
                            Rewards.AddPending(a, row != null ? new ViewReward { Type = row.Type, Param1 = row.Param1, Param2 = row.Param2 } : new ViewReward
                            {
                                Type = IsResource(id) ? RewardEventType.Property : Templates.GetItemTemplate(id) != null ? RewardEventType.Item : RewardEventType.Hero,
                                Param1 = id,
                                Param2 = 1,
                            });
                        }
                    break;
                case "alllevelreward":
                    give.AddRange(Templates.GameLevels.Where(t => !a.Levels.Any(o => o.GameLevelId == t.Id))
                        .Select(t => new ViewReward { Type = RewardEventType.UnlockGameLevel, Param1 = t.Id }));
                    break;
                case "unlockmenu":
                    give.AddRange(a.Menus.Where(o => o.Status == MenuStatus.Close).Select(o => new ViewReward { Type = RewardEventType.UnlockMenu, Param1 = o.MenuId }));
                    break;
                case "offlinereward":
                    int before = Heroes.TeamHp(a);
                    var gain = Adventures.Advance(a);
                    LoginFeature.SendOfflineReport(s, a, gain, before);
                    a.SetRes(ResourceType.Money, a.Money);
                    a.SetRes(ResourceType.Strength, a.Strength);
                    Adventures.SyncCurrent(a);
                    break;
                case "stopuserguid":
                    var counts = GlobalTemplate.UserGuid.GuidTriggersCount;
                    for (int i = 0; i < counts.Length; i++)
                    {
                        var g = a.Guides.FirstOrDefault(o => (int)o.GuidType == i);
                        if (g == null)
                            a.Guides.Add(g = new GuidRecord { GuidType = (UserGuidTypes)i });
                        g.TriggerCount = Math.Max(g.TriggerCount, counts[i]);
                    }
                    PlayerFeature.SendGuides(s, a);
                    break;
                case "randomVipLevel":
                    if (Templates.GetVipLevelTemplate(n0) == null)
                        refused = "no VIP level " + n0;
                    else
                    {
                        a.VipLevel = n0;
                        Recharges.SendVip(a);
                    }
                    break;
                case "gameboxfull":
                    var level = Adventures.Current(a);
                    if (level != null)
                    {
                        level.BoxCount = Math.Max(level.BoxCount, Adventures.MaxBoxes(a));
                        Adventures.SyncCurrent(a);
                    }
                    break;
                default:
                    refused = "unknown GM command";
                    break;
            }
            if (give.Count > 0)
                Rewards.Give(a, give, line);
            if (refused != null)
                s.Send(1803, w => w.WriteUTF8Null(line + ": " + refused));
        }
    }
}

// Stand-in for the game's server: promotions (25xx): monthly sign-in, game actives (GameActive.csv),
// gift codes, business campaigns with limited buys, and out-of-game friend invitations.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using DogSE.Client.Core.Net;

namespace GameServer
{
    public partial class Account
    {
        public int SignInMonth { get; set; }
        /// <summary>Days signed this month; day n of the month's list is the n-th sign-in.</summary>
        public int SignedDays { get; set; }
        public DateTime NextSignIn { get; set; }
        public HashSet<int> SignInDoubled { get; } = new HashSet<int>();
        public List<ActiveRecord> Actives { get; } = new List<ActiveRecord>();
        public Dictionary<int, PlayerBusinessActiveStatus> Campaigns { get; } = new Dictionary<int, PlayerBusinessActiveStatus>();
        public DateTime LastLoginDay { get; set; }
        public HashSet<string> GiftBatches { get; } = new HashSet<string>();
        public PlayerInviteOutGameFriend Invites { get; } = new PlayerInviteOutGameFriend();
    }

    /// <summary>One item of a business campaign.</summary>
    public class CampaignItem
    {
        public int Id;
        /// <summary>Progress needed (ingots, days) or, for a limited buy, the personal limit.</summary>
        public int Num;
        public Reward[] Rewards;
        public int StartSec, EndSec;
        public int TotalNum, OriPrice, LimitedPrice, Sold;
    }

    /// <summary>A business campaign run by the server's operators.</summary>
    public class Campaign
    {
        public int Id;
        public BusinessActiveType Type;
        public string Icon, Title, Content;
        public DateTime Start, End;
        public CampaignItem[] Items;
    }

    /// <summary>Promotion rules shared with recharge.</summary>
    public static class GameActives
    {
        static Reward R(RewardEventType type, int id, int num)
        {
            return new Reward { Type = type, Param1 = id, Param2 = num, Param3 = "" };
        }

        /// <summary>The stand-in's operator campaigns (no table of the game holds them), open for 30 days.</summary>
        public static readonly Campaign[] Campaigns =
        {
            new Campaign { Id = 101, Type = BusinessActiveType.OnceRecharge, Icon = "icon_单笔充值", Title = "单笔充值", Content = "单笔充值达到数额领取奖励", Items = new[]
            {
                new CampaignItem { Id = 1, Num = 60, Rewards = new[] { R(RewardEventType.Property, ResourceType.Money, 10000) } },
                new CampaignItem { Id = 2, Num = 300, Rewards = new[] { R(RewardEventType.Property, ResourceType.Ingot, 30) } },
            } },
            new Campaign { Id = 102, Type = BusinessActiveType.TotalRecharge, Icon = "icon_累计充值", Title = "累计充值", Content = "累计充值达到数额领取奖励", Items = new[]
            {
                new CampaignItem { Id = 1, Num = 300, Rewards = new[] { R(RewardEventType.Property, ResourceType.Ingot, 50) } },
                new CampaignItem { Id = 2, Num = 980, Rewards = new[] { R(RewardEventType.Item, 1002, 2) } },
            } },
            new Campaign { Id = 103, Type = BusinessActiveType.DailyLogin, Icon = "icon_每日登录", Title = "每日登录", Content = "活动期间登录天数达到领取奖励", Items = new[]
            {
                new CampaignItem { Id = 1, Num = 1, Rewards = new[] { R(RewardEventType.Property, ResourceType.Money, 5000) } },
                new CampaignItem { Id = 2, Num = 3, Rewards = new[] { R(RewardEventType.Property, 201, 2) } },
            } },
            new Campaign { Id = 104, Type = BusinessActiveType.SpecificTimeOnline, Icon = "icon_定时在线", Title = "定时在线", Content = "每天指定时间在线领取饱足度", Items = new[]
            {
                new CampaignItem { Id = 1, StartSec = 12 * 3600, EndSec = 14 * 3600, Rewards = new[] { R(RewardEventType.Property, ResourceType.Strength, 50) } },
                new CampaignItem { Id = 2, StartSec = 18 * 3600, EndSec = 20 * 3600, Rewards = new[] { R(RewardEventType.Property, ResourceType.Strength, 50) } },
            } },
            new Campaign { Id = 105, Type = BusinessActiveType.LimitedBuyActivity, Icon = "icon_限时抢购", Title = "限时抢购", Content = "限时限量半价抢购", Items = new[]
            {
                new CampaignItem { Id = 1, Num = 1, TotalNum = 100, OriPrice = 60, LimitedPrice = 30, Rewards = new[] { R(RewardEventType.Item, 1002, 1) } },
            } },
        };

        static GameActives()
        {
            foreach (var c in Campaigns)
            {
                c.Start = DateTime.Today.AddDays(-1);
                c.End = DateTime.Today.AddDays(30);
            }
        }

        public static ViewReward[] View(IEnumerable<Reward> rewards)
        {
            return rewards.Select(o => new ViewReward { Type = o.Type, Param1 = o.Param1, Param2 = o.Param2 }).ToArray();
        }

        public static PlayerBusinessActiveStatus Status(Account a, Campaign c)
        {
            PlayerBusinessActiveStatus st;
            if (!a.Campaigns.TryGetValue(c.Id, out st))
                a.Campaigns[c.Id] = st = new PlayerBusinessActiveStatus { BusinessActiveId = c.Id, Type = c.Type };
            if (c.Type == BusinessActiveType.SpecificTimeOnline && st.NextRefreshTime <= DateTime.Now)
            {
                st.Items.Clear();
                st.NextRefreshTime = DateTime.Today.AddDays(1);
            }
            return st;
        }

        static PlayerBusinessActiveItemStatus ItemStatus(PlayerBusinessActiveStatus st, int itemId)
        {
            var i = st.Items.FirstOrDefault(o => o.ItemId == itemId);
            if (i == null)
                st.Items.Add(i = new PlayerBusinessActiveItemStatus { ItemId = itemId });
            return i;
        }

        public static void WriteStatus(PacketWriter w, PlayerBusinessActiveStatus st)
        {
            w.Write(st.BusinessActiveId);
            w.Write(st.Progress);
            w.Write((byte)st.Type);
            w.Write(st.NextRefreshTime.Ticks);
            w.Write(st.Items.Count);
            foreach (var i in st.Items)
            {
                w.Write(i.ItemId);
                w.Write(i.IsReciveReawrd);
                w.Write(i.Status);
            }
        }

        public static void SendStatus(Account a, SyncType type, IList<PlayerBusinessActiveStatus> list)
        {
            a.Send(2522, w =>
            {
                w.Write((byte)type);
                w.Write(list.Count);
                foreach (var st in list)
                    WriteStatus(w, st);
            });
        }

        /// <summary>Adds progress to the open campaigns of a type; items reached get a status entry.</summary>
        public static void Progress(Account a, BusinessActiveType type, Func<int, int> progress, bool send = true)
        {
            var changed = new List<PlayerBusinessActiveStatus>();
            foreach (var c in Campaigns.Where(o => o.Type == type && o.Start <= DateTime.Now && DateTime.Now <= o.End))
            {
                var st = Status(a, c);
                st.Progress = progress(st.Progress);
                foreach (var i in c.Items.Where(o => st.Progress >= o.Num))
                    ItemStatus(st, i.Id);
                changed.Add(st);
            }
            if (send && changed.Count > 0)
                SendStatus(a, SyncType.Update, changed);
        }

        public static void OnRecharge(Account a, RechargeTemplate t)
        {
            Progress(a, BusinessActiveType.TotalRecharge, p => p + t.BuyReward);
            Progress(a, BusinessActiveType.OnceRecharge, p => Math.Max(p, t.BuyReward));
            var active = a.Actives.FirstOrDefault(o => o.TemplateId == t.ActiveTemplateId);
            if (active != null)
            {
                active.HasTrigged = true;
                active.HasJoinTimes = 0;
                active.Status = ActiveStatus.Finish;
                a.Send(2508, w => WriteActive(w, active));
            }
        }

        public static void WriteActive(PacketWriter w, ActiveRecord r)
        {
            w.Write(r.Id);
            w.Write(r.TemplateId);
            w.Write((byte)r.Status);
            w.Write(r.StartDate);
            w.Write(r.EndDate);
            w.Write(r.LastGetRewardDate);
            w.Write(r.HasJoinTimes);
            w.Write(r.HasTrigged);
        }

        /// <summary>Reward of the n-th sign-in of a month (the stand-in's sign-in table).</summary>
        public static ViewReward SignInReward(int day)
        {
            switch (day % 7)
            {
                case 0: return new ViewReward { Type = RewardEventType.Property, Param1 = ResourceType.Ingot, Param2 = 20 };
                case 3: return new ViewReward { Type = RewardEventType.Property, Param1 = 201, Param2 = 1 };
                case 5: return new ViewReward { Type = RewardEventType.Item, Param1 = 1001, Param2 = 1 };
                default: return new ViewReward { Type = RewardEventType.Property, Param1 = ResourceType.Money, Param2 = 1000 * (1 + day / 7) };
            }
        }

        /// <summary>VIP level that doubles a sign-in day's reward, 0 for none.</summary>
        public static int SignInVip(int day)
        {
            return day % 7 == 0 ? 1 : 0;
        }

        /// <summary>Starts a new sign-in month when the month has changed.</summary>
        public static void RollSignIn(Account a)
        {
            int month = DateTime.Today.Year * 12 + DateTime.Today.Month;
            if (a.SignInMonth == month)
                return;
            a.SignInMonth = month;
            a.SignedDays = 0;
            a.SignInDoubled.Clear();
        }

        public static void SendSignIn(Account a)
        {
            RollSignIn(a);
            int days = DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month);
            a.Send(2504, w =>
            {
                w.Write(a.NextSignIn.Ticks);
                w.Write(DateTime.Today.Month);
                w.Write(a.SignedDays);
                w.Write(days);
                for (int d = 1; d <= days; d++)
                {
                    var v = SignInReward(d);
                    var name = v.Type == RewardEventType.Item ? Templates.GetItemTemplate(v.Param1).Name : Templates.GetResouceTemplate(v.Param1).Name;
                    w.Write(d);
                    w.Write(v.Param1);
                    w.Write(v.Param2);
                    w.WriteUTF8Null(name);
                    w.Write(d <= a.SignedDays);
                    w.Write(SignInVip(d));
                    w.Write(a.SignInDoubled.Contains(d));
                    w.Write((byte)v.Type);
                }
            });
        }

        /// <summary>Adds the records of the game actives open now (GameActive.csv) that the account lacks.</summary>
        public static void SeedActives(Account a)
        {
            foreach (var t in Templates.ActiveTemplate)
            {
                DateTime start, end;
                if (a.Actives.Any(o => o.TemplateId == t.Id)
                    || !DateTime.TryParse(t.StartTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out start)
                    || !DateTime.TryParse(t.EndTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out end)
                    || DateTime.Now < start || DateTime.Now > end)
                    continue;
                // Actives sold by a recharge start when it is paid; the others are open to every player.
                bool open = t.RechargeTemplateId == 0 && t.ConditionType != ActiveConditionTypes.None;
                a.Actives.Add(new ActiveRecord
                {
                    Id = a.Actives.Count + 1,
                    TemplateId = t.Id,
                    Status = open ? ActiveStatus.Finish : ActiveStatus.None,
                    HasTrigged = open,
                    StartDate = start.Ticks,
                    EndDate = end.Ticks,
                });
            }
        }
    }

    /// <summary>
    /// Gift codes an operator issues (GiftCodes.Issue); one code serves one player, and one player
    /// gets one code of a batch.
    /// </summary>
    public static class GiftCodes
    {
        class Code
        {
            public string Batch;
            public ViewReward[] Rewards;
            public int UsedBy;
        }

        static readonly Dictionary<string, Code> codes = new Dictionary<string, Code>(StringComparer.OrdinalIgnoreCase);

        public static string Issue(string batch, params ViewReward[] rewards)
        {
            lock (codes)
            {
                var code = Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
                codes[code] = new Code { Batch = batch, Rewards = rewards };
                return code;
            }
        }

        /// <summary>
        /// Adds a code the operator names ("--giftcode CODE=ID:NUM;ID:NUM"): resource ids (below 1000)
        /// or item ids, as the tables' reward lists name them; the code is its own batch.
        /// </summary>
        public static void Add(string spec)
        {
            int eq = spec.IndexOf('=');
            if (eq < 1)
                throw new ArgumentException("gift code wants CODE=ID:NUM;...: " + spec);
            var code = spec.Substring(0, eq).Trim();
            var rewards = spec.Substring(eq + 1).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(o =>
            {
                var p = o.Split(':');
                int id = int.Parse(p[0]);
                return new ViewReward { Type = Templates.IsResource(id) ? RewardEventType.Property : RewardEventType.Item, Param1 = id, Param2 = p.Length > 1 ? int.Parse(p[1]) : 1 };
            }).ToArray();
            lock (codes)
                codes[code] = new Code { Batch = code, Rewards = rewards };
        }

        public static GetActiveCodeRewardResults Use(Account a, string text)
        {
            Code c;
            lock (codes)
                if (text == null || !codes.TryGetValue(text.Trim(), out c))
                    return GetActiveCodeRewardResults.CodeError;
            if (c.UsedBy == a.PlayerId)
                return GetActiveCodeRewardResults.IsRecive;
            if (c.UsedBy != 0)
                return GetActiveCodeRewardResults.IsUsed;
            if (a.GiftBatches.Contains(c.Batch))
                return GetActiveCodeRewardResults.IsGetReward;
            if (!Recharges.Fits(a, c.Rewards))
                return GetActiveCodeRewardResults.Fail;
            c.UsedBy = a.PlayerId;
            a.GiftBatches.Add(c.Batch);
            Rewards.Give(a, c.Rewards, "激活码礼包");
            return GetActiveCodeRewardResults.Success;
        }
    }

    class GameActiveFeature : IFeature
    {
        /// <summary>Players on the limited-buy page, told when the goods left change.</summary>
        readonly HashSet<Account> limitedBuyViewers = new HashSet<Account>();

        public void Register(Server server)
        {
            server.Register(2501, SignIn);
            server.Register(2506, GetActiveReward);
            server.Register(2509, (s, a, r) =>
            {
                int id = r.ReadInt32();
                int templateId = r.ReadInt32();
                var rec = a.Actives.FirstOrDefault(o => o.Id == id && o.TemplateId == templateId);
                var t = rec == null ? null : Templates.GetActiveTemplate(templateId);
                bool ok = t != null && !rec.HasTrigged && t.RechargeTemplateId == 0;
                if (ok)
                {
                    rec.HasTrigged = true;
                    rec.Status = ActiveStatus.Finish;
                }
                s.Send(2510, w => { w.Write(id); w.Write(ok); });
            });
            server.Register(2513, (s, a, r) =>
            {
                var result = GiftCodes.Use(a, r.ReadUTF8String());
                s.Send(2514, w => w.Write((byte)result));
            });
            server.Register(2515, GetBusinessReward);
            server.Register(2524, (s, a, r) =>
            {
                int id = r.ReadInt32();
                int itemId = r.ReadInt32();
                var c = GameActives.Campaigns.FirstOrDefault(o => o.Id == id && o.Type == BusinessActiveType.LimitedBuyActivity);
                var item = c == null ? null : c.Items.FirstOrDefault(o => o.Id == itemId);
                if (item == null)
                    return;
                limitedBuyViewers.Add(a);
                s.Send(2526, w => w.Write(item.TotalNum - item.Sold));
            });
            server.Register(2525, (s, a, r) => limitedBuyViewers.Remove(a));
            server.Register(2528, ReceiveInviteReward);
            server.Register(2531, (s, a, r) => s.Send(2532, w =>
            {
                var host = Environment.GetEnvironmentVariable("ADVENTURE_SERVER") ?? "127.0.0.1";
                w.WriteUTF8Null("http://" + host + "/invite?from=" + a.PlayerId);
                w.WriteUTF8Null("http://" + host + "/invite/icon.png");
                w.WriteUTF8Null("好友分享Title");
                w.WriteUTF8Null(string.Format("{0} 邀请你一起冒险，邀请码 {1}", a.PlayerName, a.PlayerId));
            }));
            server.Disconnected.Add(a => limitedBuyViewers.Remove(a));
            server.LoginPushes.Add(Login);
        }

        static void Login(Session s)
        {
            var a = s.Account;
            GameActives.SendSignIn(a);
            GameActives.SeedActives(a);
            s.Send(2507, w =>
            {
                w.Write(a.Actives.Count);
                foreach (var rec in a.Actives)
                    GameActives.WriteActive(w, rec);
            });
            var open = GameActives.Campaigns.Where(o => o.Start <= DateTime.Now && DateTime.Now <= o.End).ToArray();
            var ids = new Dictionary<BusinessActiveType, ushort>
            {
                { BusinessActiveType.OnceRecharge, 2517 }, { BusinessActiveType.TotalRecharge, 2518 },
                { BusinessActiveType.DailyLogin, 2519 }, { BusinessActiveType.TotalConsume, 2520 },
            };
            foreach (var type in ids.Keys)
            {
                var list = open.Where(o => o.Type == type).ToArray();
                s.Send(ids[type], w =>
                {
                    w.Write(list.Length);
                    foreach (var c in list)
                    {
                        WriteHead(w, c);
                        w.Write(c.Items.Length);
                        foreach (var i in c.Items)
                        {
                            w.Write(i.Id);
                            w.Write(i.Num);
                            WriteRewards(w, i.Rewards);
                        }
                    }
                });
            }
            var timed = open.Where(o => o.Type == BusinessActiveType.SpecificTimeOnline).ToArray();
            s.Send(2521, w =>
            {
                w.Write(timed.Length);
                foreach (var c in timed)
                {
                    WriteHead(w, c);
                    w.Write(c.Items.Length);
                    foreach (var i in c.Items)
                    {
                        w.Write(i.Id);
                        w.WriteUTF8Null(c.Icon);
                        w.WriteUTF8Null(c.Title);
                        w.WriteUTF8Null(c.Content);
                        w.Write(i.StartSec);
                        w.Write(i.EndSec);
                        WriteRewards(w, i.Rewards);
                    }
                }
            });
            var limited = open.Where(o => o.Type == BusinessActiveType.LimitedBuyActivity).ToArray();
            s.Send(2523, w =>
            {
                w.Write(limited.Length);
                foreach (var c in limited)
                {
                    WriteHead(w, c);
                    var i = c.Items[0];
                    w.Write(i.Id);
                    w.Write(c.Start.Ticks);
                    w.Write(c.End.Ticks);
                    WriteRewards(w, i.Rewards);
                    w.Write(i.Num);
                    w.Write(i.TotalNum);
                    w.Write(i.OriPrice);
                    w.Write(i.LimitedPrice);
                    w.Write(i.TotalNum - i.Sold);
                }
            });
            s.Send(2527, w => w.Write(0));
            if (a.LastLoginDay != DateTime.Today)
            {
                a.LastLoginDay = DateTime.Today;
                GameActives.Progress(a, BusinessActiveType.DailyLogin, p => p + 1, false);
            }
            GameActives.SendStatus(a, SyncType.First, open.Select(o => GameActives.Status(a, o)).ToList());
            SendInvites(a);
        }

        static void WriteHead(PacketWriter w, Campaign c)
        {
            w.Write(c.Id);
            w.WriteUTF8Null(c.Icon);
            w.WriteUTF8Null(c.Title);
            w.WriteUTF8Null(c.Content);
            w.Write(c.Start.Ticks);
            w.Write(c.End.Ticks);
        }

        static void WriteRewards(PacketWriter w, Reward[] rewards)
        {
            w.Write(rewards.Length);
            foreach (var o in rewards)
            {
                w.Write((byte)o.Type);
                w.Write(o.Param1);
                w.Write(o.Param2);
                w.WriteUTF8Null(o.Param3 ?? "");
            }
        }

        static void SignIn(Session s, Account a, PacketReader r)
        {
            GameActives.RollSignIn(a);
            int day = a.SignedDays + 1;
            var result = SignInResult.Success;
            bool doubled = false;
            var v = GameActives.SignInReward(day);
            if (DateTime.Now < a.NextSignIn)
                result = SignInResult.IsSignInOfDay;
            else if (day > DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month))
                result = SignInResult.Fail;
            else if (!Recharges.Fits(a, new[] { v }))
                result = SignInResult.BagFull;
            else
            {
                doubled = GameActives.SignInVip(day) > 0 && a.VipLevel >= GameActives.SignInVip(day);
                if (doubled)
                {
                    v.Param2 *= 2;
                    a.SignInDoubled.Add(day);
                }
                a.SignedDays = day;
                a.NextSignIn = DateTime.Today.AddDays(1);
                Rewards.Give(a, new[] { v }, "签到奖励");
            }
            s.Send(2503, w => { w.Write((byte)result); w.Write(day); w.Write(doubled); });
        }

        static void GetActiveReward(Session s, Account a, PacketReader r)
        {
            int templateId = r.ReadInt32();
            var rec = a.Actives.FirstOrDefault(o => o.TemplateId == templateId);
            var t = Templates.GetActiveTemplate(templateId);
            var result = GetActiveRewardResults.Success;
            var ids = t == null ? new List<int>() : t.ConditionResIds ?? new List<int>();
            var nums = t == null ? new List<int>() : t.ConditionResCounts ?? new List<int>();
            var type = t == null ? ActiveConditionTypes.None : t.ConditionType;
            if (rec == null || t == null)
                result = GetActiveRewardResults.NotFind;
            else if (!rec.HasTrigged || DateTime.Now.Ticks > rec.EndDate)
                result = GetActiveRewardResults.Fail;
            else if (rec.HasJoinTimes >= t.MaxJoinTimes
                || (type == ActiveConditionTypes.EveryDay || type == ActiveConditionTypes.EveryDayAndResource) && new DateTime(rec.LastGetRewardDate).Date == DateTime.Today
                || (type == ActiveConditionTypes.Time || type == ActiveConditionTypes.TimeAndResources) && DateTime.Now < new DateTime(rec.LastGetRewardDate).AddMinutes(t.ConditionIntervalTime))
                result = GetActiveRewardResults.HasGot;
            else if ((type == ActiveConditionTypes.Resources || type == ActiveConditionTypes.EveryDayAndResource || type == ActiveConditionTypes.TimeAndResources) && !a.HasRes(ids, nums))
                result = GetActiveRewardResults.NotEnough;
            else
            {
                rec.HasJoinTimes++;
                rec.LastGetRewardDate = DateTime.Now.Ticks;
                if (rec.HasJoinTimes >= t.MaxJoinTimes)
                    rec.Status = ActiveStatus.HasGot;
                // The listed resources are what the active hands out each time.
                Rewards.Give(a, ids.Select((id, i) => new ViewReward { Type = RewardEventType.Property, Param1 = id, Param2 = i < nums.Count ? nums[i] : 0 }).ToArray(), t.Name);
            }
            s.Send(2512, w =>
            {
                GameActives.WriteActive(w, rec ?? new ActiveRecord { TemplateId = templateId });
                w.Write((byte)result);
            });
        }

        void GetBusinessReward(Session s, Account a, PacketReader r)
        {
            int id = r.ReadInt32();
            int itemId = r.ReadInt32();
            var c = GameActives.Campaigns.FirstOrDefault(o => o.Id == id);
            var item = c == null ? null : c.Items.FirstOrDefault(o => o.Id == itemId);
            var st = c == null ? null : GameActives.Status(a, c);
            var done = st == null ? null : st.Items.FirstOrDefault(o => o.ItemId == itemId);
            int secs = (int)(DateTime.Now - DateTime.Today).TotalSeconds;
            var result = GetBusinessActiveRewardResults.Success;
            if (item == null)
                result = GetBusinessActiveRewardResults.Fail;
            else if (DateTime.Now > c.End)
                result = GetBusinessActiveRewardResults.TimeOut;
            else if (DateTime.Now < c.Start)
                result = GetBusinessActiveRewardResults.NotInActiveTime;
            else if (c.Type == BusinessActiveType.LimitedBuyActivity)
            {
                if (done != null && done.Status >= item.Num)
                    result = GetBusinessActiveRewardResults.HasAlreadyBuy;
                else if (item.Sold >= item.TotalNum)
                    result = GetBusinessActiveRewardResults.SellOut;
                else if (a.Ingot < item.LimitedPrice)
                    result = GetBusinessActiveRewardResults.LessIngot;
            }
            else if (done != null && done.IsReciveReawrd)
                result = GetBusinessActiveRewardResults.ReciveReward;
            else if (c.Type == BusinessActiveType.SpecificTimeOnline ? secs < item.StartSec || secs > item.EndSec : st.Progress < item.Num)
                result = GetBusinessActiveRewardResults.ConditionsNotMet;
            if (result == GetBusinessActiveRewardResults.Success && !Recharges.Fits(a, GameActives.View(item.Rewards)))
                result = GetBusinessActiveRewardResults.BagFull;
            if (result == GetBusinessActiveRewardResults.Success)
            {
                if (done == null)
                    st.Items.Add(done = new PlayerBusinessActiveItemStatus { ItemId = itemId });
                if (c.Type == BusinessActiveType.LimitedBuyActivity)
                {
                    a.TakeRes(ResourceType.Ingot, item.LimitedPrice);
                    item.Sold++;
                    done.Status++;
                    done.IsReciveReawrd = done.Status >= item.Num;
                    foreach (var viewer in limitedBuyViewers)
                        viewer.Send(2526, w => w.Write(item.TotalNum - item.Sold));
                }
                else
                    done.IsReciveReawrd = true;
                Rewards.Give(a, GameActives.View(item.Rewards), c.Title);
            }
            s.Send(2516, w => { w.Write((byte)result); w.Write(id); w.Write(itemId); });
            if (result == GetBusinessActiveRewardResults.Success)
                GameActives.SendStatus(a, SyncType.Update, new[] { st });
        }

        static void SendInvites(Account a)
        {
            var i = a.Invites;
            a.Send(2529, w =>
            {
                w.Write(i.InviteNumB);
                w.Write(i.InviteNumC);
                w.Write(i.ReceiveNumB);
                w.Write(i.ReceiveNumC);
                w.Write(i.ReceiveExtraNumB);
            });
        }

        /// <summary>
        /// Direct invites pay the first tier above the claimed count, indirect ones a flat amount,
        /// extra ones the first extra tier reached; num is the count the client has seen claimed.
        /// </summary>
        static void ReceiveInviteReward(Session s, Account a, PacketReader r)
        {
            int num = r.ReadInt32();
            var type = (IntiveFriendRewardType)r.ReadByte();
            var i = a.Invites;
            var tiers = Templates.InviteOutGameFriendTemplates;
            int ingot = 0;
            var result = ReceiveIntiveOutGameFrendRewardEesults.Success;
            switch (type)
            {
                case IntiveFriendRewardType.Direct:
                    var next = tiers.FirstOrDefault(o => o.PlayerNum > i.ReceiveNumB) ?? tiers.LastOrDefault();
                    if (num != i.ReceiveNumB)
                        result = ReceiveIntiveOutGameFrendRewardEesults.IsRecive;
                    else if (i.InviteNumB <= i.ReceiveNumB || next == null)
                        result = ReceiveIntiveOutGameFrendRewardEesults.Fail;
                    else
                    {
                        i.ReceiveNumB++;
                        ingot = next.AddIngot;
                    }
                    break;
                case IntiveFriendRewardType.Indirect:
                    if (num != i.ReceiveNumC)
                        result = ReceiveIntiveOutGameFrendRewardEesults.IsRecive;
                    else if (i.InviteNumC <= i.ReceiveNumC)
                        result = ReceiveIntiveOutGameFrendRewardEesults.Fail;
                    else
                    {
                        i.ReceiveNumC++;
                        ingot = GlobalTemplate.GameActive.IndirectInviteOutfirendAddIngot;
                    }
                    break;
                case IntiveFriendRewardType.Extra:
                    var extra = tiers.FirstOrDefault(o => o.PlayerNum > i.ReceiveExtraNumB && i.InviteNumB >= o.PlayerNum && o.AddExtraIngot > 0);
                    if (num != i.ReceiveExtraNumB)
                        result = ReceiveIntiveOutGameFrendRewardEesults.IsRecive;
                    else if (extra == null)
                        result = ReceiveIntiveOutGameFrendRewardEesults.Fail;
                    else
                    {
                        i.ReceiveExtraNumB = extra.PlayerNum;
                        ingot = extra.AddExtraIngot;
                    }
                    break;
                default:
                    result = ReceiveIntiveOutGameFrendRewardEesults.Fail;
                    break;
            }
            if (ingot > 0)
                Rewards.Give(a, new[] { new ViewReward { Type = RewardEventType.Property, Param1 = ResourceType.Ingot, Param2 = ingot } }, "邀请奖励");
            s.Send(2530, w => w.Write((byte)result));
            SendInvites(a);
        }
    }
}

// Stand-in for the game's server: achievements (22xx) and small helpers the features share.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Template;
using DogSE.Client.Core.Net;

namespace GameServer
{
    /// <summary>
    /// Helpers the features share: reward ids, shop prices and how a player looks to others.
    /// </summary>
    static class FeatureHelpers
    {
        /// <summary>
        /// The tables' reward ids name a resource (below 1000) or an item; the amount is the last
        /// "xN" of the row's reward text, else 1.
        /// </summary>
        public static List<ViewReward> RewardsOf(IEnumerable<int> ids, string text)
        {
            var m = Regex.Match(text ?? "", @"[xX×](\d+)(?!.*[xX×]\d)");
            int num = m.Success ? int.Parse(m.Groups[1].Value) : 1;
            return (ids ?? new int[0]).Where(id => id > 0).Select(id => new ViewReward
            {
                Type = Templates.IsResource(id) ? RewardEventType.Property : RewardEventType.Item,
                Param1 = id,
                Param2 = num,
            }).ToList();
        }

        /// <summary>Price of a shop row, 0 when the row is absent (as the game shows it).</summary>
        public static int ShopPrice(int shopId)
        {
            var t = Templates.GetShopTemplate(shopId);
            return t == null ? 0 : t.ShopPrice;
        }

        public static Adventure.Client.Entity.Hero.Hero MainHero(Account a)
        {
            return a.Heroes.FirstOrDefault(o => o.IsPlayer);
        }

        public static int IconOf(Account a)
        {
            var h = MainHero(a);
            var t = h == null ? null : Templates.GetHeroTemplate(h.HeroTemplateId);
            return t == null ? 0 : t.IconId;
        }

        public static int LevelOf(Account a)
        {
            var h = MainHero(a);
            return h == null ? 0 : h.Level;
        }

        public static DateTime NextDay()
        {
            return DateTime.Today.AddDays(1);
        }
    }

    /// <summary>
    /// Achievement records: given at character creation (or when the previous one is received, or
    /// its menu or level opens), advanced by the features' events and rewarded once finished.
    /// </summary>
    public static class Achievements
    {
        static void Write(PacketWriter w, AchievementLog l)
        {
            w.Write(l.TemplateId);
            w.Write(l.TotalCount);
            w.Write((byte)l.Status);
        }

        /// <summary>2205: records added or changed.</summary>
        public static void Update(Account a, IList<AchievementLog> logs)
        {
            if (logs.Count == 0)
                return;
            a.Send(2205, w =>
            {
                w.Write(logs.Count);
                foreach (var l in logs)
                    Write(w, l);
            });
        }

        /// <summary>The template with this id, or null (Templates.GetAchievementTemplate never gives null).</summary>
        static AchievementTemplate Find(int id)
        {
            return Templates.AchievementTemplate.FirstOrDefault(o => o.Id == id);
        }

        static AchievementLog Give(Account a, AchievementTemplate t)
        {
            if (t == null || a.AchievementLogs.ContainsKey(t.Id))
                return null;
            var l = new AchievementLog { TemplateId = t.Id, Template = t, Status = AchievementStatus.Active };
            a.AchievementLogs[t.Id] = l;
            return l;
        }

        /// <summary>
        /// Gives the achievements whose start condition now holds and restarts the day-circle ones
        /// on a new day; returns the records changed.
        /// </summary>
        public static List<AchievementLog> Refresh(Account a)
        {
            var changed = new List<AchievementLog>();
            foreach (var t in Templates.AchievementTemplate)
            {
                bool open = t.ActiveType == ActiveTypes.CreatePlayer
                            || t.ActiveType == ActiveTypes.OpenMenu && a.Menus.Any(m => m.MenuId == t.ActiveParam1 && m.Status != Adventure.Client.Entity.Character.MenuStatus.Close)
                            || t.ActiveType == ActiveTypes.OpenGameLevel && a.Levels.Any(o => o.GameLevelId == t.ActiveParam1);
                var l = open ? Give(a, t) : null;
                if (l != null)
                    changed.Add(l);
            }
            if (a.AchievementDay != DateTime.Today)
            {
                a.AchievementDay = DateTime.Today;
                foreach (var l in a.AchievementLogs.Values.Where(o => o.Template.AchievementType == AchievementTypes.DayCircle || o.Template.AchievementType == AchievementTypes.ManyDayCircle1))
                {
                    l.TotalCount = 0;
                    l.Status = AchievementStatus.Active;
                    changed.Add(l);
                }
            }
            return changed;
        }

        /// <summary>
        /// Adds count to the active records of this condition (condition id 0 matches any id, but
        /// for collect points 0 is Courage) and
        /// finishes those that reach their threshold; the client is told (2205).
        /// </summary>
        public static void Progress(Account a, ConditionTypes type, int conditionId, int count)
        {
            var changed = Refresh(a);
            foreach (var l in a.AchievementLogs.Values)
            {
                var t = l.Template;
                if (l.Status != AchievementStatus.Active || t.ConditionType != type || t.ConditionId != conditionId && (t.ConditionId != 0 || type == ConditionTypes.CollectPoint))
                    continue;
                l.TotalCount += count;
                if (l.TotalCount >= t.ConditionCount)
                    l.Status = AchievementStatus.Finish;
                if (!changed.Contains(l))
                    changed.Add(l);
            }
            Update(a, changed);
        }

        public static RecieveAchievementsResult Recieve(Account a, int templateId)
        {
            Refresh(a);
            AchievementLog l;
            if (!a.AchievementLogs.TryGetValue(templateId, out l))
                return Find(templateId) == null ? RecieveAchievementsResult.NoFind : RecieveAchievementsResult.NoActive;
            switch (l.Status)
            {
                case AchievementStatus.UnActive: return RecieveAchievementsResult.NoActive;
                case AchievementStatus.Active: return RecieveAchievementsResult.NoFinish;
                case AchievementStatus.Receive: return RecieveAchievementsResult.HasRecieve;
            }
            var rewards = FeatureHelpers.RewardsOf(l.Template.RewardIds, l.Template.RewardDescribe);
            if (rewards.Any(o => o.Type == RewardEventType.Item) && Items.IsFull(a))
                return RecieveAchievementsResult.BagFull;
            l.Status = AchievementStatus.Receive;
            var changed = new List<AchievementLog> { l };
            var next = Give(a, Find(l.Template.NextId));
            if (next != null)
                changed.Add(next);
            Update(a, changed);
            Rewards.Give(a, rewards, l.Template.Name);
            return RecieveAchievementsResult.Success;
        }
    }

    class AchievementFeature : IFeature
    {
        public void Register(Server server)
        {
            server.Register(2201, (s, a, r) =>
            {
                Achievements.Refresh(a);
                var today = DateTime.Today;
                s.Send(2202, w =>
                {
                    w.Write(a.AchievementLogs.Count);
                    foreach (var l in a.AchievementLogs.Values)
                    {
                        w.Write(l.TemplateId);
                        w.Write(l.TotalCount);
                        w.Write((byte)l.Status);
                    }
                    w.Write(today.AddDays(1).Ticks);
                    w.Write(today.AddDays(7 - ((int)today.DayOfWeek + 6) % 7).Ticks);
                });
            });
            server.Register(2203, (s, a, r) =>
            {
                var result = Achievements.Recieve(a, r.ReadInt32());
                s.Send(2204, w => w.Write((byte)result));
            });
            server.CharacterCreated.Add(a => Achievements.Refresh(a));
            // The records reach the client at login too: nothing in the client sends 2201.
            server.LoginPushes.Add(s => server.Handlers[2201](s, null));
        }
    }
}

// Stand-in for the game's server: the temple (15xx): heroes offered for honour fragments, refresh, unlock.
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Temples;
using Adventure.Client.Entity.Template.Global;
using DogSE.Client.Core.Net;

namespace GameServer
{
    public partial class Account
    {
        public List<TempleHero> TempleHeroes { get; } = new List<TempleHero>();
        public DateTime TempleNextRefresh { get; set; }
        public int TempleTrades { get; set; }
        public int TempleRefreshes { get; set; }
    }

    /// <summary>
    /// The temple offers one gold (or splash gold), two purple and four blue heroes, renewed every
    /// day or on a paid refresh; a hero costs ten times its honour fragments (hero.csv).
    /// </summary>
    class TempleFeature : IFeature
    {
        Server server;

        public void Register(Server server)
        {
            this.server = server;
            server.Register(1501, (s, a, r) => Sync(a));
            server.Register(1503, Trade);
            server.Register(1505, Unlock);
            server.Register(1507, Refresh);
        }

        void Fill(Account a)
        {
            a.TempleHeroes.Clear();
            foreach (var slot in new[] { QualityType.Gold, QualityType.Purple, QualityType.Purple, QualityType.Blue, QualityType.Blue, QualityType.Blue, QualityType.Blue })
            {
                var pool = Heroes.Pool(o => slot == QualityType.Gold ? o.QualityType >= QualityType.Gold : o.QualityType == slot);
                if (pool.Count == 0)
                    continue;
                var t = pool[server.Random.Next(pool.Count)];
                a.TempleHeroes.Add(new TempleHero { Quality = t.QualityType, HeroTemplateId = t.Id, Cost = Math.Max(1, t.HonorDebris) * 10 });
            }
            a.TempleNextRefresh = DateTime.Today.AddDays(1);
        }

        void Sync(Account a)
        {
            a.RollDay();
            if (DateTime.Now >= a.TempleNextRefresh)
                Fill(a);
            int left = (int)(a.TempleNextRefresh - DateTime.Now).TotalSeconds;
            a.Send(1502, w =>
            {
                w.Write(a.TempleHeroes.Count);
                foreach (var h in a.TempleHeroes)
                {
                    w.Write((byte)h.Quality);
                    w.Write(h.HeroTemplateId);
                    w.Write(h.Cost);
                    w.Write(h.IsTrade);
                }
                w.Write(left);
                w.Write(a.TempleTrades);
                w.Write(a.TempleRefreshes);
            });
        }

        /// <summary>Daily trades: the VIP row's count, as the game's temple form counts them.</summary>
        void Trade(Session s, Account a, PacketReader r)
        {
            int templateId = r.ReadInt32();
            a.RollDay();
            var h = a.TempleHeroes.FirstOrDefault(o => o.HeroTemplateId == templateId);
            var result = TradeTempleHeroResult.Success;
            if (h == null)
                result = TradeTempleHeroResult.NoFindHero;
            else if (h.IsTrade)
                result = TradeTempleHeroResult.IsTrade;
            else if (a.TempleTrades >= a.Vip.DayofTradeTempleHero)
                result = TradeTempleHeroResult.NotTradeNum;
            else if (!a.TakeRes(ResourceType.Fragment, h.Cost))
                result = TradeTempleHeroResult.LessRes;
            else
            {
                h.IsTrade = true;
                a.TempleTrades++;
                Heroes.Sync(a, SyncHeroType.Add, new[] { Heroes.Create(a, templateId, false, null) });
            }
            s.Send(1504, w => { w.Write((byte)result); w.Write(templateId); });
        }

        static void Unlock(Session s, Account a, PacketReader r)
        {
            var result = UnlockTempleResult.Success;
            if (a.IsMenuOpen(MenuTypes.Temple))
                result = UnlockTempleResult.Fail;
            else if (!a.TakeRes(ResourceType.Money, GlobalTemplate.Temple.UnlockCost))
                result = UnlockTempleResult.LessRes;
            s.Send(1506, w => w.Write((byte)result));
            if (result == UnlockTempleResult.Success)
                a.UnlockMenu((int)MenuTypes.Temple);
        }

        /// <summary>A refresh costs the ingot price of today's refresh count (global temple table).</summary>
        void Refresh(Session s, Account a, PacketReader r)
        {
            r.ReadInt32();
            a.RollDay();
            var prices = GlobalTemplate.Temple.RefreshTempleIngot;
            int price = prices.Length == 0 ? 0 : prices[Math.Min(a.TempleRefreshes, prices.Length - 1)];
            var result = a.TakeRes(ResourceType.Ingot, price) ? RefreshTempleResult.Success : RefreshTempleResult.LessIngot;
            if (result == RefreshTempleResult.Success)
            {
                a.TempleRefreshes++;
                Fill(a);
            }
            bool splash = a.TempleHeroes.Any(o => o.Quality == QualityType.SplashGold);
            s.Send(1508, w => { w.Write((byte)result); w.Write(splash); });
            if (result == RefreshTempleResult.Success)
                Sync(a);
        }
    }
}

// Stand-in for the game's server: player (14xx): food and strength, menus, guides, gold cheats, rename, clicks.
using System;
using System.Linq;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Item;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Entity.UserGuids;
using DogSE.Client.Core.Net;

namespace GameServer
{
    class PlayerFeature : IFeature
    {
        /// <summary>Clicks between two click rewards (one ingot each).</summary>
        const int ClickStep = 100;

        Server server;

        public void Register(Server server)
        {
            this.server = server;
            server.Register(1401, EatFood);
            server.Register(1408, (s, a, r) =>
            {
                var food = Food(r.ReadInt32());
                var status = food == null ? IsHaveEatFoodStatus.NoFindFood : EatenToday(a, food.Id) ? IsHaveEatFoodStatus.Yes : IsHaveEatFoodStatus.No;
                s.Send(1409, w => w.Write((byte)status));
            });
            server.Register(1406, BuyFood);
            server.Register(1410, (s, a, r) => s.Send(1411, w =>
            {
                w.Write(a.EatenFoods.Count);
                foreach (var k in a.EatenFoods.Keys)
                    w.Write(k);
                w.Write(a.EatenFoods.Count);
                foreach (var v in a.EatenFoods.Values)
                    w.Write(v.Ticks);
            }));
            server.Register(1414, (s, a, r) =>
            {
                var type = (UserGuidTypes)r.ReadByte();
                var g = a.Guides.FirstOrDefault(o => o.GuidType == type);
                if (g == null)
                    a.Guides.Add(g = new GuidRecord { GuidType = type });
                g.TriggerCount++;
            });
            server.Register(1424, (s, a, r) =>
            {
                int id = r.ReadByte();
                var m = a.Menus.FirstOrDefault(o => o.MenuId == id);
                if (m != null && m.Status == MenuStatus.New)
                    m.Status = MenuStatus.Open;
            });
            server.Register(1430, GoldByIngot);
            server.Register(1432, Rename);
            server.Register(1434, Click);
            server.CharacterCreated.Add(a =>
            {
                foreach (var t in Templates.MenuTemplate)
                    a.Menus.Add(new MenuStatusItem { MenuId = t.MenuId, Status = t.IsUnlock ? MenuStatus.Open : MenuStatus.Close });
            });
            server.LoginPushes.Add(s =>
            {
                var a = s.Account;
                var menus = a.Menus;
                s.Send(1412, w =>
                {
                    w.Write(menus.Count);
                    foreach (var m in menus)
                    {
                        w.Write(m.MenuId);
                        w.Write((byte)m.Status);
                    }
                });
                SendGuides(s, a);
                s.Send(1416, w =>
                {
                    w.Write(a.BuyRecords.Count);
                    foreach (var b in a.BuyRecords)
                    {
                        w.Write(b.ShopId);
                        w.Write(b.BuyDate.Ticks);
                        w.Write(b.BuyCount);
                    }
                });
                s.Send(1415, w => w.Write(a.GameBoxTop));
                s.Send(1435, w => { w.Write(a.ClickCount); w.Write(NextClick(a.ClickCount)); w.Write((byte)SyncType.First); });
            });
        }

        /// <summary>1413: the guide records (type, times triggered).</summary>
        internal static void SendGuides(Session s, Account a)
        {
            s.Send(1413, w =>
            {
                w.Write(a.Guides.Count);
                foreach (var g in a.Guides)
                {
                    w.Write((byte)g.GuidType);
                    w.Write(g.TriggerCount);
                }
            });
        }

        static FoodTemplate Food(int id)
        {
            return Templates.Food.FirstOrDefault(o => o.Id == id);
        }

        static bool EatenToday(Account a, int foodId)
        {
            DateTime t;
            return a.EatenFoods.TryGetValue(foodId, out t) && t.Date == DateTime.Today;
        }

        /// <summary>
        /// Eating counts the adventure time so far (strength spent), then takes one of the food resource and restores its strength up to the maximum; it is
        /// refused above the "highest strength for staple food" and, for once-a-day food, after
        /// today's meal. Food with HP adds it to the player's hero.
        /// </summary>
        static void EatFood(Session s, Account a, PacketReader r)
        {
            var food = Food(r.ReadInt32());
            Adventures.Advance(a);
            var result = EatFoodResult.Success;
            if (food == null || a.GetRes(food.Id) < 1)
                result = EatFoodResult.NotFindItem;
            else if (food.IsOnceEveryday && EatenToday(a, food.Id))
                result = EatFoodResult.HasEatToday;
            else if (a.Strength > GlobalTemplate.Player.CanEatMaxStrength)
                result = EatFoodResult.CanNotEat;
            else
            {
                a.TakeRes(food.Id, 1);
                a.Strength = Math.Min(GlobalTemplate.Player.MaxStrength, a.Strength + food.AddActive);
                a.EatenFoods[food.Id] = DateTime.Now;
                var p = a.Heroes.FirstOrDefault(o => o.IsPlayer);
                if (food.AddHP > 0 && p != null)
                {
                    p.ItemHP += food.AddHP;
                    Heroes.Recalc(p);
                    Heroes.Sync(a, SyncHeroType.Update, new[] { p });
                    a.Send(1120, w => { w.Write((byte)AddHpType.Food); w.Write(p.HeroId); w.Write(food.AddHP); });
                }
            }
            s.Send(1402, w => { w.Write((byte)result); w.Write(a.Strength); });
        }

        static void BuyFood(Session s, Account a, PacketReader r)
        {
            var food = Food(r.ReadInt32());
            int num = r.ReadInt32();
            var result = BuyFoodResult.Success;
            if (food == null)
                result = BuyFoodResult.NotFindFood;
            else if (food.ShopPrice <= 0)
                result = BuyFoodResult.CanNotBuy;
            else if (num < 1)
                result = BuyFoodResult.Fail;
            else if (!a.TakeRes(ResourceType.Ingot, food.ShopPrice * num))
                result = BuyFoodResult.LessIngot;
            else
                a.AddRes(food.Id, num);
            s.Send(1407, w => w.Write((byte)result));
        }

        /// <summary>
        /// Gold cheat, as the game's form shows it: today's n-th use (up to the VIP row's count) costs
        /// the n-th ingot price and pays (base + level step x (highest level id - 1)) x (1 + use
        /// ratio x n) money, doubled on a one-in-five crit.
        /// </summary>
        void GoldByIngot(Session s, Account a, PacketReader r)
        {
            a.RollDay();
            var g = GlobalTemplate.IncreaseGoldCheats;
            var prices = g.ignotNeedNumList;
            int price = prices.Length == 0 ? 0 : prices[Math.Min(a.GoldCheatsToday, prices.Length - 1)];
            var result = IncreaseGoldCheatsResult.Success;
            int crit = 1, gold = 0;
            if (a.GoldCheatsToday >= a.Vip.DayofIncreaseGoldCheats)
                result = IncreaseGoldCheatsResult.BuyNumIsUpperLimite;
            else if (!a.TakeRes(ResourceType.Ingot, price))
                result = IncreaseGoldCheatsResult.NoIngot;
            else
            {
                int maxLevel = a.Levels.Count == 0 ? 1 : a.Levels.Max(o => o.GameLevelId);
                gold = (int)((g.BaseGold + g.GameLevelUpgrade * (maxLevel - 1)) * (1 + g.UsesNumUpgrade * a.GoldCheatsToday));
                if (server.Random.Next(5) == 0)
                {
                    crit = 2;
                    result = IncreaseGoldCheatsResult.Success_GoldGrit;
                }
                gold *= crit;
                a.GoldCheatsToday++;
                a.AddRes(ResourceType.Money, gold);
            }
            s.Send(1431, w => { w.Write((byte)result); w.Write(a.GoldCheatsToday); w.Write(crit); w.Write(gold); });
        }

        static void Rename(Session s, Account a, PacketReader r)
        {
            var name = r.ReadUTF8String();
            var check = Names.Check(s.Server, name);
            var result = RenameResultType.Success;
            if (check == Adventure.Client.Entity.Login.CraetePlayerResult.NameExists)
                result = RenameResultType.NameIsExists;
            else if (check == Adventure.Client.Entity.Login.CraetePlayerResult.NameToLong)
                result = RenameResultType.NameToLong;
            else if (check != Adventure.Client.Entity.Login.CraetePlayerResult.Success)
                result = RenameResultType.NameIllegal;
            else if (!a.TakeRes(ResourceType.Ingot, GlobalTemplate.Game.ReNameNeedIngot))
                result = RenameResultType.LessIgnot;
            else
            {
                a.PlayerName = name;
                var p = a.Heroes.FirstOrDefault(o => o.IsPlayer);
                if (p != null)
                    p.Name = name;
            }
            s.Send(1433, w => { w.Write((byte)result); w.WriteUTF8Null(result == RenameResultType.Success ? name : ""); });
        }

        static int NextClick(int count)
        {
            return (count / ClickStep + 1) * ClickStep;
        }

        /// <summary>Each click is one money (the client has added it already); every hundredth pays one ingot.</summary>
        static void Click(Session s, Account a, PacketReader r)
        {
            int count = r.ReadInt32();
            if (count < a.ClickCount)
                count = a.ClickCount;
            int bonus = count / ClickStep - a.ClickCount / ClickStep;
            a.Money += count - a.ClickCount;
            a.ClickCount = count;
            if (bonus > 0)
                a.AddRes(ResourceType.Ingot, bonus);
            s.Send(1436, w =>
            {
                w.Write(NextClick(count));
                w.Write(bonus > 0 ? ResourceType.Ingot : 0);
                w.Write(bonus);
            });
        }
    }
}

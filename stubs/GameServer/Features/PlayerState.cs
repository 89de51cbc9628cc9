// Stand-in for the game's server: part-1 state of an account (resources, heroes, bag, levels, menus) and
// the resource changes that also update the client.
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.UserGuids;
using HeroEntity = Adventure.Client.Entity.Hero.Hero;

namespace GameServer
{
    public partial class Account
    {
        public int Money { get; set; }
        public int Ingot { get; set; }
        public int Fragment { get; set; }
        public int Statue { get; set; }
        public int Strength { get; set; }
        public int Detonator { get; set; }
        public int MiningToolkit { get; set; }
        /// <summary>Ores (100-150), foods (200-250) and badges (300-350) by resource id.</summary>
        public Dictionary<int, int> OtherRes { get; } = new Dictionary<int, int>();
        public List<int> UnlockResIds { get; } = new List<int>();

        public List<HeroEntity> Heroes { get; } = new List<HeroEntity>();
        public int LastHeroId { get; set; }
        public int MaxWorker { get; set; }
        public DateTime NextFreeIngotEmploy { get; set; }

        public List<Adventure.Client.Entity.Character.GameItem> Items { get; } = new List<Adventure.Client.Entity.Character.GameItem>();
        public int LastItemId { get; set; }
        public int BagMax { get; set; }
        public int BagUnlockLevel { get; set; }
        public Dictionary<int, DateTime> UsedItems { get; } = new Dictionary<int, DateTime>();

        public List<GameLevel> Levels { get; } = new List<GameLevel>();
        public int CurrentLevelId { get; set; }
        /// <summary>Time up to which the current level's progress has been counted.</summary>
        public DateTime LevelRefresh { get; set; }
        public int SpeedAdventureCount { get; set; }
        public DateTime FightCoolingUntil { get; set; }
        public int GameBoxTop { get; set; }

        public List<MenuStatusItem> Menus { get; } = new List<MenuStatusItem>();
        public List<GuidRecord> Guides { get; } = new List<GuidRecord>();
        public List<ShopBuyRecord> BuyRecords { get; } = new List<ShopBuyRecord>();
        public Dictionary<int, DateTime> EatenFoods { get; } = new Dictionary<int, DateTime>();
        public int ClickCount { get; set; }
        public int GoldCheatsToday { get; set; }
        /// <summary>Rewards waiting for GetGeneralReward (1701).</summary>
        public List<ViewReward> PendingRewards { get; } = new List<ViewReward>();

        DateTime day;

        /// <summary>Resets the daily counters when the date has changed.</summary>
        public void RollDay()
        {
            if (day == DateTime.Today)
                return;
            day = DateTime.Today;
            SpeedAdventureCount = 0;
            GoldCheatsToday = 0;
            TempleTrades = 0;
            TempleRefreshes = 0;
        }

        public VipLevelTemplate Vip
        {
            get { return Templates.GetVipLevelTemplate(VipLevel) ?? new VipLevelTemplate(); }
        }

        public int GetRes(int resId)
        {
            int n;
            switch (resId)
            {
                case ResourceType.Money:
                    if (Session != null)
                        Adventures.Advance(this); // the gold the level has paid by now, as the client counts it
                    return Money;
                case ResourceType.Ingot: return Ingot;
                case ResourceType.Fragment: return Fragment;
                case ResourceType.Strength: return Strength;
                case ResourceType.Statue: return Statue;
                case ResourceType.Detonator: return Detonator;
                case ResourceType.MiningToolkit: return MiningToolkit;
                default: return OtherRes.TryGetValue(resId, out n) ? n : 0;
            }
        }

        /// <summary>Sets a resource and sends it: 1404 for strength, 1305 for the rest.</summary>
        public void SetRes(int resId, int value)
        {
            switch (resId)
            {
                case ResourceType.Money: Money = value; break;
                case ResourceType.Ingot: Ingot = value; break;
                case ResourceType.Fragment: Fragment = value; break;
                case ResourceType.Strength: Strength = value; break;
                case ResourceType.Statue: Statue = value; break;
                case ResourceType.Detonator: Detonator = value; break;
                case ResourceType.MiningToolkit: MiningToolkit = value; break;
                default: OtherRes[resId] = value; break;
            }
            if ((resId == ResourceType.Statue || resId >= ResourceType.OreMin && resId <= ResourceType.OreMax) && !UnlockResIds.Contains(resId))
                UnlockResIds.Add(resId);
            if (resId == ResourceType.Strength)
                Send(1404, w => w.Write(value));
            else
                Send(1305, w => { w.Write(resId); w.Write(value); });
        }

        public void AddRes(int resId, int num)
        {
            if (num != 0)
                SetRes(resId, GetRes(resId) + num);
        }

        /// <summary>Takes num of a resource when there is enough; false otherwise.</summary>
        public bool TakeRes(int resId, int num)
        {
            if (num < 0 || GetRes(resId) < num)
                return false;
            AddRes(resId, -num);
            return true;
        }

        /// <summary>True when every resource of the parallel lists is there.</summary>
        public bool HasRes(IList<int> resIds, IList<int> nums)
        {
            for (int i = 0; i < resIds.Count; i++)
                if (GetRes(resIds[i]) < (i < nums.Count ? nums[i] : 0))
                    return false;
            return true;
        }

        public void TakeRes(IList<int> resIds, IList<int> nums)
        {
            for (int i = 0; i < resIds.Count && i < nums.Count; i++)
                AddRes(resIds[i], -nums[i]);
        }

        public bool IsMenuOpen(MenuTypes type)
        {
            var m = Menus.FirstOrDefault(o => o.MenuId == (int)type);
            return m != null && m.Status != MenuStatus.Close;
        }

        /// <summary>Opens a closed menu and tells the client (1403).</summary>
        public void UnlockMenu(int menuId)
        {
            var m = Menus.FirstOrDefault(o => o.MenuId == menuId);
            if (m != null && m.Status != MenuStatus.Close)
                return;
            if (m == null)
                Menus.Add(m = new MenuStatusItem { MenuId = menuId });
            m.Status = MenuStatus.New;
            Send(1403, w => w.Write(menuId));
        }
    }
}

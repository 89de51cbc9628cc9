/*
 * Holds the client's game configuration tables as process-wide static lists, plus id-keyed
 * dictionaries built from them. InitTemplate fills every list from CSV text read through an
 * ITemplateResource and builds the matching maps. It also links derived data between tables:
 * events are attached to game levels, spells to combination spells, and shop prices to items and
 * food. The Get* lookups rely on those maps, so most of them only work after InitTemplate has run.
 * On a missing id, depending on the method, a lookup returns null, returns a new default object,
 * or throws KeyNotFoundException from a dictionary indexer.
 */
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Logic.Entity.Template.Fight;
using Adventure.Client.Entity.Template.Fight;
using Adventure.CLient.Entity.Template.Fight;
using DogSE.Library.Log;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Template.GameActive;
using System;

namespace Adventure.Client.Entity.Template
{
    /// <summary>
    /// All members are static, so a table loaded here is shared by every caller. Calling
    /// InitTemplate again reloads the tables in place.
    /// </summary>
    public static class Templates
    {
        /// <summary>
        /// Set by InitTemplate once every CSV table is loaded, but before the invite-friend rows
        /// are built from the global settings.
        /// </summary>
        public static bool IsDataLoaded = false;

        public static int TenMillion = 10000000;

        /// <summary>
        /// Creates every list empty, so code that reads a table before InitTemplate sees an empty
        /// list instead of null. The dictionaries and InviteOutGameFriendTemplates are not created
        /// here and stay null until InitTemplate runs.
        /// </summary>
        static Templates()
        {
            GameLevels = new List<GameLevelTemplate>();
            HeroLevels = new List<HeroLevelTemplate>();
            Items = new List<ItemTemplate>();
            Food = new List<FoodTemplate>();
            GlobalData = new List<Client.Entity.Template.Global.GlobalData>();
            Spells = new List<Spell>();
            CombinationSpells = new List<CombinationSpell>();
            Heros = new List<Client.Logic.Entity.Template.Fight.Hero>();
            Resouces = new List<ResouceTemplate>();
            AwakeCosts = new List<AwakeCost>();
            WeaponCost = new List<UpgradeWeaponCost>();
            ArtifactSeals = new List<ArtifactSeal>();
            Artifacts = new List<ArtifactTemplate>();
            UpgradeArtifactCost = new List<UpgradeArtifactCost>();
            BagCost = new List<UnLockBagCost>();
            TileTemplates = new List<TileTemplate>();
            MapLayerTemplates = new List<MapLayerTemplate>();
            BossTemplate = new List<BossTemplate>();
            ShopTemplate = new List<ShopTemplate>();
            ProjectTypeTemplate = new List<ProjectTypeTemplate>();
            AchievementTemplate = new List<AchievementTemplate>();
            UserGuidTemplate = new List<UserGuidTemplate>();
            MenuTemplate = new List<MenuTemplate>();
            HerosViewTemplate = new List<HerosViewTemplate>();
            MiningPickTemplate = new List<MiningPickTemplate>();
            RechargeTemplate = new List<RechargeTemplate>();
            ActiveTemplate = new List<ActiveTemplate>();
            VipLevelTemplate = new List<VipLevelTemplate>();
            FriendInviteRewards = new List<FriendInviteRewardTemplate>();
            FSRankRewardTemplates = new List<FSRankRewardTemplate>();
            GameRiftLevels = new List<RiftTemplate>();
            GameRiftEvents = new List<RiftEventTemplate>();
            SceneMap = new List<SceneTemplate>();
        }

        public static List<GameLevelTemplate> GameLevels { get; private set; }
        public static List<RiftTemplate> GameRiftLevels { get; private set; }
        public static List<RiftEventTemplate> GameRiftEvents { get; private set; }
        public static List<SceneTemplate> SceneMap { get; private set; }
        public static List<HeroLevelTemplate> HeroLevels { get; private set; }
        public static List<ItemTemplate> Items { get; private set; }

        /// <summary>
        /// Unlike most lists, this one and Resouces are replaced with new list objects during
        /// loading, so a reference taken before InitTemplate points at the old, empty list.
        /// </summary>
        public static List<FoodTemplate> Food { get; private set; }

        internal static List<Client.Entity.Template.Global.GlobalData> GlobalData { get; private set; }
        public static List<Spell> Spells { get; private set; }
        public static List<CombinationSpell> CombinationSpells { get; private set; }
        public static List<Client.Logic.Entity.Template.Fight.Hero> Heros { get; private set; }
        /// <summary>
        /// Filled from every row of Resouce.csv, which is deserialized as FoodTemplate and then
        /// cast to its ResouceTemplate base.
        /// </summary>
        public static List<ResouceTemplate> Resouces { get; private set; }
        public static List<AwakeCost> AwakeCosts { get; private set; }
        public static List<UpgradeWeaponCost> WeaponCost { get; private set; }

        public static List<ArtifactSeal> ArtifactSeals { get; private set; }
        public static List<ArtifactTemplate> Artifacts { get; private set; }
        public static List<UpgradeArtifactCost> UpgradeArtifactCost { get; private set; }
        public static List<UnLockBagCost> BagCost { get; private set; }
        /// <summary>
        /// 地图块数据 *.csv
        /// </summary>
        public static List<TileTemplate> TileTemplates { get; private set; }

        /// <summary>
        /// 地图块数据 *.csv 读取后的map
        /// </summary>
        static Dictionary<int, TileTemplate> tileTemplatesMap { get; set; }

        /// <summary>
        /// 地图配置 *.csv
        /// </summary>
        public static List<MapLayerTemplate> MapLayerTemplates { get; private set; }

        /// <summary>
        /// 地图配置 *.csv 读取后的map
        /// </summary>
        static Dictionary<int, MapLayerTemplate> mapLayerTemplatesMap { get; set; }
        /// <summary>
        /// boss信息
        /// </summary>
        public static List<BossTemplate> BossTemplate { get; private set; }

        /// <summary>
        /// map 模版
        /// </summary>
        static Dictionary<int, BossTemplate> bossTemplateMap { get; set; }
        /// <summary>
        /// 商店信息
        /// </summary>
        public static List<ShopTemplate> ShopTemplate { get; private set; }

        /// <summary>
        /// map
        /// </summary>
        static Dictionary<int, ShopTemplate> shopTemplateMap { get; set; }

        public static List<ProjectTypeTemplate> ProjectTypeTemplate { get; private set; }

        static Dictionary<int, ProjectTypeTemplate> projectTypeTemplateMap { get; set; }

        /// <summary>
        /// 成就数据
        /// </summary>
        public static List<AchievementTemplate> AchievementTemplate { get; private set; }
        /// <summary>
        ///  成就模版map
        /// </summary>
        static Dictionary<int, AchievementTemplate> achievementTemplateMap { get; set; }
        /// <summary>
        /// 引导模版
        /// </summary>
        public static List<UserGuidTemplate> UserGuidTemplate { get; private set; }
        /// <summary>
        /// 引导模版map
        /// </summary>
        static Dictionary<int, UserGuidTemplate> userGuidTemplateMap { get; set; }
        /// <summary>
        /// 菜单模版
        /// </summary>
        public static List<MenuTemplate> MenuTemplate { get; private set; }
        /// <summary>
        /// 菜单模版map
        /// </summary>
        static Dictionary<int, MenuTemplate> menuTemplateMap { get; set; }
        /// <summary>
        /// 玩家出手登场模版
        /// </summary>
        public static List<HerosViewTemplate> HerosViewTemplate { get; private set; }
        /// <summary>
        /// 玩家出手登场模版Map
        /// </summary>
        static Dictionary<int, HerosViewTemplate> herosViewTemplate { get; set; }
        /// <summary>
        /// 充值模版
        /// </summary>
        public static List<RechargeTemplate> RechargeTemplate { get; private set; }
        /// <summary>
        /// 充值数据map
        /// </summary>
        static Dictionary<int, RechargeTemplate> rechargeTemplate { get; set; }
        /// <summary>
        /// 活动
        /// </summary>
        public static List<ActiveTemplate> ActiveTemplate { get; private set; }
        /// <summary>
        /// 活动map
        /// </summary>
        static Dictionary<int, ActiveTemplate> activeTemplateMap { get; set; }
        /// <summary>
        /// 挖矿矿镐
        /// </summary>
        public static List<MiningPickTemplate> MiningPickTemplate { get; private set; }
        /// <summary>
        /// 挖矿矿镐Map
        /// </summary>
        static Dictionary<int, MiningPickTemplate> miningPickTemplateMap { get; set; }
        /// <summary>
        /// vip
        /// </summary>
        public static List<VipLevelTemplate> VipLevelTemplate { get; private set; }
        /// <summary>
        /// vip
        /// </summary>
        static Dictionary<int, VipLevelTemplate> vipLevelTemplateMap { get; set; }
        /// <summary>
        /// 邀请好友奖励领取
        /// </summary>
        public static List<FriendInviteRewardTemplate> FriendInviteRewards { get; private set; }

        public static List<FSRankRewardTemplate> FSRankRewardTemplates{get;private set;}
        /// <summary>
        /// Built at the end of InitTemplate from two string lists in GlobalTemplate.GameActive. It
        /// is null before InitTemplate.
        /// </summary>
        public static InviteOutGameFriendTemplate[] InviteOutGameFriendTemplates { get; private set; }

        /// <summary>
        /// Looks up a resource or food template by id through resMap. When the id is unknown, it
        /// logs an error and returns a new empty ResouceTemplate instead of null.
        /// </summary>
        public static IResouceTemplate GetResouceTemplate(int resId)
        {
            // The map is built on the first call from whatever Resouces and Food hold at that
            // moment, and InitTemplate never resets it. Food rows are also in Resouces, so the
            // second ForEach rewrites the same ids with the same objects.
            if (resMap == null)
            {
                resMap = new Dictionary<int, IResouceTemplate>();
                Resouces.ForEach(o => resMap[o.Id] = o);
                Food.ForEach(o => resMap[o.Id] = o);
            }
            IResouceTemplate reso;

            if (resMap.TryGetValue(resId, out reso))
                return reso;

            reso = new ResouceTemplate();

            Logs.Error("Not find resouce template by resid. resid={0}", resId);
            return reso;
        }

        /// <summary>
        /// A linear scan of Items; returns null when no item has the id.
        /// </summary>
        public static ItemTemplate GetItemTemplate(int itemTemplateId)
        {
            return Items.FirstOrDefault(o => o.Id == itemTemplateId);
        }

        /// <summary>
        /// Loads one table. The ".csv" name is turned into a ".zip" name before it is read, so
        /// "Item.csv" is read as "Item.zip". The text is then deserialized into an array of T.
        /// </summary>
        private static void InitCSVFromFile<T>(List<T> list, string fileName) where T : class, new()
        {
            fileName = fileName.Replace(".csv", ".zip");
            string txt = reader.ReadFromFile(fileName);
            T[] a = DogSE.Library.Serialize.CSVSerializeUtil.CSVDeserialize<T>(txt);

            // Clearing and refilling keeps the caller's list object, so the public properties that
            // are loaded this way keep the same instance across reloads.
            list.Clear();
            list.AddRange(a);
        }

        /// <summary>
        /// Set by InitTemplate and used by InitCSVFromFile, so InitCSVFromFile only works once
        /// InitTemplate has assigned it.
        /// </summary>
        private static ITemplateResource reader = null;
        static Dictionary<int, IResouceTemplate> resMap = null;
        /// <summary>
        /// Loads all tables in a fixed order. This order matters: game events need GameLevels,
        /// CombinationSpells need Spells, and the price refresh needs Food, Items and the shop map.
        /// Passing null uses a new TemplateResource as the reader.
        /// </summary>
        public static void InitTemplate(ITemplateResource r = null)
        {
            if (r == null)
                r = new TemplateResource();

            reader = r;

            //gamelevel
            InitCSVFromFile(GameLevels, "GameLevel.csv");
            // The game-level map is keyed by Id. As with every ToMap call, a duplicate key is
            // logged at Debug level and the later row replaces the earlier one.
            gamelevemMap = GameLevels.ToMap(o => o.Id);
            // event
            List<GameLevelEvent> events = new List<GameLevelEvent>();
            InitCSVFromFile(events, "GameLevelEvent.csv");
            // A local lookup only, used to resolve each level's EvnetIds into event objects; it is
            // not kept after loading.
            Dictionary<int, GameLevelEvent>  eventMap = events.ToMap(o => o.Id);
            foreach (var o in GameLevels)
            {
                // A level with no event ids is logged and skipped, so its Events field keeps
                // whatever value it already had.
                if (o.EvnetIds == null || o.EvnetIds.Count==0)
                {
                    Logs.Error("关卡 {0} 没有配置事件数据", o.Id);
                    continue;
                }
                List<GameLevelEvent> temp = new List<GameLevelEvent>();
                foreach (var eventId in o.EvnetIds)
                {
                    GameLevelEvent le;
                    if (eventMap.TryGetValue(eventId, out le))
                        temp.Add(le);
                    else
                        Logs.Error(string.Format("关卡 {0} 没找到时间 {1}",o.Id,eventId));
                }
                // Unknown event ids are logged and left out. For example, EvnetIds [3, 7] with
                // only event 3 in the file gives Events a single entry.
                o.Events = temp.ToArray();
            }


            //種族闖關
            InitCSVFromFile(GameRiftLevels, "Rift.csv");
            gameRiftMap = GameRiftLevels.ToMap(o => o.Id);

            //王国征服內部的事件
            InitCSVFromFile(GameRiftEvents, "RiftEvent.csv");
            gameRiftEventMap = GameRiftEvents.ToMap(o => o.Id);

            InitCSVFromFile(SceneMap, "Scene.csv");


            // GlobalData is read directly by its ".zip" name rather than through InitCSVFromFile,
            // but it also clears and refills the existing list.
            string txt = reader.ReadFromFile("GlobalData.zip");
            Client.Entity.Template.Global.GlobalData[] gd = DogSE.Library.Serialize.CSVSerializeUtil.CSVDeserialize<Client.Entity.Template.Global.GlobalData>(txt);
            GlobalData.Clear();
            GlobalData.AddRange(gd);
            // Runs right after GlobalData is refilled, before the remaining tables are loaded.
            Client.Entity.Template.Global.KeyValueConfigManger.ReloadData();

            InitCSVFromFile(Spells, "spell.csv");
            InitCSVFromFile(CombinationSpells, "CombinationSpell.csv");
            // Spells must already be loaded here. A missing spell leaves o.Spell null and logs an
            // error.
            CombinationSpells.ForEach((o) =>
            {
                o.Spell = GetSpellTemplate(o.SpellId);
                if (o.Spell == null)
                    Logs.Error(string.Format("CombinationSpell({0}) not find spell({1}) entity", o.Id, o.SpellId));
            });
            InitCSVFromFile(Items, "Item.csv");
            //load hero 
            InitCSVFromFile(Heros, "hero.csv");
            InitCSVFromFile(HeroLevels, "HeroLevel.csv");
            InitCSVFromFile(AwakeCosts, "AwakeCost.csv");

            Logs.Info("hero template count {0}", Heros.Count);
            //source
            List<FoodTemplate> types = new List<FoodTemplate>();
            // Every row of Resouce.csv is read as a FoodTemplate, so one file supplies both
            // Resouces and Food.
            InitCSVFromFile(types, "Resouce.csv");
            Resouces = types.Cast<ResouceTemplate>().ToList();
            // Food keeps only ids from 200 to 250 inclusive. Id 200 and id 250 are in, 199 and 251
            // are out; the same objects also stay in Resouces.
            Food = types.Where(o => o.Id >= 200 && o.Id <= 250).ToList();
            
            InitCSVFromFile(WeaponCost, "UpgradeWeaponCost.csv");
            InitCSVFromFile(UpgradeArtifactCost, "UpgradeArtifactCost.csv");
            InitCSVFromFile(Artifacts, "Artifact.csv");
            InitCSVFromFile(ArtifactSeals, "ArtifactSeal.csv");
            InitCSVFromFile(BagCost, "UnLockBagCost.csv");
            InitCSVFromFile(TileTemplates, "Tile.csv");
            // Tiles are keyed by TypeId, not by a row id.
            tileTemplatesMap = TileTemplates.ToMap(o => o.TypeId);

            InitCSVFromFile(MapLayerTemplates, "MapLayer.csv");
            mapLayerTemplatesMap = MapLayerTemplates.ToMap(o => o.LayerId);

            InitCSVFromFile(BossTemplate, "Boss.csv");
            bossTemplateMap = BossTemplate.ToMap(o => o.BossId);

            InitCSVFromFile(ShopTemplate, "Shop.csv");
            // This map must exist before the price refresh below, because GetShopTemplate returns
            // null while the map is null.
            shopTemplateMap = ShopTemplate.ToMap(o => o.Id);

            // 刷新一下道具商店价格
            foreach (FoodTemplate itemTmp in Food)
            {
                // A ShopId of 0 or below means no shop row is looked up and the food price is left
                // unchanged.
                if (itemTmp.ShopId > 0)
                {
                    ShopTemplate shopTmp = GetShopTemplate(itemTmp.ShopId);
                    if (shopTmp != null)
                    {
                        // For food, the shop price is copied only when the shop row is marked
                        // IsInShop; items in the next loop take the price without that check.
                        if (shopTmp.IsInShop)
                        {
                            itemTmp.ShopPrice = shopTmp.ShopPrice;
                        }

                    }

                }

            }

            // 刷新一下道具商店价格
            foreach (ItemTemplate itemTmp in Items)
            {
                if (itemTmp.ShopId > 0)
                {
                    ShopTemplate shopTmp = GetShopTemplate(itemTmp.ShopId);
                    if (shopTmp != null)
                    {
                        itemTmp.ShopPrice = shopTmp.ShopPrice;
                    }

                }

            }

            InitCSVFromFile(ProjectTypeTemplate, "ProjectType.csv");
            // Project types are keyed by ProjectId, menus by MenuId, hero views by OutFightIndex,
            // mining picks by Level and VIP rows by VipLevel, so their getters expect those values
            // rather than a row id.
            projectTypeTemplateMap = ProjectTypeTemplate.ToMap(o => o.ProjectId);

            InitCSVFromFile(AchievementTemplate, "achievementAward.csv");
            achievementTemplateMap = AchievementTemplate.ToMap(o => o.Id);

            InitCSVFromFile(UserGuidTemplate, "userGuid.csv");
            userGuidTemplateMap = UserGuidTemplate.ToMap(o => o.Id);

            InitCSVFromFile(MenuTemplate, "Menus.csv");
            menuTemplateMap = MenuTemplate.ToMap(o => o.MenuId);

            InitCSVFromFile(HerosViewTemplate, "herosView.csv");
            herosViewTemplate = HerosViewTemplate.ToMap(o => o.OutFightIndex);


            InitCSVFromFile(MiningPickTemplate, "MiningPick.csv");
            miningPickTemplateMap = MiningPickTemplate.ToMap(o => o.Level);

            InitCSVFromFile(RechargeTemplate, "Recharge.csv");
            //按照设定顺序排序
            RechargeTemplate = RechargeTemplate.OrderBy(o => o.OrderId).ToList();
            // The list is re-sorted by OrderId into a new list object before the map is built. The
            // map is still keyed by Id, while the list order follows OrderId.
            rechargeTemplate = RechargeTemplate.ToMap(o => o.Id);

            InitCSVFromFile(ActiveTemplate, "GameActive.csv");
            activeTemplateMap = ActiveTemplate.ToMap(o => o.Id);

            InitCSVFromFile(VipLevelTemplate, "viplevel.csv");
            vipLevelTemplateMap = VipLevelTemplate.ToMap(o => o.VipLevel);

            InitCSVFromFile(FriendInviteRewards, "FriendInviteReward.csv");

            InitCSVFromFile(FSRankRewardTemplates, "fsrankreward.csv");

            // Set before the invite rows are parsed, so it is already true if that parsing throws.
            IsDataLoaded = true;
            List<InviteOutGameFriendTemplate> list = new List<InviteOutGameFriendTemplate>();
            // Each entry is split on either a full-width or an ASCII colon. For example "5:100"
            // gives PlayerNum 5 and AddIngot 100; int.Parse throws on a part that is not a number.
            foreach (string item in GlobalTemplate.GameActive.InviteOutfirendAddIngot)
            {
                string[] sub = item.Split('：', ':');
                list.Add(new InviteOutGameFriendTemplate()
                {
                     PlayerNum = int.Parse(sub[0]),
                     AddIngot = int.Parse(sub[1]),
                });
            }
            // Extra ingots are matched by player count against the rows built above, so each count
            // here needs a row with the same PlayerNum. When several rows share a count, only the
            // first one is updated.
            foreach (string item in GlobalTemplate.GameActive.inviteOutfirendExtraAddIngot)
            {
                string[] sub = item.Split('：', ':');
                int playerCount = int.Parse(sub[0]);
                InviteOutGameFriendTemplate iogTmp = list.FirstOrDefault(o => o.PlayerNum == playerCount);
                iogTmp.AddExtraIngot = int.Parse(sub[1]);

            }

            InviteOutGameFriendTemplates = list.ToArray();

        }

        /// <summary>
        /// Builds a dictionary from a list with a key selector, with capacity Count + 1. Duplicate
        /// keys are logged at Debug level and the last row wins, so a repeated id silently replaces
        /// the earlier row.
        /// </summary>
        static Dictionary<TKey, TValue> ToMap<TKey, TValue>(this List<TValue> values, Func<TValue, TKey> fun)
        {
            Dictionary<TKey, TValue> map = new Dictionary<TKey, TValue>(values.Count + 1);
            foreach (var v in values)
            {
                var key = fun(v);
                if (map.ContainsKey(key))
                {
                    Logs.Debug("To map has same key {0}", key);
                }
                map[key] = v;
            }
            return map;
        }

        /// <summary>
        /// These three maps are null until InitTemplate runs, and their getters index them
        /// directly.
        /// </summary>
        static Dictionary<int, GameLevelTemplate> gamelevemMap = null;
        static Dictionary<int, RiftTemplate> gameRiftMap = null;
        static Dictionary<int, RiftEventTemplate> gameRiftEventMap = null;

        /// <summary>
        /// Uses the dictionary indexer, so an unknown id throws KeyNotFoundException instead of
        /// returning null. The rift, rift-event, map-layer, boss and project-type getters behave
        /// the same way.
        /// </summary>
        public static GameLevelTemplate GetGameLevelTemplate(int gamelevelId)
        {
            return gamelevemMap[gamelevelId];
        }


        public static RiftTemplate GetGameRiftLevelTemplate(int gameRiftLevelId)
        {
            return gameRiftMap[gameRiftLevelId];
        }

        public static RiftEventTemplate GetGameRiftEventTemplate(int gameRiftEventId)
        {
            return gameRiftEventMap[gameRiftEventId];
        }

        /// <summary>
        /// Indexes the Scene list by position, not by a field value. sceneId 0 is the first row,
        /// and an id outside 0 to Count−1 throws ArgumentOutOfRangeException.
        /// </summary>
        public static SceneTemplate GetSceneTemplate(int sceneId)
        {
            return SceneMap[sceneId];
        }

        /// <summary>
        /// Like the spell, awake-cost, weapon-cost, artifact-cost and artifact getters, this is a
        /// linear FirstOrDefault scan. It needs no map, so it returns null on a miss, or before
        /// loading because the list is empty.
        /// </summary>
        public static Client.Logic.Entity.Template.Fight.Hero GetHeroTemplate(int heroId)
        {
            return Heros.FirstOrDefault(o => o.Id == heroId);
        }

        public static Spell GetSpellTemplate(int spellId)
        {
            return Spells.FirstOrDefault(o => o.Id == spellId);
        }


        public static AwakeCost GetAwakeCost(int level)
        {
            return AwakeCosts.FirstOrDefault(o => o.Level == level);
        }
        public static UpgradeWeaponCost GetWeaponCost(int level)
        {
            return WeaponCost.FirstOrDefault(o => o.Level == level);
        }

        public static UpgradeArtifactCost GetUpgradeArtifactCost(int level)
        {
            return UpgradeArtifactCost.FirstOrDefault(o => o.Level == level);
        }


        /// <summary>
        /// Safe to call before InitTemplate: with a null map, or with an id that is not listed, it
        /// returns null.
        /// </summary>
        public static TileTemplate GetTileTemplate(int tileId)
        {
            TileTemplate tileTemplate = null;
            if (tileTemplatesMap != null)
            {
                tileTemplatesMap.TryGetValue(tileId, out tileTemplate);
            }
            return tileTemplate;
        }

        public static MapLayerTemplate GetMapLayerTemplate(int layerId)
        {
            return mapLayerTemplatesMap[layerId];
        }

        /// <summary>
        /// 扩展算法
        /// </summary>
        public static MapLayerTemplate GetMapLayerTemplateEx(int depth)
        {
            // Returns the first layer, in file order, whose Depth is greater than depth. With
            // layers of Depth 10, 20 and 30 listed in that order, depth 15 gives the Depth 20
            // layer and depth 30 gives null. The result depends on the rows being ordered by
            // Depth.
            return MapLayerTemplates.FirstOrDefault(o => o.Depth > depth);
        }

        public static BossTemplate GetBossTemplate(int bossId)
        {
            return bossTemplateMap[bossId];
        }

        /// <summary>
        /// 检查是否有配置这个bossId
        /// </summary>
        public static bool IsBoss(int bossId)
        {
            // Uses TryGetValue, so an unknown id gives false rather than an exception, but the
            // boss map must already be built.
            BossTemplate modelTemplate = null;
            if (bossTemplateMap.TryGetValue(bossId, out modelTemplate))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// 商店信息
        /// </summary>
        public static ShopTemplate GetShopTemplate(int resId)
        {
            // Checks the map for null first, so this returns null before InitTemplate. The price
            // refresh in InitTemplate depends on that check once the map is built.
            ShopTemplate ShopTemplate = null;
            if (shopTemplateMap != null)
            {
                if (shopTemplateMap.TryGetValue(resId, out ShopTemplate))
                {
                    return ShopTemplate;
                }
            }
            return null;
        }


        /// <summary>
        /// 工程信息
        /// </summary>
        public static ProjectTypeTemplate GetProjectTypeTemplate(int id)
        {
            return projectTypeTemplateMap[id];
        }

        public static List<ProjectTypeTemplate> GetProjectTypeTemplates()
        {
            // Returns the live list itself, so any change the caller makes alters the loaded
            // table.
            return ProjectTypeTemplate;
        }


        /// <summary>
        /// Logs an error on an unknown id and returns a new default AchievementTemplate, so callers
        /// never get null here.
        /// </summary>
        public static AchievementTemplate GetAchievementTemplate(int id)
        {
            AchievementTemplate achievementTemplate;
            if (achievementTemplateMap.TryGetValue(id, out achievementTemplate))
                return achievementTemplate;
            else
            {
                Logs.Error("Not find AchievementTemplate id = {0}", id);
                return new AchievementTemplate();
            }
        }

        /// <summary>
        /// An unknown id gives a new default UserGuidTemplate with no log; GetMenuTemplate below
        /// does the same with MenuTemplate.
        /// </summary>
        public static UserGuidTemplate GetUserGuidTemplate(int id)
        {
            UserGuidTemplate userGuidTemplate;
            if (userGuidTemplateMap.TryGetValue(id, out userGuidTemplate))
            {
                return userGuidTemplate;
            }
            return new UserGuidTemplate();
        }

        public static MenuTemplate GetMenuTemplate(int id)
        {
            MenuTemplate uenuTemplate;
            if (menuTemplateMap.TryGetValue(id, out uenuTemplate))
            {
                return uenuTemplate;
            }
            return new MenuTemplate();
        }

        /// <summary>
        /// Keyed by OutFightIndex. Returns null on a miss, as the mining-pick, recharge, active and
        /// VIP getters also do.
        /// </summary>
        public static HerosViewTemplate GetHerosViewTemplate(int index)
        {
            HerosViewTemplate hvTemplate;
            if (herosViewTemplate.TryGetValue(index, out hvTemplate))
            {
                return hvTemplate;
            }
            return null;

        }



        public static ArtifactTemplate GetArtifactsTemplate(int id)
        {
            return Artifacts.FirstOrDefault(o => o.Id == id);
        }




        public static MiningPickTemplate GetMiningPickTemplate(int level)
        {
            MiningPickTemplate mpTemplate;
            if (miningPickTemplateMap.TryGetValue(level, out mpTemplate))
            {
                return mpTemplate;
            }
            return null;

        }

        /// <summary>
        /// Keyed by Id even though the Recharge list is ordered by OrderId.
        /// </summary>
        public static RechargeTemplate GetRechargeTemplate(int id)
        {
            RechargeTemplate mpTemplate = null;
            rechargeTemplate.TryGetValue(id, out mpTemplate);
            return mpTemplate;
        }

        public static ActiveTemplate GetActiveTemplate(int id)
        {
            ActiveTemplate active = null;
            if (activeTemplateMap.TryGetValue(id, out active))
            {
                return active;
            }
            return null;
        }


        public static VipLevelTemplate GetVipLevelTemplate(int level)
        {
            VipLevelTemplate mpTemplate = null;
            if (vipLevelTemplateMap.TryGetValue(level, out mpTemplate))
            {
                return mpTemplate;
            }
            return null;

        }

        //是否资源
        public static bool IsResource(int resId)
        {
            // The only test is the id value. Any id below 1000, including zero and negative ids,
            // counts as a resource: 999 gives true and 1000 gives false.
            if (resId < 1000)
            {
                return true;
            }

            return false;
        }
    }
}

/*
 * Tests a new player's mine through the client's mining-map controller: the first map sync, a boss
 * brought by digging at the right depth and its fight, pick recovery and picking ore, the
 * caravan's refusal when resources are short, and buying and using toolkits. The class runs in the
 * GameServer collection and shares that collection's ServerFixture. Mine fields are set directly
 * on the server account in f.Change to reach states that would take long play, then each step
 * sends a request and waits with Pump for the controller's event.
 */
using System;
using System.Linq;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.Mining;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Entity.TradeTroop;
using Adventure.Client.Utils;
using Adventure.Client.Logic.Controller.Fight;
using Adventure.Client.Logic.Controller.MiningMap;
using Adventure.Client.Logic.Controller.TradeTroop;
using Adventure.Tests.Server;
using Xunit;

namespace Adventure.Tests.Jobs
{
    /// <summary>The mine of a new player: its map, picks, ore, a boss and its fight; and the caravan's refusals.</summary>
    [Collection("GameServer")]
    public class MiningJobTests
    {
        readonly ServerFixture f;

        public MiningJobTests(ServerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void DeepEnoughMineBringsABossThatIsFoughtAndLeavesEmptyGround()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var mm = gc.MiningMap;
            bool synced = false;
            RefreshBossEventArgs boss = null;
            FightResultEventArgs fight = null;
            FightMonsterResultEventArgs fought = null;
            // All handlers are attached before the first request, since the boss and fight events
            // may arrive during any later Pump.
            mm.SyncMiningMapEvent += (s, e) => synced = true;
            mm.RefreshBossEvent += (s, e) => boss = e;
            mm.FightMonsterResultEvent += (s, e) => fought = e;
            gc.Fight.FightResult += (s, e) => fight = e;
            mm.SyncMiningMapRequest();
            ServerFixture.Pump(() => synced);
            // The entrance column is half the map width, rounded down; for example, width 9 gives
            // column 4. Before any digging, the dig node sits there with NodeId -1.
            byte x = (byte)(GlobalTemplate.MiningMap.MiningMapWidth / 2);
            Assert.Equal(-1, gc.Model.MiningMap.DiggingNode.NodeId);
            Assert.Equal(x, gc.Model.MiningMap.DiggingNode.X);

            // The boss with the lowest id is taken, so its minimum depth and statue level are the
            // first that can bring a boss.
            var first = Templates.BossTemplate.OrderBy(o => o.BossId).First();
            // Depth and statue level are set to that boss's minimums, with picks to spare so the
            // dig is not refused for lack of them.
            f.Change(name, a => { a.Mining.MaxDepth = first.MinDigDepth; a.Mining.StatueLevel = first.MinStatueLevel; a.Mining.PickNum = 9; });
            // Digs the tile left of the entrance on row 0 with the boss conditions met; the wait
            // then holds until the server announces the boss.
            mm.DigRequest((byte)(x - 1), 0, true);
            ServerFixture.Pump(() => boss != null);
            Assert.Equal(first.BossId, boss.Result.BossId);
            // The boss's tile must be a Boss-relation tile in the tile templates.
            Assert.Equal((int)RelationTypes.Boss, Templates.GetTileTemplate(boss.Result.TileId).RelationType);

            // The boss wanders next to the entrance; the player has the strength the fight costs.
            f.Change(name, a =>
            {
                a.Mining.Boss.X = (byte)(x + 1);
                a.Mining.Boss.Y = 0;
                a.Strength = 100000;
            });
            // Attacks the tile right of the entrance, where the change above has just placed the
            // boss.
            mm.FightMonster((byte)(x + 1), 0);
            ServerFixture.Pump(() => fought != null && fight != null);
            Assert.Equal(FightMonsterResult.Success, fought.Result);
            Assert.Equal(FightType.MiningBoss, fight.Type);
            // The fight's winner is not fixed. On a win, the boss tile must become TileId 99 once
            // the map updates; on a loss, the server must report a waiting time above 0.
            if (fight.Result.IsLeftWin)
                ServerFixture.Pump(() => gc.Model.MiningMap.MapData[x + 1, 0].TileId == 99);
            else
                Assert.True(fought.LeftTime > 0);
        }

        [Fact]
        public void PicksComeBackEveryRecoverSpeedSecondsAndAPickShowsItsGain()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var mm = gc.MiningMap;
            bool synced = false;
            PickOreEventArgs pick = null;
            int gain = -1;
            mm.SyncMiningMapEvent += (s, e) => synced = true;
            // The gain is taken inside the handler: the new count the event reports, minus the
            // count the bag still holds at that moment.
            mm.PickOreEvent += (s, e) => { pick = e; gain = e.ResCount - gc.Bag.GetResouce(e.ResId); };
            int speed = GlobalTemplate.MiningMap.MiningPickRecoverSpeed;
            mm.SyncMiningMapRequest();
            ServerFixture.Pump(() => synced);
            // Zero picks, with the last recovery 2 × speed + 1 seconds ago, so two full periods
            // have passed. For example, speed 300 puts recovery 601 s back, and the next sync
            // shows 2 picks.
            f.Change(name, a => { a.Mining.PickNum = 0; a.Mining.PickRecovered = DateTime.Now.AddSeconds(-2 * speed - 1); });
            // The flag is reset so the next wait holds for a new sync, not the one already seen.
            synced = false;
            mm.SyncMiningMapRequest();
            ServerFixture.Pump(() => synced);
            Assert.Equal(2, gc.Model.MiningMap.MiningPickNum);

            // An ore next to the entrance, dug and ready: the client sees what it gained.
            byte x = (byte)(GlobalTemplate.MiningMap.MiningMapWidth / 2);
            // The first tile template whose RelationId is an ore resource and which yields a
            // positive amount.
            var ore = Templates.TileTemplates.First(o => o.RelationId >= ResourceType.OreMin && o.RelationNum > 0);
            // The dig started an hour ago; StartTime is stored as DateTime ticks.
            f.Change(name, a => a.Mining.Digging = new DiggingBlockNode { NodeId = ore.TypeId, X = x, Y = 1, StartTime = DateTime.Now.AddHours(-1).Ticks });
            mm.PickOreRequest(x, 1);
            ServerFixture.Pump(() => pick != null);
            Assert.Equal(PickOreResult.Success, pick.Result);
            // The gain seen by the client must equal the tile's RelationNum.
            Assert.Equal(ore.RelationNum, gain);
        }

        [Fact]
        public void CaravanShortOfOreSaysSoAndNotThatTheGoodsWereTraded()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var results = new System.Collections.Generic.List<TradeResultTypes>();
            gc.TradeTroop.TradeResult += (s, e) => results.Add(e.Result);
            TradeItem item = null;
            f.Change(name, a =>
            {
                // The trade menu is unlocked on the server first, so the request is judged on
                // resources rather than refused for a locked menu.
                a.UnlockMenu((int)MenuTypes.TradeTroop);
                item = a.Troops.First(o => o.Type == TroopType.General).Items.First();
                // The resource is set to one less than the item's cost, so the trade must be
                // refused for lack of resources.
                a.SetRes(item.CostResId, item.CostNum - 1);
            });
            gc.TradeTroop.Trade(TroopType.General, item.Id);
            ServerFixture.Pump(() => results.Count == 1);

            Assert.Equal(TradeResultTypes.NotEnoughResouce, results[0]);
            // The refusal's text must differ from the already-traded text, so the player is not
            // told the goods were traded.
            Assert.NotEqual(TradeResultTypes.IsTrade.GetEnumDescription(), results[0].GetEnumDescription());
        }

        /// <summary>The workshop's toolkit count (Model.Res.MiningToolkit) follows a buy and a use at once.</summary>
        [Fact]
        public void BoughtToolkitShowsInTheWorkshopAndAUseTakesIt()
        {
            string name;
            var gc = f.NewPlayer(out name);
            // 1000 ingots are granted so the purchase of two of item 1006 can go through.
            f.Change(name, a => a.Ingot = 1000);
            gc.MiningMap.BuyMiningToolkit(1006, 2);
            // The toolkit count must reach 2 on the client before the use is sent, so the drop to
            // 1 below comes from the use alone.
            ServerFixture.Pump(() => gc.Model.Res.MiningToolkit == 2);
            gc.MiningMap.UseMiningToolkit();
            ServerFixture.Pump(() => gc.Model.Res.MiningToolkit == 1);
        }
    }
}

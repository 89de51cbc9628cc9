/*
 * Drives a new player's bag through the client's bag controller against a shared test server:
 * using consumables, selling all junk at once, unlocking bag space and filling the bag. Each test
 * makes a fresh player with NewPlayer and seeds the server's account inside f.Change. It then
 * calls the client controller and waits with ServerFixture.Pump until the client model shows the
 * server's answer. Expected values come from the item and bag-cost templates, so the tests follow
 * the tables instead of fixed numbers.
 */
using System.Linq;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Item;
using Adventure.Client.Entity.Template;
using Adventure.Tests.Server;
using Xunit;

namespace Adventure.Tests.Jobs
{
    /// <summary>The bag: items used as Item.csv says, through the client's bag controller.</summary>
    public class BagJobTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture f;

        public BagJobTests(ServerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void ConsumablesGiveTheirResourceAndJunkPaysItsCoinsAllAtOnce()
        {
            string name;
            var gc = f.NewPlayer(out name);
            var box = Templates.GetItemTemplate(1002);
            var junk = Templates.Items.First(o => o.ItemType2 == ItemType2.Debris);
            UseItemResult? used = null;
            // The handler is attached before any request goes out, so a fast reply cannot slip
            // past it; the Pump at 36 waits on it.
            gc.Bag.UseItemReturn += (s, e) => used = e.Result;
            // Seeds 3 boxes and 2 junk items on the server, so the client bag ends up holding two
            // stacks.
            f.Change(name, a => { GameServer.Items.Add(a, box.Id, 3); GameServer.Items.Add(a, junk.Id, 2); });
            ServerFixture.Pump(() => gc.Model.Bag.Items.Count == 2);
            int money = gc.Model.Res.Money;

            // Uses 2 of the 3 boxes. The box stack drops to 1, and resource Param1 rises by 2 ×
            // Param2; for example, Param2 = 10 gives 20.
            gc.Bag.UseItem(gc.Model.Bag.Items.Single(o => o.TemplateId == box.Id).Id, 2);
            ServerFixture.Pump(() => used != null);
            gc.Bag.UseAllDebris();
            // Waits on both conditions because the junk stack leaving the bag and the money change
            // may reach the client in separate updates.
            ServerFixture.Pump(() => gc.Model.Bag.Items.Count == 1 && gc.Model.Res.Money > money);

            Assert.Equal(UseItemResult.Success, used);
            Assert.Equal(2 * box.Param2, gc.Bag.GetResouce(box.Param1));
            Assert.Equal(1, gc.Model.Bag.Items.Single().Num);
            // Each junk item pays Param1 coins, so 2 items with Param1 = 15 add 30 to the money
            // read before the sale.
            Assert.Equal(money + 2 * junk.Param1, gc.Model.Res.Money);
        }

        [Fact]
        public void UnlockedBagGrowsToTheSizeTheServerGives()
        {
            string name;
            var gc = f.NewPlayer(out name);
            // The size is read before the unlock so the wait below can tell when the new size has
            // arrived.
            int max = gc.Model.Bag.MaxCount, answered = 0;
            gc.Bag.UnlockBag();
            ServerFixture.Pump(() => gc.Model.Bag.MaxCount != max);
            // The server's own BagMax is read only after the client has changed, so both values
            // come from the same answer.
            f.Change(name, a => answered = a.BagMax);

            Assert.Equal(answered, gc.Model.Bag.MaxCount);
        }

        [Fact]
        public void OneOfEachItemFillsTheBagOpenedToTheTop()
        {
            string name;
            var gc = f.NewPlayer(out name);
            // Grants exactly the ingots every unlock row costs together, summing each row's
            // CostResNum entries.
            f.Change(name, a => a.Ingot = Templates.BagCost.Sum(o => o.CostResNum.Sum()));
            // One unlock per BagCost row, each waiting for the size to grow before the next is
            // sent, so no two unlock requests are outstanding at once.
            foreach (var row in Templates.BagCost)
            {
                int max = gc.Model.Bag.MaxCount;
                gc.Bag.UnlockBag();
                ServerFixture.Pump(() => gc.Model.Bag.MaxCount > max);
            }

            f.Change(name, a => Templates.Items.ForEach(o => GameServer.Items.Add(a, o.Id, 1)));
            // Adds one of every item template; the wait for IsFull is this test's only check.
            ServerFixture.Pump(() => gc.Model.Bag.IsFull);
        }
    }
}

/*
 * Buys two of food 200, then eats it twice. The first meal must succeed and raise Strength; the
 * second must be refused with CanNotEat, whose enum description is not empty. Each request waits
 * with Pump for its event before the next is sent, so the server handles them in order.
 */
using Adventure.Client.Entity.Item;
using Adventure.Client.Utils;
using Adventure.Tests.Server;
using Xunit;

namespace Adventure.Tests.Jobs
{
    /// <summary>Food: bought and eaten right after login; a meal above the staple limit is refused with its message.</summary>
    public class FoodJobTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture f;

        public FoodJobTests(ServerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void FoodBoughtAndEatenRaisesStaminaThenAFullStomachIsRefused()
        {
            string name;
            var gc = f.NewPlayer(out name);
            BuyFoodResult? bought = null;
            // A list, not a single slot, so both eat results are kept in the order they arrive.
            var eaten = new System.Collections.Generic.List<EatFoodResult>();
            gc.Player.BuyFoodResultEvent += (s, e) => bought = e.Result;
            gc.Player.EatFoodResultEvent += (s, e) => eaten.Add(e.Result);
            // Strength is read before buying, so the final check covers the whole buy-and-eat
            // sequence.
            int before = gc.Model.Res.Strength;

            gc.Player.BuyFood(200, 2);
            ServerFixture.Pump(() => bought != null);
            gc.Player.EatFood(200);
            ServerFixture.Pump(() => eaten.Count == 1);
            // The second meal is sent only after the first is answered, so the server has already
            // counted the first meal when it judges this one.
            gc.Player.EatFood(200);
            ServerFixture.Pump(() => eaten.Count == 2);

            Assert.Equal(BuyFoodResult.Success, bought);
            Assert.Equal(new[] { EatFoodResult.Success, EatFoodResult.CanNotEat }, eaten);
            Assert.True(gc.Model.Res.Strength > before);
            // The refusal must carry display text, since that is what the player sees.
            Assert.NotEmpty(eaten[1].GetEnumDescription());
        }
    }
}

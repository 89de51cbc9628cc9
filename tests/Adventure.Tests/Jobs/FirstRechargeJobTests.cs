/*
 * Checks that a new player's first-recharge reward list has thirteen entries, the first a hero
 * whose template exists.
 */
using Adventure.Client.Entity.Template;
using Adventure.Tests.Server;
using Xunit;

namespace Adventure.Tests.Jobs
{
    /// <summary>The first-recharge screen's rewards: a hero, then the twelve FrmFirstRecharge lays out.</summary>
    public class FirstRechargeJobTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture f;

        public FirstRechargeJobTests(ServerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void FirstRechargeRewardsAreAHeroAndTwelveMore()
        {
            string name;
            var gc = f.NewPlayer(out name);

            // The array comes back directly from the recharge controller, so no Pump is needed
            // before the checks.
            var rewards = gc.Recharge.GetFirstRechargeReward();

            Assert.Equal(13, rewards.Length);
            Assert.Equal(RewardEventType.Hero, rewards[0].Type);
            Assert.NotNull(Templates.GetHeroTemplate(rewards[0].Param1));
        }
    }
}

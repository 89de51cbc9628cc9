/*
 * Checks that the rift level pushed at login has a name of exactly two '.'-separated parts. The
 * first part must appear in the matching template's TitleFront and the second in its TitleBehind,
 * the template found by the level's Id.
 */
using System.Linq;
using Adventure.Client.Entity.Template;
using Adventure.Tests.Server;
using Xunit;

namespace Adventure.Tests.Jobs
{
    /// <summary>The rift level pushed at login: its name in the two parts CButtonRiftIcon splits on '.'.</summary>
    public class RiftJobTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture f;

        public RiftJobTests(ServerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void RiftLevelNameHasTheFrontAndBackPartsTheIconDraws()
        {
            string name;
            var gc = f.NewPlayer(out name);

            var level = gc.Model.PlayerGameRift.CurrentRiftGameLevel;
            var t = Templates.GameRiftLevels.First(o => o.Id == level.Id);
            var parts = level.GameLevelName.Split('.');

            Assert.Equal(2, parts.Length);
            // Assert.Contains on two strings is a substring check, so each part need only appear
            // within its title.
            Assert.Contains(parts[0], t.TitleFront);
            Assert.Contains(parts[1], t.TitleBehind);
        }
    }
}

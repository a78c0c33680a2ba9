using MileNor.Core.LANTATRA;
using Newtonsoft.Json;
using Xunit;

namespace MileNor.Tests.Core
{
    public class LANTATRAPlayInfoTests
    {
        // A play card's information from the LANTATRA service: the team with the ball comes from
        // the home team's side, and play data is read from it by property name.
        [Fact]
        public void OffenseAndDefenseComeFromTheHomeTeamsSide()
        {
            var info = JsonConvert.DeserializeObject<PlayInfoCloud>(
                "{\"homeTeam\":\"DAL\",\"awayTeam\":\"NYG\",\"homeTeamSide\":\"D\",\"down\":3,\"distance\":7}");

            Assert.Equal("NYG", info.Offense);
            Assert.Equal("DAL", info.Defense);
            Assert.Equal("3/7", info.DownDist);
            Assert.True(info.TryGetValue("Offense", out var offense));
            Assert.Equal("NYG", offense);
            Assert.False(info.TryGetValue("Quarter", out _));
        }
    }
}

using Xunit;

namespace Game.Tests
{
    public class LaunchTests : GameTest
    {
        [Fact]
        public void LoadingCoversTheFirstFrameThenTheBonusShowsDayOne()
        {
            Launch();
            Assert.True(Shows("LoadingPnl"));
            Play("wait 0.1");
            Assert.False(Shows("LoadingPnl"));
            Assert.True(Shows("DailyBonus"));
            Assert.True(Shows("MainMenuPnl"));
        }
    }
}

using Xunit;

namespace Race.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheHostStartsTheLauncherAndRunsFrames()
        {
            using Game game = new Game();
            string output = game.Run("frames 5", "show");
            Assert.DoesNotContain("is not in the build", output);
            Assert.Contains("Launcher", output);
        }
    }
}

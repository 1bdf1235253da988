/*
 * Runs the game from a fresh save through the intro, loading and audit notice to the main view,
 * then checks that a second start reads the existing save.
 */
using System.IO;
using Xunit;

namespace Race.Tests
{
    // From Launcher through the intro, the loading screen and the audit notice to the
    // main view with the resource bar; a second start restores the save.
    public class StartTests
    {
        /// <summary>
        /// Waits 1200 frames, dumps, confirms the audit notice, waits 100 frames and dumps again.
        /// </summary>
        static readonly string[] ToMainView = { "frames 1200", "show", "click AuditView/Bg/SureBtn", "frames 100", "show" };

        [Fact]
        public void AFreshStartPlaysTheIntroLoadsAndOpensTheMainView()
        {
            using Game game = new Game();
            // The early dump after 2 frames catches the intro view.
            string output = game.Run("frames 2", "show", "frames 1200", "show", "click AuditView/Bg/SureBtn", "frames 100", "show");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("UIRoot/UIRoot2D/CGView", output);
            Assert.Contains("Login/BottomBg/Perc \"100%\"", output);
            // The later checks search only after the first audit button line, so they see the
            // views after the confirm.
            int audit = output.IndexOf("UIRoot/UIRoot2D/AuditView/Bg/SureBtn");
            Assert.True(audit > 0);
            Assert.Contains("UIRoot/UIRoot2D/MainView/BottonBtn/CompeteBtn", output.Substring(audit));
            Assert.Contains("ResourceBarView/GoldBg/num \"0\"", output.Substring(audit));
            Assert.True(File.Exists(game.SaveFile));
        }

        [Fact]
        public void ASecondStartRestoresTheSaveInsteadOfCreatingIt()
        {
            using Game game = new Game();
            game.Run(ToMainView);
            string prefs = game.SaveFile;
            File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("\\u0022GOLD\\u0022:0", "\\u0022GOLD\\u0022:4321"));
            string output = game.Run(ToMainView);
            // No intro view means the intro was not played again.
            Assert.DoesNotContain("CGView", output);
            Assert.Contains("ResourceBarView/GoldBg/num \"4,321\"", output);
        }
    }
}

// Car pictures are rendered once through PhotoTool, saved as PNG files under the data path,
// and read back from those files on later starts.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Race.Tests
{
    public class ThumbnailTests
    {
        // Main view (its sign-in view asks for the day-7 car's loading picture), then the garage,
        // whose car list asks for one garage picture per car.
        static readonly string[] ToGarage = { "frames 1200", "click AuditView/Bg/SureBtn", "frames 100", "show",
            "click SignInView/Bg/CloseBtn", "frames 50", "click MainView/CloseUp", "frames 300", "show" };

        [Fact]
        public void CarPicturesAreRenderedOnceThenReadFromTheirFiles()
        {
            using Game game = new Game();
            string dir = Path.Combine(game.SaveDir, "carImg");
            string first = game.Run(ToGarage);
            Assert.DoesNotContain("Exception", first);
            Assert.Contains("SignInView/Bg/Days/Day7/Reward", first);
            Assert.Contains("GaragePreForPhoto/LoadingCamera", first);   // the pooled loading photo rig
            int cars = Regex.Matches(first, @"GarageView/CarList/\d+/bg/car\r?\n").Count;
            Assert.True(cars > 1);
            string[] files = Directory.GetFiles(dir).OrderBy(f => f).ToArray();
            Assert.Single(files, f => Path.GetFileName(f).StartsWith("loadingCar_"));
            Assert.Equal(cars, files.Count(f => Path.GetFileName(f).StartsWith("garageCar_")));
            byte[] png = File.ReadAllBytes(files.First(f => f.Contains("loadingCar_")));
            Assert.Equal(284, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
            Assert.Equal(160, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);

            // Second start: every picture comes from its file, so no photo rig and no file written.
            DateTime old = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            foreach (string f in files) File.SetLastWriteTimeUtc(f, old);
            string second = game.Run(ToGarage);
            Assert.DoesNotContain("Exception", second);
            Assert.Equal(cars, Regex.Matches(second, @"GarageView/CarList/\d+/bg/car\r?\n").Count);
            Assert.DoesNotContain("GaragePreForPhoto", second);
            Assert.Equal(files, Directory.GetFiles(dir).OrderBy(f => f).ToArray());
            Assert.All(files, f => Assert.Equal(old, File.GetLastWriteTimeUtc(f)));
        }
    }
}

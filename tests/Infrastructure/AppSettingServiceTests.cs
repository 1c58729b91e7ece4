/*
 * Checks AppSettingService against its settings file in a unique temporary folder, which Dispose
 * deletes after each test. A value counts as saved only when a new service reading the same file
 * returns it: changes made after Save are lost, and Reset writes the defaults back and raises
 * Resetted.
 */
using System;
using System.IO;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Services;
using Xunit;

namespace Twilight.Tests.Infrastructure
{
    public class AppSettingServiceTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps test runs from sharing a settings file.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid());
        private string File => Path.Combine(_folder, "settings.xml");

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        [Fact]
        public void SavedSettingsAreReadBackByANewService()
        {
            var settings = new AppSettingService(File);
            settings.IsLengthFeet = true;
            settings.ShowShield = false;
            // The comma, angle brackets and ampersand check that text with markup characters
            // survives the write and the read back.
            settings.CompanyName = "Acme, <Cabling> & Co";
            settings.Language = LanguageID.English;
            settings.TestProAddress = "127.0.0.2";
            settings.Save();
            // Changed after Save, so the reread value must still be false.
            settings.IsFullReport = true; // changed after Save: not kept

            var reread = new AppSettingService(File);
            Assert.True(reread.IsLengthFeet);
            Assert.False(reread.ShowShield);
            Assert.False(reread.IsFullReport);
            Assert.Equal("Acme, <Cabling> & Co", reread.CompanyName);
            Assert.Equal(LanguageID.English, reread.Language);
            Assert.Equal("127.0.0.2", reread.TestProAddress);
        }

        [Fact]
        public void ResetRestoresAndKeepsTheDefaultsAndRaisesResetted()
        {
            var settings = new AppSettingService(File);
            settings.IsLengthFeet = true;
            settings.TestProAddress = "127.0.0.2";
            settings.Save();
            var raised = 0;
            settings.Resetted += (s, e) => raised++;

            // Reset must raise Resetted once, restore the defaults in memory and also save them,
            // which the reread service checks.
            settings.Reset();

            Assert.Equal(1, raised);
            Assert.False(settings.IsLengthFeet);
            Assert.Equal("192.168.7.2", settings.TestProAddress);
            var reread = new AppSettingService(File);
            Assert.False(reread.IsLengthFeet);
            Assert.True(reread.ShowShield);
        }
    }
}

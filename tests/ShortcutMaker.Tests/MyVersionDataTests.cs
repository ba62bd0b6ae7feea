using System;
using System.Configuration;
using System.IO;
using FM;
using Xunit;

namespace ShortcutMaker.Tests
{
    public class MyVersionDataTests
    {
        [Fact]
        public void ReadParsesTheServedVersion()
        {
            string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllText(sFile, "2.3.4.5\n");

            // Points this process's VersionUrl setting at the file.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove("VersionUrl");
            config.AppSettings.Settings.Add("VersionUrl", new Uri(sFile).AbsoluteUri);
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");

            Assert.Equal(new Version(2, 3, 4, 5), MyVersionData.Read().Version);
        }
    }
}

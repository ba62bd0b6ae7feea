using System;
using System.IO;
using ShortcutMaker;
using Xunit;

namespace ShortcutMaker.Tests
{
    public class ConfigTests
    {
        private static string TempIni()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
        }

        [Fact]
        public void WrittenConfigIsReadBack()
        {
            string sFile = TempIni();
            Config cfg = new Config(sFile);
            cfg.bShowTooltip = false;
            cfg.bShowKeypress = false;
            cfg.shortcuts["Global"].data.Add("LControlKey+K=LControlKey+C");
            cfg.shortcuts.Add("notepad", new ShortcutData(new[] { "LMenu+F=F5" }, "/opt/notepad.exe"));
            cfg.Write();

            Config read = new Config(sFile);
            read.Read();

            Assert.False(read.bShowTooltip);
            Assert.True(read.bUpdateCheck);
            Assert.False(read.bShowKeypress);
            Assert.Equal(new[] { "Global", "notepad" }, read.shortcuts.Keys);
            Assert.Equal(new[] { "LControlKey+K=LControlKey+C" }, read.shortcuts["Global"].data);
            Assert.Equal("Global", read.shortcuts["Global"].appPath);
            Assert.Equal(new[] { "LMenu+F=F5" }, read.shortcuts["notepad"].data);
            Assert.Equal("/opt/notepad.exe", read.shortcuts["notepad"].appPath);

            // A set removed in memory is gone from the file after the next write.
            read.shortcuts.Remove("notepad");
            read.Write();
            Config again = new Config(sFile);
            again.Read();
            Assert.Equal(new[] { "Global" }, again.shortcuts.Keys);
        }

        [Fact]
        public void ValueWithAnEqualsSignIsWrittenWhole()
        {
            string sFile = TempIni();
            File.WriteAllText(sFile, "[Default]\n[Global]\nappPath=Global\nLControlKey+K=LControlKey+C=A\n");
            Config cfg = new Config(sFile);
            cfg.Read();
            cfg.Write();

            Config read = new Config(sFile);
            read.Read();
            Assert.Equal(new[] { "LControlKey+K=LControlKey+C=A" }, read.shortcuts["Global"].data);
        }

        [Fact]
        public void OptionsOnlyFileKeepsGlobal()
        {
            string sFile = TempIni();
            File.WriteAllText(sFile, "[Default]\nbUpdateCheck=False\n");

            Config cfg = new Config(sFile);
            cfg.Read();

            Assert.False(cfg.bUpdateCheck);
            Assert.Equal(new[] { "Global" }, cfg.shortcuts.Keys);
        }

        [Fact]
        public void OptionThatIsNotBoolFails()
        {
            string sFile = TempIni();
            File.WriteAllText(sFile, "[Default]\nbShowTooltip=yes\n");

            Assert.Throws<FormatException>(() => new Config(sFile).Read());
        }
    }
}

using System;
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
            // App.config points the VersionUrl setting at this file.
            File.WriteAllText("/tmp/ShortcutMaker.Tests.version.txt", "2.3.4.5\n");

            // The trailing newline in the served text must not break the parse.
            Assert.Equal(new Version(2, 3, 4, 5), MyVersionData.Read().Version);
        }
    }
}

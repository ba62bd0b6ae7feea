using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ShortcutMaker.Tests
{
    /// <summary>
    /// Remapping through the ThProcessCheck that FormMain starts, with another process in front.
    /// </summary>
    [Collection("Desktop")]
    public class ThProcessCheckTests : IDisposable
    {
        readonly DesktopFixture desktop;
        /// <summary>
        /// A fresh process per test, killed in Dispose, kept in front so that no application set
        /// matches.
        /// </summary>
        readonly Process other = Process.Start("sleep", "60");

        public ThProcessCheckTests(DesktopFixture desktop)
        {
            this.desktop = desktop;
            // Keeps the key boxes from capturing what the tests type.
            Button btnAdd = desktop.Find<Button>("btnAdd");
            desktop.Ui(() => btnAdd.Focus());
            // Leaves exactly one known Global entry, whatever earlier tests left in the shared
            // config.
            Program.cfg.shortcuts["Global"].data.Clear();
            Program.cfg.shortcuts["Global"].data.Add("LControlKey+K=LControlKey+C");
            desktop.Foreground(other);
        }

        public void Dispose()
        {
            other.Kill();
        }

        [Fact]
        public void GlobalEntryRewritesTheCombination()
        {
            // The held modifier is released and pressed again around the replacement key, whose
            // release comes last.
            Assert.Equal(new[] { "down 162", "up 162", "down 162", "down 67", "up 162", "up 67" },
                desktop.Type("down 162", "down 75", "up 75", "up 162"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ApplicationSetAppliesOnlyWhileItsProcessIsInFront(bool bWithGlobal)
        {
            ShortcutData global = Program.cfg.shortcuts["Global"];
            // Without a Global set the application set must still apply on its own.
            if (!bWithGlobal)
                Program.cfg.shortcuts.Remove("Global");
            // A copy of a small program, named as the set is.
            string sDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(sDir);
            File.Copy("/bin/sleep", Path.Combine(sDir, "notepad"));
            Process notepad = Process.Start(Path.Combine(sDir, "notepad"), "60");
            Program.cfg.shortcuts.Add("notepad", new ShortcutData(new[] { "LControlKey+J=LControlKey+V" }, Path.Combine(sDir, "notepad")));
            try
            {
                desktop.Foreground(notepad);
                Label lblActive = desktop.Find<Label>("lblActiveProcess");
                // The check thread notices the change of foreground only after a delay; the label
                // shows when it has.
                DesktopFixture.WaitFor(() => desktop.Ui(() => lblActive.Text).EndsWith("notepad"));
                Assert.Equal(new[] { "down 162", "up 162", "down 162", "down 86", "up 162", "up 86" },
                    desktop.Type("down 162", "down 74", "up 74", "up 162"));

                desktop.Foreground(other);
                DesktopFixture.WaitFor(() => desktop.Ui(() => lblActive.Text).EndsWith("Global"));
                // The J entry belongs only to the notepad set, so with another process in front
                // the keys pass through unchanged.
                Assert.Equal(new[] { "down 162", "down 74", "up 74", "up 162" },
                    desktop.Type("down 162", "down 74", "up 74", "up 162"));
            }
            finally
            {
                // The Global set is read again once notepad leaves the front.
                Program.cfg.shortcuts["Global"] = global;
                desktop.Foreground(notepad);
                Program.cfg.shortcuts.Remove("notepad");
                notepad.Kill();
            }
        }

        [Fact]
        public void WindowsKeyIsWithheldAndReplayed()
        {
            // The withheld press is sent once another key arrives, and its release is then sent
            // twice.
            Assert.Equal(new[] { "down 91", "down 68", "up 91", "up 68", "up 91" },
                desktop.Type("down 91", "down 68", "up 68", "up 91"));
        }

        [Fact]
        public void CaretIsPlacedInTheClientArea()
        {
            desktop.Type("caret 15 4 2 16");

            // The fixture's client origin shifts the caret by 8 and 31: 15 + 8 = 23, 4 + 31 = 35;
            // the size is kept.
            Assert.Equal(new Rectangle(23, 35, 2, 16), UtilFunc.GetTargetCaretRect());
        }

        [Fact]
        public void FiredShortcutIsShownFirstInTheComboBox()
        {
            Program.cfg.bShowKeypress = true;
            ComboBox cbKeypress = desktop.Find<ComboBox>("cbKeypress");
            // Seeding an item checks that the fired entry goes in front rather than at the end.
            desktop.Ui(() => { cbKeypress.Items.Clear(); return cbKeypress.Items.Add("A"); });

            desktop.Type("down 162", "down 75", "up 75", "up 162");

            DesktopFixture.WaitFor(() => desktop.Ui(() => cbKeypress.Items.Count > 0 && (string)cbKeypress.Items[0] == "LControlKey+C"));
        }
    }
}

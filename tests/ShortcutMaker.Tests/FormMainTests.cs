using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ShortcutMaker.Tests
{
    /// <summary>
    /// Shares the one desktop and form with the other Desktop tests, so each test leaves the shared
    /// lists and config as it expects to find them.
    /// </summary>
    [Collection("Desktop")]
    public class FormMainTests
    {
        readonly DesktopFixture desktop;

        public FormMainTests(DesktopFixture desktop)
        {
            this.desktop = desktop;
        }

        /// <summary>
        /// Waits until the box really has focus before typing, otherwise the keys land in whichever
        /// control held focus before.
        /// </summary>
        private void Capture(string sBox, params string[] lines)
        {
            KeyHookTextbox tb = desktop.Find<KeyHookTextbox>(sBox);
            desktop.Ui(() => tb.Focus());
            DesktopFixture.WaitFor(() => desktop.Ui(() => tb.Focused));
            desktop.Type(lines);
        }

        [Fact]
        public void CapturedCombinationIsAddedAndSaved()
        {
            ListBox lbApplications = desktop.Find<ListBox>("lbApplications");
            desktop.Ui(() => lbApplications.SelectedItem = "Global");
            Capture("tbInput", "down 162", "down 75", "up 75", "up 162");
            Capture("tbOutput", "down 162", "down 67", "up 67", "up 162");
            Button btnAdd = desktop.Find<Button>("btnAdd");
            // Moves focus off the key boxes so the click is not captured as a key.
            desktop.Ui(() => btnAdd.Focus() && btnAdd.Focused);
            // Ui takes a function with a result, hence the dummy 0.
            desktop.Ui(() => { btnAdd.PerformClick(); return 0; });

            const string sEntry = "LControlKey+K=LControlKey+C";
            // The entry is checked in memory, in the list and in the re-read ini file, so the save
            // is covered too.
            Assert.Contains(sEntry, Program.cfg.shortcuts["Global"].data);
            Assert.Contains(sEntry, desktop.Ui(() => desktop.Find<ListBox>("lbShortcuts").Items.Cast<string>().ToArray()));
            Config saved = new Config(desktop.sIniFile);
            saved.Read();
            Assert.Contains(sEntry, saved.shortcuts["Global"].data);
        }

        [Fact]
        public void ModifierReleasedWhileAnotherBoxHasFocusIsNotHeld()
        {
            // The modifier goes down in tbInput but up in tbOutput; tbInput must not still count
            // it as held, so it shows only K.
            Capture("tbInput", "down 162");
            Capture("tbOutput", "up 162");
            Capture("tbInput", "down 75", "up 75");

            Assert.Equal("K", desktop.Ui(() => desktop.Find<KeyHookTextbox>("tbInput").Text));
        }

        [Fact]
        public void EntryWithAnUnknownKeyNameIsPainted()
        {
            ListBox lbShortcuts = desktop.Find<ListBox>("lbShortcuts");
            // Passes if painting an entry with an unknown key name does not throw; the list is
            // cleared afterwards for the other tests.
            desktop.Ui(() => lbShortcuts.Items.Add("LControlKey+Qx=LControlKey+C"));
            desktop.Ui(() => { lbShortcuts.Refresh(); return 0; });
            desktop.Ui(() => { lbShortcuts.Items.Clear(); return 0; });
        }

        [Fact]
        public void AddWithAnEmptyBoxAddsNothing()
        {
            KeyHookTextbox tbInput = desktop.Find<KeyHookTextbox>("tbInput");
            desktop.Ui(() => tbInput.Text = "");
            int iCount = Program.cfg.shortcuts["Global"].data.Count;

            Button btnAdd = desktop.Find<Button>("btnAdd");
            // Clicked asynchronously because the click blocks on the message; a plain call would
            // never return.
            IAsyncResult click = btnAdd.BeginInvoke((MethodInvoker)btnAdd.PerformClick);
            // The message that says why blocks the click until it is closed.
            Func<Form> message = () => desktop.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != desktop.form));
            DesktopFixture.WaitFor(() => message() != null);
            desktop.Ui(() => { message().Close(); return 0; });
            // Waits for the click to finish and surfaces any exception it threw.
            btnAdd.EndInvoke(click);

            Assert.Equal(iCount, Program.cfg.shortcuts["Global"].data.Count);
        }
    }
}

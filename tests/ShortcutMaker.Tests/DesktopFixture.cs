using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ShortcutMaker.Tests
{
    /// <summary>
    /// One main window for all desktop tests, run on its own thread as Program.Main runs it, with
    /// the config in a temporary file; keys and the foreground go through the user32 stand-in.
    /// ThProcessCheck never removes its hook, so there is only ever one window.
    /// </summary>
    public class DesktopFixture : IDisposable
    {
        [DllImport("user32")]
        static extern void StubInput(string line);

        public readonly string sIniFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
        readonly string sOutputFile = Path.GetTempFileName();
        public FormMain form;

        public DesktopFixture()
        {
            Environment.SetEnvironmentVariable("USER32_OUTPUT", sOutputFile);
            Program.cfg = new Config(sIniFile);

            ManualResetEvent shown = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                form = new FormMain();
                form.Shown += (s, e) => shown.Set();
                Application.Run(form);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(shown.WaitOne(30000));
        }

        public void Dispose()
        {
            form.Invoke((MethodInvoker)form.Close);
        }

        public T Ui<T>(Func<T> func)
        {
            return (T)form.Invoke(func);
        }

        public T Find<T>(string sName) where T : Control
        {
            return Ui(() => (T)form.Controls.Find(sName, true)[0]);
        }

        /// <summary>
        /// Sends stand-in input lines and returns the key events delivered meanwhile, without the
        /// window's process id.
        /// </summary>
        public string[] Type(params string[] lines)
        {
            File.WriteAllText(sOutputFile, "");
            foreach (string line in lines)
                StubInput(line);
            return File.ReadAllLines(sOutputFile).Select(l => l.Substring(l.IndexOf(' ') + 1)).ToArray();
        }

        /// <summary>
        /// Brings the process to the front and gives ThProcessCheck's timer time to notice.
        /// </summary>
        public void Foreground(Process process)
        {
            StubInput("fg " + process.Id);
            Thread.Sleep(500);
        }

        public static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }
    }

    [CollectionDefinition("Desktop")]
    public class DesktopCollection : ICollectionFixture<DesktopFixture>
    {
    }
}

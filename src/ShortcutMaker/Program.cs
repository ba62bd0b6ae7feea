/*
 * Starts the application as a single instance, reads Config, and when its update flag is set,
 * pings the host named by the UpdateHost app setting and compares the running assembly version
 * with the one from MyVersionData.Read. If the user accepts the offered download, the project page
 * opens and the app exits; otherwise FormMain runs.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Reflection;

using FM;

namespace ShortcutMaker
{
    static class Program
    {
        public static Config cfg;

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, so it stays ahead of the update dialog and
            // the main form.
            Application.SetCompatibleTextRenderingDefault(false);

            //多重判定
            Process[] processes = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            // The current process is in the list too, so more than one entry means another
            // instance with this process name is running.
            if (processes.Length > 1)
            {
                Application.Exit();
                return;
            }
            // アップデートチェック
            cfg = new Config();
            cfg.Read();
            if (cfg.bUpdateCheck && CheckUpdate())
            {
                Application.Exit();
                return;
            }

            //メイン起動
            Application.Run(new FormMain());

        }
        /// <summary>
        /// アップデートチェック
        /// </summary>
        static bool CheckUpdate()
        {
            bool found = NetworkInterface.GetIsNetworkAvailable();
            if (found)
            {
                Ping p = new Ping();
                // Waits up to 5000 ms for a reply.
                PingReply reply = p.Send(System.Configuration.ConfigurationManager.AppSettings["UpdateHost"], 5000);
                p.Dispose();
                if (reply.Status == IPStatus.Success)
                {
                    // バージョンチェック
                    var my_ver = Assembly.GetExecutingAssembly().GetName().Version;
                    MyVersionData vd = MyVersionData.Read();

                    string url = "https://sourceforge.net/projects/shortcutmaker/";
                    if (my_ver.CompareTo(vd.Version) < 0)
                    {
                        string message = "New version detected.";
                        string message2 = string.Format("shortcut maker v{0} released. Download the new version?", vd.Version.ToString());
                        if (System.Windows.Forms.DialogResult.Yes == MessageBox.Show(message2, message, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            Process.Start(url);
                            // True makes Main exit without showing FormMain.
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}

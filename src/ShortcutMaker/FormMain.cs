using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ShortcutMaker
{
    /// <summary>
    /// Main window: edits the shortcut sets and options in Program.cfg, saving every change at
    /// once, and runs the remapping for as long as it is open.
    /// </summary>
    public partial class FormMain : Form
    {
        private ThProcessCheck thProcessCheck;

        public FormMain()
        {
            InitializeComponent();
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            cbShowTooltip.Checked = Program.cfg.bShowTooltip;
            cbUpdateCheck.Checked = Program.cfg.bUpdateCheck;
            cbShowKeypress.Checked = Program.cfg.bShowKeypress;

            foreach (string sName in Program.cfg.shortcuts.Keys)
            {
                lbApplications.Items.Add(sName);
            }
            lbApplications.SelectedIndex = 0;

            thProcessCheck = new ThProcessCheck();
            thProcessCheck.ChangedActiveProcess += new ThProcessCheck.ChangedActiveProcessHandler(thProcessCheck_ChangedActiveProcess);
            thProcessCheck.ShortcutEvent += new ThProcessCheck.ShortcutEventHandler(thProcessCheck_ShortcutEvent);
        }

        #region Shortcut sets
        private string SelectedSetName()
        {
            return (string)lbApplications.SelectedItem;
        }

        private void lbApplications_SelectedIndexChanged(object sender, EventArgs e)
        {
            lbShortcuts.Items.Clear();
            if (SelectedSetName() != null)
            {
                lbShortcuts.Items.AddRange(Program.cfg.shortcuts[SelectedSetName()].data.ToArray());
            }
        }

        private void btnAddApp_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Programs (*.exe)|*.exe|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                // The set is named after the process name that ThProcessCheck looks for.
                string sName = Path.GetFileNameWithoutExtension(dlg.FileName);
                if (!Program.cfg.shortcuts.ContainsKey(sName))
                {
                    Program.cfg.shortcuts.Add(sName, new ShortcutData(new string[0], dlg.FileName));
                    lbApplications.Items.Add(sName);
                    Program.cfg.Write();
                }
                lbApplications.SelectedItem = sName;
            }
        }

        private void btnRemoveApp_Click(object sender, EventArgs e)
        {
            string sName = SelectedSetName();
            if (sName == null || sName == "Global")
                return;

            Program.cfg.shortcuts.Remove(sName);
            lbApplications.Items.Remove(sName);
            lbApplications.SelectedIndex = 0;
            Program.cfg.Write();
        }
        #endregion

        #region Entries
        /// <summary>
        /// A box has captured a key once its text is neither empty nor the hint KeyHookTextbox
        /// starts with.
        /// </summary>
        private static bool HasCapturedKey(KeyHookTextbox tb)
        {
            return tb.Text != "" && tb.Text != "key press here";
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (!HasCapturedKey(tbInput) || !HasCapturedKey(tbOutput))
            {
                MessageBox.Show(this, "Press a key combination in both boxes first.", Text);
                return;
            }

            string sEntry = tbInput.Text + "=" + tbOutput.Text;
            Program.cfg.shortcuts[SelectedSetName()].data.Add(sEntry);
            lbShortcuts.Items.Add(sEntry);
            Program.cfg.Write();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            int iIndex = lbShortcuts.SelectedIndex;
            if (iIndex < 0)
                return;

            Program.cfg.shortcuts[SelectedSetName()].data.RemoveAt(iIndex);
            lbShortcuts.Items.RemoveAt(iIndex);
            Program.cfg.Write();
        }
        #endregion

        #region Options
        private void cbShowTooltip_CheckedChanged(object sender, EventArgs e)
        {
            Program.cfg.bShowTooltip = cbShowTooltip.Checked;
            Program.cfg.Write();
        }

        private void cbUpdateCheck_CheckedChanged(object sender, EventArgs e)
        {
            Program.cfg.bUpdateCheck = cbUpdateCheck.Checked;
            Program.cfg.Write();
        }

        private void cbShowKeypress_CheckedChanged(object sender, EventArgs e)
        {
            Program.cfg.bShowKeypress = cbShowKeypress.Checked;
            Program.cfg.Write();
        }
        #endregion

        #region Remapping events
        // Both arrive on other threads (the timer and the hook), so they move to this window's.
        private void thProcessCheck_ChangedActiveProcess(Process ActiveProcess, String ProcessName)
        {
            BeginInvoke((MethodInvoker)delegate { lblActiveProcess.Text = "Active: " + ProcessName; });
        }

        private void thProcessCheck_ShortcutEvent(Keys[] shortcutKeys)
        {
            string sKeys = string.Join("+", shortcutKeys);
            BeginInvoke((MethodInvoker)delegate
            {
                cbKeypress.Items.Insert(0, sKeys);
                cbKeypress.SelectedIndex = 0;

                if (Program.cfg.bShowTooltip)
                {
                    // Below the caret of the window in front, or at the mouse without one.
                    Rectangle rCaret = UtilFunc.GetTargetCaretRect();
                    Point ptScreen = rCaret.IsEmpty ? Cursor.Position : new Point(rCaret.Left, rCaret.Bottom);
                    ttKeypress.Show(sKeys, this, PointToClient(ptScreen), 2000);
                }
            });
        }
        #endregion
    }
}

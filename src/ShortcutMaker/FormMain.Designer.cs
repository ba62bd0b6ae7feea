namespace ShortcutMaker
{
    partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblApplications = new System.Windows.Forms.Label();
            this.lbApplications = new System.Windows.Forms.ListBox();
            this.btnAddApp = new System.Windows.Forms.Button();
            this.btnRemoveApp = new System.Windows.Forms.Button();
            this.lbShortcuts = new ShortcutMaker.KeysDrawListBox();
            this.tbInput = new ShortcutMaker.KeyHookTextbox();
            this.lblEqual = new System.Windows.Forms.Label();
            this.tbOutput = new ShortcutMaker.KeyHookTextbox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.cbShowTooltip = new System.Windows.Forms.CheckBox();
            this.cbUpdateCheck = new System.Windows.Forms.CheckBox();
            this.cbShowKeypress = new System.Windows.Forms.CheckBox();
            this.lblActiveProcess = new System.Windows.Forms.Label();
            this.cbKeypress = new ShortcutMaker.KeyDrawComboBox();
            this.ttKeypress = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblApplications
            // 
            this.lblApplications.AutoSize = true;
            this.lblApplications.Location = new System.Drawing.Point(12, 9);
            this.lblApplications.Name = "lblApplications";
            this.lblApplications.Text = "Shortcut sets";
            // 
            // lbApplications
            // 
            this.lbApplications.Location = new System.Drawing.Point(12, 25);
            this.lbApplications.Name = "lbApplications";
            this.lbApplications.Size = new System.Drawing.Size(150, 225);
            this.lbApplications.TabIndex = 0;
            this.lbApplications.SelectedIndexChanged += new System.EventHandler(this.lbApplications_SelectedIndexChanged);
            // 
            // btnAddApp
            // 
            this.btnAddApp.Location = new System.Drawing.Point(12, 256);
            this.btnAddApp.Name = "btnAddApp";
            this.btnAddApp.Size = new System.Drawing.Size(150, 23);
            this.btnAddApp.TabIndex = 1;
            this.btnAddApp.Text = "Add application...";
            this.btnAddApp.Click += new System.EventHandler(this.btnAddApp_Click);
            // 
            // btnRemoveApp
            // 
            this.btnRemoveApp.Location = new System.Drawing.Point(12, 285);
            this.btnRemoveApp.Name = "btnRemoveApp";
            this.btnRemoveApp.Size = new System.Drawing.Size(150, 23);
            this.btnRemoveApp.TabIndex = 2;
            this.btnRemoveApp.Text = "Remove application";
            this.btnRemoveApp.Click += new System.EventHandler(this.btnRemoveApp_Click);
            // 
            // lbShortcuts
            // 
            this.lbShortcuts.Location = new System.Drawing.Point(175, 25);
            this.lbShortcuts.Name = "lbShortcuts";
            this.lbShortcuts.Size = new System.Drawing.Size(440, 195);
            this.lbShortcuts.TabIndex = 3;
            // 
            // tbInput
            // 
            this.tbInput.Location = new System.Drawing.Point(175, 228);
            this.tbInput.Name = "tbInput";
            this.tbInput.Size = new System.Drawing.Size(170, 20);
            this.tbInput.TabIndex = 4;
            // 
            // lblEqual
            // 
            this.lblEqual.AutoSize = true;
            this.lblEqual.Location = new System.Drawing.Point(350, 231);
            this.lblEqual.Name = "lblEqual";
            this.lblEqual.Text = "=";
            // 
            // tbOutput
            // 
            this.tbOutput.Location = new System.Drawing.Point(365, 228);
            this.tbOutput.Name = "tbOutput";
            this.tbOutput.Size = new System.Drawing.Size(170, 20);
            this.tbOutput.TabIndex = 5;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(540, 226);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 6;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(540, 255);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 7;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // cbShowTooltip
            // 
            this.cbShowTooltip.AutoSize = true;
            this.cbShowTooltip.Checked = true;
            this.cbShowTooltip.Location = new System.Drawing.Point(175, 260);
            this.cbShowTooltip.Name = "cbShowTooltip";
            this.cbShowTooltip.TabIndex = 8;
            this.cbShowTooltip.Text = "Show tooltip";
            this.cbShowTooltip.CheckedChanged += new System.EventHandler(this.cbShowTooltip_CheckedChanged);
            // 
            // cbUpdateCheck
            // 
            this.cbUpdateCheck.AutoSize = true;
            this.cbUpdateCheck.Checked = true;
            this.cbUpdateCheck.Location = new System.Drawing.Point(175, 283);
            this.cbUpdateCheck.Name = "cbUpdateCheck";
            this.cbUpdateCheck.TabIndex = 9;
            this.cbUpdateCheck.Text = "Check for updates";
            this.cbUpdateCheck.CheckedChanged += new System.EventHandler(this.cbUpdateCheck_CheckedChanged);
            // 
            // cbShowKeypress
            // 
            this.cbShowKeypress.AutoSize = true;
            this.cbShowKeypress.Checked = true;
            this.cbShowKeypress.Location = new System.Drawing.Point(175, 306);
            this.cbShowKeypress.Name = "cbShowKeypress";
            this.cbShowKeypress.TabIndex = 10;
            this.cbShowKeypress.Text = "Show keypress";
            this.cbShowKeypress.CheckedChanged += new System.EventHandler(this.cbShowKeypress_CheckedChanged);
            // 
            // lblActiveProcess
            // 
            this.lblActiveProcess.AutoSize = true;
            this.lblActiveProcess.Location = new System.Drawing.Point(340, 289);
            this.lblActiveProcess.Name = "lblActiveProcess";
            this.lblActiveProcess.Text = "Active: Global";
            // 
            // cbKeypress
            // 
            this.cbKeypress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbKeypress.Location = new System.Drawing.Point(340, 306);
            this.cbKeypress.Name = "cbKeypress";
            this.cbKeypress.Size = new System.Drawing.Size(275, 21);
            this.cbKeypress.TabIndex = 11;
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(630, 345);
            this.Controls.Add(this.lblApplications);
            this.Controls.Add(this.lbApplications);
            this.Controls.Add(this.btnAddApp);
            this.Controls.Add(this.btnRemoveApp);
            this.Controls.Add(this.lbShortcuts);
            this.Controls.Add(this.tbInput);
            this.Controls.Add(this.lblEqual);
            this.Controls.Add(this.tbOutput);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.cbShowTooltip);
            this.Controls.Add(this.cbUpdateCheck);
            this.Controls.Add(this.cbShowKeypress);
            this.Controls.Add(this.lblActiveProcess);
            this.Controls.Add(this.cbKeypress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.Text = "ShortcutMaker";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblApplications;
        private System.Windows.Forms.ListBox lbApplications;
        private System.Windows.Forms.Button btnAddApp;
        private System.Windows.Forms.Button btnRemoveApp;
        private ShortcutMaker.KeysDrawListBox lbShortcuts;
        private ShortcutMaker.KeyHookTextbox tbInput;
        private System.Windows.Forms.Label lblEqual;
        private ShortcutMaker.KeyHookTextbox tbOutput;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.CheckBox cbShowTooltip;
        private System.Windows.Forms.CheckBox cbUpdateCheck;
        private System.Windows.Forms.CheckBox cbShowKeypress;
        private System.Windows.Forms.Label lblActiveProcess;
        private ShortcutMaker.KeyDrawComboBox cbKeypress;
        private System.Windows.Forms.ToolTip ttKeypress;
    }
}

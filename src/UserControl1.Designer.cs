namespace option_seria1
{
    partial class UserControl1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.nToolbar1 = new Nevron.UI.WinForm.Controls.NToolbar();
            this.nComboBoxCommand1 = new Nevron.UI.WinForm.Controls.NComboBoxCommand();
            this.nComboBoxCommand2 = new Nevron.UI.WinForm.Controls.NComboBoxCommand();
            this.nComboBoxCommand3 = new Nevron.UI.WinForm.Controls.NComboBoxCommand();
            this.dataTable1 = new System.Data.DataTable("dataTable1");
            this.dataTable2 = new System.Data.DataTable("dataTable2");
            this.dataTable3 = new System.Data.DataTable("dataTable3");
            this.dataTable6 = new System.Data.DataTable("dataTable6");
            this.dataTable11 = new System.Data.DataTable("dataTable11");
            this.dataTable12 = new System.Data.DataTable("dataTable12");
            this.dataTable13 = new System.Data.DataTable("dataTable13");
            this.nToolbar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // nToolbar1
            // 
            this.nToolbar1.Controls.Add(this.nComboBoxCommand1.HostedControl);
            this.nToolbar1.Controls.Add(this.nComboBoxCommand2.HostedControl);
            this.nToolbar1.Controls.Add(this.nComboBoxCommand3.HostedControl);
            this.nToolbar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.nToolbar1.Name = "nToolbar1";
            // 
            // nComboBoxCommand1
            // 
            this.nComboBoxCommand1.HostedControl.SelectedIndexChanged += new System.EventHandler(this.nComboBoxCommand1_SelectedIndexChanged);
            // 
            // UserControl1
            // 
            this.Controls.Add(this.nToolbar1);
            this.Name = "UserControl1";
            this.nToolbar1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.Timer timer1;
        internal Nevron.UI.WinForm.Controls.NToolbar nToolbar1;
        internal Nevron.UI.WinForm.Controls.NComboBoxCommand nComboBoxCommand1;
        internal Nevron.UI.WinForm.Controls.NComboBoxCommand nComboBoxCommand2;
        internal Nevron.UI.WinForm.Controls.NComboBoxCommand nComboBoxCommand3;
        internal System.Data.DataTable dataTable1;
        internal System.Data.DataTable dataTable2;
        internal System.Data.DataTable dataTable3;
        internal System.Data.DataTable dataTable6;
        internal System.Data.DataTable dataTable11;
        internal System.Data.DataTable dataTable12;
        internal System.Data.DataTable dataTable13;
    }
}

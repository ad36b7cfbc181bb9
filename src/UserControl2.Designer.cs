namespace option_seria1
{
    partial class UserControl2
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.nComboBox2 = new Nevron.UI.WinForm.Controls.NComboBox();
            this.nComboBox1 = new Nevron.UI.WinForm.Controls.NComboBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.nButton1 = new Nevron.UI.WinForm.Controls.NButton();
            this.nButton2 = new Nevron.UI.WinForm.Controls.NButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.nDataGridView2 = new Nevron.UI.WinForm.Controls.NDataGridView();
            this.nDataGridView3 = new Nevron.UI.WinForm.Controls.NDataGridView();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.treeView1);
            this.panel1.Controls.Add(this.nButton2);
            this.panel1.Controls.Add(this.nButton1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.nComboBox1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.nComboBox2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Name = "panel1";
            this.panel1.Width = 260;
            // 
            // label1, label2, label3
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Name = "label1";
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Name = "label2";
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Name = "label3";
            // 
            // nComboBox2
            // 
            this.nComboBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.nComboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.nComboBox2.Name = "nComboBox2";
            this.nComboBox2.SelectedIndexChanged += new System.EventHandler(this.nComboBox2_SelectedIndexChanged);
            // 
            // nComboBox1
            // 
            this.nComboBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.nComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.nComboBox1.Name = "nComboBox1";
            this.nComboBox1.SelectedIndexChanged += new System.EventHandler(this.nComboBox1_SelectedIndexChanged);
            // 
            // nButton1
            // 
            this.nButton1.Dock = System.Windows.Forms.DockStyle.Top;
            this.nButton1.Name = "nButton1";
            this.nButton1.Click += new System.EventHandler(this.nButton1_Click);
            // 
            // nButton2
            // 
            this.nButton2.Dock = System.Windows.Forms.DockStyle.Top;
            this.nButton2.Name = "nButton2";
            this.nButton2.Click += new System.EventHandler(this.nButton2_Click);
            // 
            // treeView1
            // 
            this.treeView1.CheckBoxes = true;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Name = "treeView1";
            this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.nDataGridView3);
            this.panel2.Controls.Add(this.nDataGridView2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Height = 140;
            this.panel2.Name = "panel2";
            // 
            // nDataGridView2
            // 
            this.nDataGridView2.AllowUserToAddRows = false;
            this.nDataGridView2.ColumnCount = 1;
            this.nDataGridView2.Dock = System.Windows.Forms.DockStyle.Left;
            this.nDataGridView2.Name = "nDataGridView2";
            this.nDataGridView2.RowCount = 4;
            this.nDataGridView2.RowHeadersWidth = 170;
            this.nDataGridView2.Width = 500;
            // 
            // nDataGridView3
            // 
            this.nDataGridView3.AllowUserToAddRows = false;
            this.nDataGridView3.ColumnCount = 1;
            this.nDataGridView3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nDataGridView3.Name = "nDataGridView3";
            this.nDataGridView3.RowCount = 5;
            this.nDataGridView3.RowHeadersWidth = 220;
            // 
            // UserControl2
            // 
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "UserControl2";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.Label label3;
        internal Nevron.UI.WinForm.Controls.NComboBox nComboBox2;
        internal Nevron.UI.WinForm.Controls.NComboBox nComboBox1;
        internal System.Windows.Forms.TreeView treeView1;
        internal Nevron.UI.WinForm.Controls.NButton nButton1;
        internal Nevron.UI.WinForm.Controls.NButton nButton2;
        internal System.Windows.Forms.TabControl tabControl1;
        internal Nevron.UI.WinForm.Controls.NDataGridView nDataGridView2;
        internal Nevron.UI.WinForm.Controls.NDataGridView nDataGridView3;
    }
}

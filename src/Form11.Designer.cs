namespace option_seria1
{
    partial class Form11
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.numericSamt = new System.Windows.Forms.NumericUpDown();
            this.numericBetta = new System.Windows.Forms.NumericUpDown();
            this.numericLambda = new System.Windows.Forms.NumericUpDown();
            this.numericMin = new System.Windows.Forms.NumericUpDown();
            this.numericMax = new System.Windows.Forms.NumericUpDown();
            this.checkStart = new System.Windows.Forms.CheckBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label { Text = "samt (ATM IV, %)", AutoSize = true }, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.numericSamt, 1, 0);
            this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label { Text = "betta", AutoSize = true }, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.numericBetta, 1, 1);
            this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label { Text = "lambda", AutoSize = true }, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.numericLambda, 1, 2);
            this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label { Text = "min IV, %", AutoSize = true }, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.numericMin, 1, 3);
            this.tableLayoutPanel1.Controls.Add(new System.Windows.Forms.Label { Text = "max IV, %", AutoSize = true }, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.numericMax, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.checkStart, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.buttonOk, 1, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            // 
            // numericSamt
            // 
            this.numericSamt.DecimalPlaces = 2;
            this.numericSamt.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numericSamt.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericSamt.Name = "numericSamt";
            // 
            // numericBetta
            // 
            this.numericBetta.DecimalPlaces = 3;
            this.numericBetta.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericBetta.Minimum = new decimal(new int[] { 100, 0, 0, -2147483648 });
            this.numericBetta.Name = "numericBetta";
            // 
            // numericLambda
            // 
            this.numericLambda.DecimalPlaces = 3;
            this.numericLambda.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericLambda.Minimum = new decimal(new int[] { 100, 0, 0, -2147483648 });
            this.numericLambda.Name = "numericLambda";
            // 
            // numericMin
            // 
            this.numericMin.DecimalPlaces = 2;
            this.numericMin.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numericMin.Name = "numericMin";
            // 
            // numericMax
            // 
            this.numericMax.DecimalPlaces = 2;
            this.numericMax.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numericMax.Name = "numericMax";
            // 
            // checkStart
            // 
            this.checkStart.Name = "checkStart";
            this.checkStart.Text = "Старт";
            // 
            // buttonOk
            // 
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // Form11
            // 
            this.AcceptButton = this.buttonOk;
            this.ClientSize = new System.Drawing.Size(300, 200);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Form11";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        internal System.Windows.Forms.NumericUpDown numericSamt;
        internal System.Windows.Forms.NumericUpDown numericBetta;
        internal System.Windows.Forms.NumericUpDown numericLambda;
        internal System.Windows.Forms.NumericUpDown numericMin;
        internal System.Windows.Forms.NumericUpDown numericMax;
        internal System.Windows.Forms.CheckBox checkStart;
        internal System.Windows.Forms.Button buttonOk;
    }
}

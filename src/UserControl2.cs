using System;
using System.Windows.Forms;

namespace option_seria1
{
    /// <summary>
    /// The visible panel: portfolio and base asset, the tree of futures and their series, the
    /// series tabs, the own-IV and position profile buttons.
    /// </summary>
    public partial class UserControl2 : UserControl
    {
        public UserControl2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the tree of a base asset ("Все": of all): its futures with live options, each
        /// with its series; a series that has a tab comes checked.
        /// </summary>
        internal void Tree(string ba)
        {
            option_seria1.My_node m = option_seria1.My_nodes;
            m.Name_BA = ba;
            m.n = 0;
            treeView1.Nodes.Clear();
            foreach (string fut in option_seria1.Lst1)
            {
                if (ba != "Все" && fut.Split('-')[0] != ba) continue;
                TreeNode node = treeView1.Nodes.Add(fut, fut);
                m.names_fut[m.n] = fut;
                m.nsers_in_node[m.n] = 0;
                foreach (string series in UserControl1.Series(fut))
                {
                    m.names_in_node[m.n, m.nsers_in_node[m.n]++] = series;
                    node.Nodes.Add(series, series).Checked = option_seria1.LNTabPage.Exists(t => t.Name == series);
                }
                m.n++;
            }
            treeView1.ExpandAll();
        }

        private void nComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (nComboBox1.SelectedItem != null)
                Tree(nComboBox1.SelectedItem.ToString());
        }

        /// <summary>
        /// The portfolio chosen here is the one U1's list, aligned with this one, holds.
        /// </summary>
        private void nComboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            option_seria1.U1.nComboBoxCommand3.HostedControl.SelectedIndex = nComboBox2.SelectedIndex;
        }

        /// <summary>
        /// A checked series gets its tab, unless it has one; an unchecked one loses it.
        /// </summary>
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Parent == null) return;
            string fut = e.Node.Parent.Name, series = e.Node.Name;
            int i = option_seria1.LNTabPage.FindIndex(t => t.Name == series);
            if (e.Node.Checked && i < 0)
            {
                UserControl1 u1 = option_seria1.U1;
                u1.nComboBoxCommand1.HostedControl.SelectedIndex = u1.nComboBoxCommand1.Items.IndexOf(fut);
                if (!option_seria1.result.Contains(series)) option_seria1.result.Add(series);
                u1.Spisok_Striks(fut, series, option_seria1.N_Serues++);
            }
            else if (!e.Node.Checked && i > -1)
            {
                tabControl1.TabPages.Remove(option_seria1.LNTabPage[i]);
                option_seria1.LNTabPage.RemoveAt(i);
                option_seria1.LNDataGridView.RemoveAt(i);
            }
        }

        /// <summary>
        /// Removes every series tab.
        /// </summary>
        internal void All_KillTab()
        {
            foreach (TabPage page in option_seria1.LNTabPage)
                tabControl1.TabPages.Remove(page);
            option_seria1.LNTabPage.Clear();
            option_seria1.LNDataGridView.Clear();
        }

        private void nButton1_Click(object sender, EventArgs e)
        {
            if (nComboBox1.SelectedIndex < 1) return;
            option_seria1.f11 = new Form11(nComboBox1.SelectedItem.ToString());
            option_seria1.f11.Show();
        }

        private void nButton2_Click(object sender, EventArgs e)
        {
            if (option_seria1.f1 != null) option_seria1.f1.Close();
            option_seria1.f1 = new Form1();
            option_seria1.f1.Show();
        }
    }
}

/*
 * Exercises the option series panel end to end through its static state: each test opens the host,
 * checks series in the tree or picks menu items, then asserts on the tabs, the shared quote table
 * All_Prt_Opt, the grids and an exported workbook. Pump waits until a table cell is filled, since
 * quotes arrive after the check.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using Xunit;
using Panel = option_seria1.option_seria1;

namespace option_seria1.Tests
{
    public class SeriesTests : HostTest
    {
        [Fact]
        public void CheckedSeriesOpenTabsFedByQuotes()
        {
            Open();
            // Tabs are named by expiry date and appear in the order the series were checked.
            Check("RTS", "RTS-3.30", "21.03.2030", "RTS-6.30", "20.06.2030");
            Assert.Equal(new[] { "21.03.2030", "20.06.2030" }, Panel.U2.tabControl1.TabPages.Cast<TabPage>().Select(t => t.Name));
            // Slot 0 is the restored series' (OnConnected), so checked series take rows 10.. and 20..
            Pump(() => Panel.All_Prt_Opt[20, 1] != null);
            // Strike 95000 of each series: put, call, synthetic F = K + C - P, straddle, IV, time value, GO.
            Assert.Equal(new[] { " Страйки", "95000", "100000", "105000" }, Enumerable.Range(0, 4).Select(c => Panel.All_Prt_Opt[10, c]));
            // Put 19500 and call 24500 give F = 95000 + 24500 - 19500 = 100000 and straddle 19500
            // + 24500 = 44000; row 16 stays null.
            Assert.Equal(new[] { "19500", "24500", "100000", "44000", "30", null, "39000", "4900", "5100" },
                Enumerable.Range(11, 9).Select(r => Panel.All_Prt_Opt[r, 1]));
            // The second series gives 95000 + 26000 - 20000 = 101000 and straddle 46000.
            Assert.Equal(new[] { "20000", "26000", "101000", "46000" }, Enumerable.Range(21, 4).Select(r => Panel.All_Prt_Opt[r, 1]));
            // Grid row 3, cell 0 of the second tab mirrors table row 23, column 1.
            Assert.Equal("101000", Panel.LNDataGridView[1].Rows[3].Cells[0].Value);
            Assert.Equal("Синтетич. F ", Panel.LNDataGridView[1].Rows[3].HeaderCell.Value);

            // Unchecking a series node must drop only its own tab.
            Panel.U2.treeView1.Nodes["RTS-3.30"].Nodes["21.03.2030"].Checked = false;
            Assert.Equal(new[] { "20.06.2030" }, Panel.LNTabPage.Select(t => t.Name));
            // Checking an Si node while the filter shows every underlying switches the filter to
            // Si without losing the check.
            Panel.U2.nComboBox1.SelectedItem = "Все";
            Panel.U2.treeView1.Nodes["Si-6.30"].Nodes["14.06.2030"].Checked = true;
            Assert.Equal("Si", Panel.U2.nComboBox1.SelectedItem);
            Assert.True(Panel.U2.treeView1.Nodes["Si-6.30"].Nodes["14.06.2030"].Checked);
            Assert.Equal(2, Panel.LNTabPage.Count);
        }

        [Fact]
        public void ChoosingFuturesListsItsSeries()
        {
            Open();
            Panel.U1.nComboBoxCommand1.HostedControl.SelectedItem = "Si-6.30";
            Assert.Equal(new[] { "14.06.2030" }, Panel.U1.nComboBoxCommand2.HostedControl.Items.Cast<string>());
            Panel.U2.nComboBox1.SelectedItem = "Si";
            Assert.Equal(new[] { "Si-3.30", "Si-6.30" }, Panel.U2.treeView1.Nodes.Cast<TreeNode>().Select(n => n.Name));
        }

        [Fact]
        public void DisconnectRemovesEverySeriesTab()
        {
            Open();
            Check("Si", "Si-3.30", "15.03.2030", "Si-6.30", "14.06.2030");
            // Disconnect must clear the tab control and both per-tab lists together.
            panel.Disconnect();
            Assert.Empty(Panel.U2.tabControl1.TabPages);
            Assert.Empty(Panel.LNTabPage);
            Assert.Empty(Panel.LNDataGridView);
        }

        [Fact]
        public void ExportWritesTheSeriesTables()
        {
            // Deleting the workbook first ensures the assertions read this run's export.
            File.Delete("Портфель опционной серии.xls");
            Open();
            Check("Si", "Si-3.30", "15.03.2030");
            // Waiting for row 13 ensures the export holds quotes, not empty cells.
            Pump(() => Panel.All_Prt_Opt[13, 1] != null);
            Panel.U2.ContextMenuStrip.Items[0].PerformClick();
            using (var file = File.OpenRead("Портфель опционной серии.xls"))
            {
                var sheet = new HSSFWorkbook(file).GetSheet("Портфель опционной серии");
                Assert.Equal("Дата", sheet.GetRow(0).GetCell(4).StringCellValue);
                // Sheet row 15 carries the table's strike header row.
                Assert.Equal(Panel.All_Prt_Opt[10, 2], sheet.GetRow(15).GetCell(2).StringCellValue);
                Assert.Equal("90000", sheet.GetRow(18).GetCell(1).StringCellValue);
            }
        }

        [Fact]
        public void TestCommandShowsTheFirstOption()
        {
            Open();
            // Item 1 must open exactly one modal window.
            Assert.Equal(1, Modals(() => Panel.U2.ContextMenuStrip.Items[1].PerformClick()));
            Assert.Equal("RI95000C30", panel.option1.code);
        }
    }
}

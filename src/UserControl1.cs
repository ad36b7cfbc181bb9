using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ITINConnection;
using Nevron.UI.WinForm.Controls;

namespace option_seria1
{
    /// <summary>
    /// Holds the panel's data and is never shown: the quote tables, the futures, series and
    /// portfolio lists, and the timer that lays the open series out in Prt_Opt and All_Prt_Opt.
    /// </summary>
    public partial class UserControl1 : UserControl
    {
        public UserControl1()
        {
            InitializeComponent();
            // Option tables: 0 ticker, 1 code, 2 strike, 3 bid, 4 ask, 5 open interest,
            // 6 theoretical price, 7 IV, 8 step price, 9 futures code, 10 CA/PA, 11 maturity.
            foreach (DataTable t in new[] { dataTable1, dataTable2, dataTable6, dataTable11, dataTable12 })
            {
                t.Columns.AddRange(new[] { new DataColumn("Ticker"), new DataColumn("Code"), new DataColumn("Strike", typeof(double)),
                    new DataColumn("Bid"), new DataColumn("Ask"), new DataColumn("OI"), new DataColumn("Theor"), new DataColumn("IV"),
                    new DataColumn("StepPrice"), new DataColumn("Fut"), new DataColumn("Type"), new DataColumn("Maturity", typeof(DateTime)),
                    new DataColumn("go_buy"), new DataColumn("go_sell") });
            }
            // Futures tables: 0 ticker, 1 ticker (its quote code without "_FT").
            foreach (DataTable t in new[] { dataTable3, dataTable13 })
            {
                t.Columns.AddRange(new[] { new DataColumn("Ticker"), new DataColumn("Code"), new DataColumn("Bid"),
                    new DataColumn("Ask"), new DataColumn("Last"), new DataColumn("Go") });
            }
        }

        /// <summary>
        /// The series (maturities as dd.MM.yyyy) of the live options of a futures; of every futures
        /// for "Все".
        /// </summary>
        internal static List<string> Series(string fut)
        {
            var dates = new List<DateTime>();
            foreach (Security s in option_seria1.securs)
            {
                if (s.security_type.Contains("OPT") && s.status == Security.SecurityStatus.Normal && (s.maturity - DateTime.Now).Days > -1
                    && (fut == "Все" || s.tiker.StartsWith(fut + (s.security_type == "OPTM" ? "M" : "_"))) && !dates.Contains(s.maturity.Date))
                    dates.Add(s.maturity.Date);
            }
            dates.Sort();
            return dates.ConvertAll(d => d.ToString("dd.MM.yyyy"));
        }

        private void nComboBoxCommand1_SelectedIndexChanged(object sender, EventArgs e)
        {
            nComboBoxCommand2.Items.Clear();
            foreach (string s in Series(nComboBoxCommand1.ControlText))
                nComboBoxCommand2.Items.Add(s);
        }

        /// <summary>
        /// Puts the strikes of a series of fut's base asset into slot n, subscribes its calls and
        /// puts through UpSignature, opens the series' tab and shows the base asset's tree.
        /// </summary>
        internal void Spisok_Striks(string fut, string series, int n)
        {
            string ba = fut.Split('-')[0];
            var calls = new List<Security>();
            foreach (Security s in option_seria1.securs)
            {
                if (s.security_type.Contains("OPT") && s.tiker.StartsWith(ba + "-") && s.maturity.ToString("dd.MM.yyyy") == series && s.tiker.LastIndexOf("CA") > 5)
                    calls.Add(s);
            }
            calls.Sort((a, b) => a.strike.CompareTo(b.strike));
            option_seria1.Strickes[n].Clear();
            foreach (Security call in calls)
            {
                int k = option_seria1.Strickes[n].Count;
                option_seria1.Strickes[n].Add((long)call.strike);
                option_seria1.Tickers_striks[n, k, 0] = call.code;
                option_seria1.InstBrirg.TryGetValue(call.tiker.Replace("CA", "PA"), out option_seria1.Tickers_striks[n, k, 1]);
                option_seria1._INSTANCE.UpSignature(call.code);
            }
            var page = new NTabPage { Name = series, Text = series, Tag = n };
            var grid = new NDataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersWidth = 170 };
            page.Controls.Add(grid);
            option_seria1.U2.tabControl1.TabPages.Add(page);
            option_seria1.LNTabPage.Add(page);
            option_seria1.LNDataGridView.Add(grid);
            if (option_seria1.My_nodes.Name_BA != ba)
                option_seria1.U2.nComboBox1.SelectedItem = ba;
        }

        /// <summary>
        /// For each open series: column k+1 of Prt_Opt per strike (row 0 strike, 1 put and 2 call
        /// theoretical price, 3 synthetic F, 4 synthetic straddle, 5 IV, 7 time value, 8 and 9 the
        /// put's and call's GO), shown in the series' grid and copied to All_Prt_Opt rows n*10..n*10+9.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            string[,] p = option_seria1.Prt_Opt;
            option_seria1 panel = option_seria1._INSTANCE;
            for (int i = 0; i < option_seria1.LNTabPage.Count; i++)
            {
                int n = (int)option_seria1.LNTabPage[i].Tag;
                List<long> strikes = option_seria1.Strickes[n];
                lock (option_seria1._locker1) lock (option_seria1._locker2)
                for (int k = 0; k < p.GetLength(1) - 1; k++)
                {
                    for (int r = 0; r < 10; r++) p[r, k + 1] = null;
                    if (k >= strikes.Count) continue;
                    double K = strikes[k], C, P, F;
                    p[0, k + 1] = K.ToString();
                    DataRow call, put, fut;
                    if (!panel.IsSignature(option_seria1.Tickers_striks[n, k, 0], out call) || !panel.IsSignature(option_seria1.Tickers_striks[n, k, 1], out put))
                        continue;
                    p[1, k + 1] = put[6].ToString();
                    p[2, k + 1] = call[6].ToString();
                    p[5, k + 1] = call[7].ToString();
                    p[8, k + 1] = put["go_buy"].ToString();
                    p[9, k + 1] = call["go_buy"].ToString();
                    if (!double.TryParse(p[2, k + 1], out C) || !double.TryParse(p[1, k + 1], out P)) continue;
                    p[3, k + 1] = (K + C - P).ToString();
                    p[4, k + 1] = (C + P).ToString();
                    if (panel.IsSignature(call[9].ToString(), out fut) && double.TryParse(fut["Last"].ToString(), out F))
                        p[7, k + 1] = (C + P - Math.Abs(F - K)).ToString();
                }
                NDataGridView grid = option_seria1.LNDataGridView[i];
                grid.ColumnCount = Math.Max(strikes.Count, 1);
                grid.RowCount = 10;
                for (int r = 0; r < 10; r++)
                {
                    grid.Rows[r].HeaderCell.Value = p[r, 0];
                    for (int k = 0; k < strikes.Count; k++) grid.Rows[r].Cells[k].Value = p[r, k + 1];
                    for (int c = 0; c < p.GetLength(1); c++) option_seria1.All_Prt_Opt[n * 10 + r, c] = p[r, c];
                }
            }
        }
    }
}

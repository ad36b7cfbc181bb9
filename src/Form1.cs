using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ITINConnection;
using SmartX.Controls.CustomControls;

namespace option_seria1
{
    /// <summary>
    /// Position profile: the P/L at expiry of the chosen portfolio's open positions on the chosen
    /// base asset, over the base asset's strikes.
    /// </summary>
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
            string pf = option_seria1.U1.nComboBoxCommand3.ControlText;
            string ba = option_seria1.U2.nComboBox1.SelectedItem + "-";
            Text = L.T("Профиль позиции") + " " + pf + " " + ba.TrimEnd('-');
            var positions = new List<KeyValuePair<Security, OpenPos>>();
            lock (option_seria1._lockerPos)
            {
                foreach (OpenPos p in option_seria1.mOpenPos.Values)
                {
                    Security s = SmartX.Program.DataManager.GetSymbol(p.security);
                    if (p.portfolio == pf && s != null && s.tiker.StartsWith(ba))
                        positions.Add(new KeyValuePair<Security, OpenPos>(s, p));
                }
            }
            var strikes = new SortedSet<double>();
            foreach (Security s in option_seria1.securs)
                if (s.security_type.Contains("OPT") && s.tiker.StartsWith(ba)) strikes.Add(s.strike);
            foreach (double x in strikes)
            {
                double pl = 0;
                foreach (var p in positions)
                {
                    double k = p.Key.strike, payoff = !p.Key.security_type.Contains("OPT") ? x
                        : p.Key.tiker.LastIndexOf("CA") > 5 ? Math.Max(x - k, 0) : Math.Max(k - x, 0);
                    pl += p.Value.amount * (payoff - p.Value.price);
                }
                chart1.Series[0].Points.AddXY(x, pl);
            }
        }
    }
}

/*
 * Computes the profile once, in the constructor, from the open positions and the option list. Each
 * redraw, including every resize, scales it into the client area. Later quote or position changes
 * show only in a new Form1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ITINConnection;
using SmartX.Controls.CustomControls;

namespace option_seria1
{
    /// <summary>
    /// Position profile: the P/L at expiry of the chosen portfolio's open positions on the chosen
    /// base asset, over the base asset's strikes. It is drawn here: Mono's Chart control
    /// implements neither its series nor its points.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>The P/L at expiry by price of the base asset.</summary>
        internal readonly SortedList<double, double> profile = new SortedList<double, double>();

        public Form1()
        {
            InitializeComponent();
            string pf = option_seria1.U1.nComboBoxCommand3.ControlText;
            // The trailing dash makes StartsWith match only this base asset's tickers; TrimEnd
            // removes it again for the title.
            string ba = option_seria1.U2.nComboBox1.SelectedItem + "-";
            Text = L.T("Профиль позиции") + " " + pf + " " + ba.TrimEnd('-');
            var positions = new List<KeyValuePair<Security, OpenPos>>();
            // Positions whose symbol DataManager cannot find are skipped.
            lock (option_seria1._lockerPos)
            {
                foreach (OpenPos p in option_seria1.mOpenPos.Values)
                {
                    Security s = SmartX.Program.DataManager.GetSymbol(p.security);
                    if (p.portfolio == pf && s != null && s.tiker.StartsWith(ba))
                        positions.Add(new KeyValuePair<Security, OpenPos>(s, p));
                }
            }
            // Calls and puts share strikes, so each strike becomes a single key.
            foreach (Security s in option_seria1.securs)
                if (s.security_type.Contains("OPT") && s.tiker.StartsWith(ba)) profile[s.strike] = 0;
            // Keys are copied first because setting a value would break enumeration of the live
            // key list.
            foreach (double x in profile.Keys.ToList())
            {
                double pl = 0;
                foreach (var p in positions)
                {
                    // A non-option pays the price itself. "CA" past index 5 marks a call, anything
                    // else a put. With K=100 and x=110, a call pays 10 and a put pays 0.
                    double k = p.Key.strike, payoff = !p.Key.security_type.Contains("OPT") ? x
                        : p.Key.tiker.LastIndexOf("CA") > 5 ? Math.Max(x - k, 0) : Math.Max(k - x, 0);
                    // For example, amount 2, price 3 and payoff 10 add 14.
                    pl += p.Value.amount * (payoff - p.Value.price);
                }
                profile[x] = pl;
            }
        }

        /// <summary>The profile as a line over axes: strikes along the bottom, P/L to the left.</summary>
        private void Form1_Paint(object sender, PaintEventArgs e)
        {
            if (profile.Count == 0) return;
            // The left margin holds the P/L labels and the bottom margin the strike labels.
            Rectangle area = Rectangle.FromLTRB(90, 20, ClientSize.Width - 30, ClientSize.Height - 40);
            // The P/L range always includes zero so the zero line stays inside the area.
            double x0 = profile.Keys.First(), x1 = profile.Keys.Last(), y0 = Math.Min(0, profile.Values.Min()), y1 = Math.Max(0, profile.Values.Max());
            // Widening an empty range avoids dividing by zero for a single strike or a flat
            // profile.
            if (x1 == x0) x1 = x0 + 1;
            if (y1 == y0) y1 = y0 + 1;
            // Screen y grows downward, so P/L is measured up from the bottom.
            Func<double, double, PointF> at = (x, y) => new PointF(
                (float)(area.Left + (x - x0) / (x1 - x0) * area.Width), (float)(area.Bottom - (y - y0) / (y1 - y0) * area.Height));
            e.Graphics.DrawLine(Pens.Gray, at(x0, 0), at(x1, 0));
            e.Graphics.DrawLine(Pens.Gray, area.Left, area.Top, area.Left, area.Bottom);
            foreach (var p in profile)
            {
                PointF pt = at(p.Key, p.Value);
                e.Graphics.DrawString(p.Key.ToString(), Font, Brushes.Black, pt.X - 20, area.Bottom + 5);
                e.Graphics.DrawString(p.Value.ToString(), Font, Brushes.Black, 5, pt.Y - 7);
            }
            // DrawLines needs at least two points.
            if (profile.Count < 2) return;
            using (var pen = new Pen(Color.Blue, 2)) e.Graphics.DrawLines(pen, profile.Select(p => at(p.Key, p.Value)).ToArray());
        }
    }
}

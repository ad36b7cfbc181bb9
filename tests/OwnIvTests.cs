/*
 * Checks the own-IV dialog that U2.nButton1 opens. The OwnIv helper fills the dialog's fields and
 * presses OK. The tests then read the panel's static volatility tables, the price and IV columns
 * of the option rows after quotes are sent, and the expiry profile. Expected prices come from an
 * undiscounted Black formula on the forward with a smile computed in the test, and N supplies the
 * normal distribution that formula needs.
 */
using System;
using System.Data;
using System.Linq;
using ITINConnection;
using Xunit;
using Panel = option_seria1.option_seria1;

namespace option_seria1.Tests
{
    public class OwnIvTests : HostTest
    {
        /// <summary>
        /// Opens the dialog for the base asset selected in U2.nComboBox1 and sets the level samt,
        /// betta, lambda 0, the IV range 10 to max and the start flag, then confirms. Panel.f11
        /// holds the dialog that the click opened.
        /// </summary>
        static void OwnIv(decimal samt, decimal betta, decimal max, bool start)
        {
            Panel.U2.nButton1.PerformClick();
            Form11 f = Panel.f11;
            f.numericSamt.Value = samt;
            f.numericBetta.Value = betta;
            f.numericLambda.Value = 0;
            f.numericMin.Value = 10;
            f.numericMax.Value = max;
            f.checkStart.Checked = start;
            f.buttonOk.PerformClick();
        }

        /// <summary>
        /// Single throws when no row or more than one row has the code in column 1, so a missing or
        /// duplicated option fails the test.
        /// </summary>
        static DataRow Row(DataTable table, string code)
        {
            return table.Rows.Cast<DataRow>().Single(r => (string)r[1] == code);
        }

        /// <summary>
        /// Standard normal distribution function: erf of |x|/√2 comes from the polynomial, then
        /// erf's odd symmetry gives (1 + erf)/2 for x ≥ 0 and (1 − erf)/2 below zero. For example,
        /// x = 0 gives t = 1, the bracket sums to about 1, so erf ≈ 0 and the result is 0.5.
        /// </summary>
        static double N(double x)
        {
            // Abramowitz and Stegun 7.1.26 for erf.
            double z = Math.Abs(x) / Math.Sqrt(2), t = 1 / (1 + 0.3275911 * z);
            double erf = 1 - t * (0.254829592 + t * (-0.284496736 + t * (1.421413741 + t * (-1.453152027 + t * 1.061405429)))) * Math.Exp(-z * z);
            return x >= 0 ? (1 + erf) / 2 : (1 - erf) / 2;
        }

        [Fact]
        public void OwnIvDialogSetsTheBaseAssetsVolat()
        {
            Open();
            Panel.U2.nComboBox1.SelectedItem = "Si";
            OwnIv(20, 1, 60, true);
            Panel.U2.nComboBox1.SelectedItem = "RTS";
            OwnIv(30, 0, 60, true);
            OwnIv(31, 0, 60, false);
            // Each base asset gets one tVolat entry, in the order it was first set. The second RTS
            // call replaces samt instead of adding an entry, and bVolat keeps the latest start
            // flag for each asset.
            Assert.Equal(new[] { "Si", "RTS" }, Panel.tVolat.Take(2).Select(v => v.name));
            Assert.Equal("31", Panel.tVolat[1].samt);
            Assert.True(Panel.bVolat["Si"]);
            Assert.False(Panel.bVolat["RTS"]);
            Assert.Equal(2, Panel.bVolat.Count);
        }

        [Fact]
        public void StartedOwnIvPricesOffTheSmileClampedStoppedTakesTheQuote()
        {
            Open();
            Check("RTS", "RTS-3.30", "21.03.2030");
            OwnIv(30, 1, 60, true);
            market.SendQuote(market.Quotes["RI105000C30"]);
            market.SendQuote(market.Quotes["RI105000P30"]);
            // T is the days left to the 21.03.2030 expiry plus 19 hours, in years of 365 days. It
            // depends on the clock, so the prices below are checked within ranges rather than
            // exactly.
            double F = 100000, K = 105000, T = ((new DateTime(2030, 3, 21) - DateTime.Now).TotalDays + 19.0 / 24) / 365;
            // x scales the log-moneyness −ln(F/K) by samt and √T. With F/K = 100000/105000, ln ≈
            // −0.0488, so x is positive and the smile vol = samt·(1 + x/6) lies above 30. s is the
            // total deviation vol·√T.
            double x = -Math.Log(F / K) / 30 / Math.Sqrt(T) * 100, vol = 30 * (1 + x / 6), s = vol / 100 * Math.Sqrt(T);
            double d1 = (Math.Log(F / K) + s * s / 2) / s, call = F * N(d1) - K * N(d1 - s);
            DataRow c = Row(Panel.U1.dataTable1, "RI105000C30"), p = Row(Panel.U1.dataTable2, "RI105000P30");
            // The call must equal the Black price within 1. The put is checked through parity, P =
            // C − F + K, with no discounting.
            Assert.InRange(double.Parse((string)c[6]), call - 1, call + 1);
            Assert.InRange(double.Parse((string)p[6]), call - F + K - 1, call - F + K + 1);
            Assert.InRange(double.Parse((string)c[7]), vol - 1e-6, vol + 1e-6);

            // A max of 30.2 lies below the smile vol worked out above, so the IV shown in column 7
            // is clamped to 30.2.
            OwnIv(30, 1, 30.2m, true);
            market.SendQuote(market.Quotes["RI105000C30"]);
            Assert.Equal("30.2", c[7]);
            // A quote for a code the host no longer resolves keeps the quote's own price and IV.
            market.Symbols.RemoveAll(symbol => symbol.code == "RI105000P30");
            market.SendQuote(market.Quotes["RI105000P30"]);
            Assert.Equal(new[] { "24000", "31" }, new[] { p[6], p[7] });

            // With start off, the row takes the price and IV that the quote itself carries.
            OwnIv(30, 1, 60, false);
            market.SendQuote(market.Quotes["RI105000C30"]);
            Assert.Equal(new[] { "19000", "30" }, new[] { c[6], c[7] });
        }

        /// <summary>
        /// Payoff at expiry of a long 100000 call bought at 21500 and a short 105000 put sold at
        /// 24000. At 95000 this gives −21500 + (24000 − 10000) = −7500; at 100000, −21500 + 19000 =
        /// −2500; at 105000, −16500 + 24000 = 7500. The positions sit in RF-001 while MO-001 is
        /// selected, and the assertions expect them to be counted.
        /// </summary>
        [Fact]
        public void ProfileShowsPayoffAtExpiryOverTheStrikes()
        {
            Open(change: m =>
            {
                m.Positions.Clear();
                m.Positions.Add(new OpenPos { portfolio = "RF-001", security = "RI100000C30", amount = 1, price = 21500 });
                m.Positions.Add(new OpenPos { portfolio = "RF-001", security = "RI105000P30", amount = -1, price = 24000 });
            });
            Panel.U2.nComboBox2.SelectedItem = "MO-001";
            Panel.U2.nComboBox1.SelectedItem = "RTS";
            Panel.U2.nButton2.PerformClick();
            var points = Panel.f1.profile;
            Assert.Equal(new[] { 95000.0, 100000, 105000 }, points.Keys);
            Assert.Equal(new[] { -7500.0, -2500, 7500 }, points.Values);
        }
    }
}

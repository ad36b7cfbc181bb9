/*
 * Opens the panel on a fresh market and checks what it shows and keeps: captions, the lists it
 * fills on connect, the mirrors of orders and positions in its static dictionaries, saving and
 * loading templates, and how closing and disposing treat order 1. CancelOrder reaches the panel
 * only through the message loop, so those tests pump the loop before asserting.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ITINConnection;
using Nevron.UI.WinForm.Controls;
using Xunit;
using Panel = option_seria1.option_seria1;

namespace option_seria1.Tests
{
    public class PanelTests : HostTest
    {
        [Fact]
        public void OpensWithPointDecimalsCaptionsRowHeadersAndIcon()
        {
            Open();
            // The panel switches the thread culture so that numbers use a point as the decimal
            // separator.
            Assert.Equal(".", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            Assert.Equal("Портфель опционной серии", panel.Text);
            Assert.Equal("Базисный актив", Panel.U2.label2.Text);
            Assert.Equal("Гамма", Panel.U2.nDataGridView2.Rows[3].HeaderCell.Value);
            Assert.Equal("Sell Call-стреддл", Panel.U2.nDataGridView3.Rows[4].HeaderCell.Value);
            Assert.Equal(NUIManager.Palette.Control, panel.BackColor);
            Assert.Equal(16, panel.Icon.Width);

            // A second opening is refused, and the refused panel's finalizer leaves the open
            // panel's quotes subscribed.
            Check("RTS", "RTS-3.30", "21.03.2030");
            // Constructing a second panel throws InvalidOperationException and opens exactly one
            // modal window, which Modals closes and counts.
            Assert.Equal(1, Modals(() => Assert.Throws<InvalidOperationException>(() => new Panel())));
            // The refused panel is forced through finalization, so the check below would fail if
            // its finalizer unsubscribed the shared subscriber Panel.r.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.True(market.IsSubscribedQuotes("RTS_FUT", "RI100000C30", Panel.r));
        }

        [Fact]
        public void ConnectListsFuturesBaseAssetsAndMatrixPortfolios()
        {
            Open();
            Assert.Equal(new[] { "Все", "RTS-3.30", "RTS-6.30", "Si-3.30", "Si-6.30" }, Panel.U1.nComboBoxCommand1.HostedControl.Items.Cast<string>());
            Assert.Equal(new[] { "Все", "RTS", "Si" }, Panel.U2.nComboBox1.Items.Cast<string>());
            // U2 lists MO-001 where U1 lists RF-001. GetPortfolios marks RF-001 as an EDP slave
            // when its edpId is set and differs from its own portfolio, and the next test clears
            // every edpId and gets RF-001 in both lists.
            Assert.Equal(new[] { "Выберите портфель", "MO-001", "ST-002" }, Panel.U2.nComboBox2.Items.Cast<string>());
            Assert.Equal(new[] { "Выберите портфель", "RF-001", "ST-002" }, Panel.U1.nComboBoxCommand3.HostedControl.Items.Cast<string>());
            // mOpenPos is keyed by the security code followed by the portfolio name.
            Assert.Contains("RI100000C30RF-001", Panel.mOpenPos.Keys);
            Assert.Contains("Si90000C30ST-002", Panel.mOpenPos.Keys);
            Assert.Equal(4, Panel.U1.nComboBoxCommand2.HostedControl.Items.Count);
        }

        [Fact]
        public void WithoutEdpMapListsRfAndStPortfolios()
        {
            Open(change: m => m.Accounts.ForEach(a => a.edpId = ""));
            Assert.Equal(new[] { "Выберите портфель", "RF-001", "ST-002" }, Panel.U2.nComboBox2.Items.Cast<string>());
            Assert.Equal(new[] { "Выберите портфель", "RF-001", "ST-002" }, Panel.U1.nComboBoxCommand3.HostedControl.Items.Cast<string>());
        }

        [Fact]
        public void OrdersAndPositionsAreMirrored()
        {
            Open();
            Assert.Equal(new long[] { 1, 2, 3 }, Panel.mMyOrders.Keys.OrderBy(k => k));
            // The cancel notice is posted to the synchronization context, so Pump runs the message
            // loop until the panel drops the now inactive order 2.
            market.CancelOrder("RF-001", 2, "RTS_FUT", "RTS-3.30_FT", MyOrder.OrderType.StopOrder);
            Pump(() => !Panel.mMyOrders.ContainsKey(2));
            // Requesting the portfolio again resends its positions. The one with amount 0 leaves
            // mOpenPos while the other positions stay.
            market.Positions.Find(p => p.security == "RI100000C30").amount = 0;
            market.RequestPortfolio("RF-001", Panel.p);
            Assert.DoesNotContain("RI100000C30RF-001", Panel.mOpenPos.Keys);
            Assert.Contains("RI95000P30RF-001", Panel.mOpenPos.Keys);
        }

        [Fact]
        public void TemplateRestoresBaseAssetPortfolioAndSeries()
        {
            // GetTempFileName creates an empty file, which SaveTemplate then overwrites.
            string file = Path.GetTempFileName();
            Open();
            Panel.U2.nComboBox2.SelectedItem = "ST-002";
            Check("RTS", "RTS-3.30", "21.03.2030", "RTS-6.30", "20.06.2030");
            panel.SaveTemplate(file);
            // Disposes this panel so that Open can build a new panel on a new market from the
            // saved file.
            Dispose();

            Open(file);
            Assert.Equal("RTS", Panel.U2.nComboBox1.SelectedItem);
            Assert.Equal("ST-002", Panel.U2.nComboBox2.SelectedItem);
            Assert.Equal("ST-002", Panel.U1.nComboBoxCommand3.ControlText);
            // One tab is opened for each checked series, named by its expiry date and in the order
            // the series were checked.
            Assert.Equal(new[] { "21.03.2030", "20.06.2030" }, Panel.LNTabPage.Select(t => t.Name));
            Assert.True(Panel.U2.treeView1.Nodes["RTS-6.30"].Nodes["20.06.2030"].Checked);
        }

        [Fact]
        public void TemplateWithFuturesButNoSeriesOpensNoTab()
        {
            string file = Path.GetTempFileName();
            // A hand-written template with Nodes="0": the futures are restored but no series is
            // checked, so no tab opens.
            File.WriteAllText(file, "<PlugIn B_A=\"RTS\" Base_Acyive=\"RTS-3.30\" Date_Expir=\"21.03.2030\" Nodes=\"0\" />");
            Open(file);
            Assert.Equal("RTS-3.30", Panel.U1.nComboBoxCommand1.ControlText);
            Assert.Empty(Panel.LNTabPage);
        }

        [Fact]
        public void BotOrderRefusesCloseOrdinaryOrdersDoNot()
        {
            Open();
            // While order 1 is active the panel refuses to close. Cancelling it lifts the refusal,
            // and active order 2 does not block closing.
            var ask = panel.AskClose();
            Assert.True(ask.Cancel);
            Assert.Contains("автоматы волатильности", ask.Message);
            market.CancelOrder("RF-001", 1, "RTS_FUT", "RI100000C30", MyOrder.OrderType.StopOrder);
            Pump(() => !Panel.mMyOrders.ContainsKey(1));
            Assert.False(panel.AskClose().Cancel);
        }

        [Fact]
        public void DisposeCancelsBotOrdersAndUnsubscribesEveryQuote()
        {
            Open();
            Check("RTS", "RTS-3.30", "21.03.2030");
            Assert.True(market.IsSubscribedQuotes("RTS_FUT", "RTS-3.30_FT", Panel.r));
            // Disposing opens exactly one modal window, cancels order 1 but not order 2, and drops
            // every quote subscription of Panel.r.
            Assert.Equal(1, Modals(() => panel.DisposePlugIn()));
            Assert.False(market.Orders.Find(o => o.id == 1).active);
            Assert.True(market.Orders.Find(o => o.id == 2).active);
            Assert.DoesNotContain(market.Symbols, s => market.IsSubscribedQuotes("RTS_FUT", s.code, Panel.r));
            // With panel set to null, HostTest.Dispose returns early and does not dispose the
            // plug-in a second time.
            panel = null;
        }
    }
}

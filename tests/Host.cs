using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SmartX.Common.ContractCalculator;
using Xunit;
using Panel = option_seria1.option_seria1;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace option_seria1.Tests
{
    /// <summary>
    /// Drives the panel the way the host's start does (stubs/SmartX/Program.cs), on a fresh market.
    /// </summary>
    public abstract class HostTest : IDisposable
    {
        protected Panel panel;
        protected DataManager market;

        protected void Open(string template = null, Action<DataManager> change = null)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            market = SmartX.Program.DataManager = new DataManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "market.txt"));
            change?.Invoke(market);
            panel = new Panel();
            if (template != null) panel.LoadTemplate(template);
            panel.Show();
            panel.Connect(false);
        }

        public void Dispose()
        {
            if (panel == null) return;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            if (Panel.f1 != null) Panel.f1.Close();
            if (Panel.f11 != null) Panel.f11.Close();
            Modals(() => panel.DisposePlugIn());
            panel.Dispose();
        }

        /// <summary>Runs the message loop until done holds, five seconds at most.</summary>
        protected static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        /// <summary>Runs action, closing each modal window it opens; returns how many it opened.</summary>
        protected static int Modals(Action action)
        {
            int count = 0;
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    count++;
                    f.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return count;
        }

        /// <summary>Chooses a base asset and checks the given series, as the user does in the tree.</summary>
        protected static void Check(string baseAsset, params string[] futuresAndSeries)
        {
            Panel.U2.nComboBox1.SelectedItem = baseAsset;
            for (int i = 0; i < futuresAndSeries.Length; i += 2)
                Panel.U2.treeView1.Nodes[futuresAndSeries[i]].Nodes[futuresAndSeries[i + 1]].Checked = true;
        }
    }
}

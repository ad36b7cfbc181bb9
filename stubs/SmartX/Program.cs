// Stand-in for the trading terminal host: its data manager, serving the market file market.txt,
// and the host's part of the start, which loads a plug-in dll and shows its panel.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ITINConnection;
using ITINDataModel;
using ITINMatrixConnector;
using SmartX.Common.ContractCalculator;
using Calculator = SmartX.Common.PortfolioCalculator.PortfolioCalculator;
using SmartX.Controls.Docking;

namespace SmartX
{
    public static class Program
    {
        public static DataManager DataManager =
            new DataManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "market.txt"));

        /// <summary>Usage: SmartX.exe plug-in.dll</summary>
        [STAThread]
        static void Main(string[] args)
        {
            Type type = Assembly.LoadFrom(args[0]).GetTypes()
                .First(t => typeof(DockablePlugIn).IsAssignableFrom(t) && !t.IsAbstract);
            var plugIn = (DockablePlugIn)Activator.CreateInstance(type);
            string template = type.Name + ".template.xml";
            if (File.Exists(template)) plugIn.LoadTemplate(template);
            plugIn.Size = plugIn.DefaultFloatSize;
            plugIn.Shown += (s, e) => plugIn.Connect(false);
            var timer = new System.Windows.Forms.Timer { Interval = 1000, Enabled = true };
            timer.Tick += (s, e) =>
            {
                plugIn.Tick();
                foreach (var quote in DataManager.Quotes.Values.ToList()) DataManager.SendQuote(quote);
            };
            plugIn.FormClosing += (s, e) =>
            {
                var ask = plugIn.AskClose();
                if (ask.Cancel)
                {
                    e.Cancel = true;
                    MessageBox.Show(ask.Message);
                    return;
                }
                timer.Enabled = false;
                plugIn.SaveTemplate(template);
                plugIn.DisposePlugIn();
            };
            Application.Run(plugIn);
        }
    }
}

namespace SmartX.Common.ContractCalculator
{
    /// <summary>
    /// Symbols, quotes, accounts, orders and positions read from the market file, with quote and
    /// portfolio subscriptions. Line kinds: S (symbol and its quote), A (account), O (order),
    /// P (position); the file's header names their fields.
    /// </summary>
    public class DataManager
    {
        public readonly List<Security> Symbols = new List<Security>();
        public readonly Dictionary<string, Quote> Quotes = new Dictionary<string, Quote>();
        public readonly List<UserAccount> Accounts = new List<UserAccount>();
        public readonly List<MyOrder> Orders = new List<MyOrder>();
        public readonly List<OpenPos> Positions = new List<OpenPos>();
        readonly List<Tuple<string, IQuotesSubscriber>> quoteSubscribers = new List<Tuple<string, IQuotesSubscriber>>();
        readonly List<Tuple<string, IPortfolioListener>> portfolioListeners = new List<Tuple<string, IPortfolioListener>>();

        public bool Connected = true;

        public DataManager(string marketFile)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            foreach (string line in File.ReadAllLines(marketFile))
            {
                string[] f = line.Split(';');
                switch (f[0])
                {
                    case "S":
                        Symbols.Add(new Security
                        {
                            security_type = f[1], tiker = f[2], code = f[3], short_name = f[2],
                            maturity = DateTime.ParseExact(f[4], "dd.MM.yyyy", inv),
                            strike = double.Parse(f[5], inv), step = double.Parse(f[6], inv),
                            status = Security.SecurityStatus.Normal
                        });
                        double[] v = f.Skip(7).Select(x => double.Parse(x, inv)).ToArray();
                        Quotes[f[3]] = new Quote
                        {
                            security_name = f[3], bid = v[0], ask = v[1], last = v[2], open_int = v[3], yield = v[4],
                            offer_price = v[5], step_price = v[6], go_buy = v[7], go_sell = v[8]
                        };
                        break;
                    case "A":
                        Accounts.Add(new UserAccount { name = f[1], portfolio = f[1], exchange = f[2], edpId = f[3], adding = double.Parse(f[4], inv) });
                        break;
                    case "O":
                        Orders.Add(new MyOrder { id = long.Parse(f[1]), portfolio = f[2], security = f[3], mark_order_id = long.Parse(f[4]), active = f[5] == "1" });
                        break;
                    case "P":
                        Positions.Add(new OpenPos { portfolio = f[1], security = f[2], amount = double.Parse(f[3], inv), price = double.Parse(f[4], inv) });
                        break;
                }
            }
        }

        public Security GetSymbol(string code)
        {
            return Symbols.Find(s => s.code == code);
        }

        public IList<Security> GetSymbols()
        {
            return Symbols;
        }

        public IList<UserAccount> GetAccounts()
        {
            return Accounts;
        }

        /// <summary>An account whose edpId names another portfolio is that portfolio's EDP slave.</summary>
        public IEnumerable<Calculator> GetPortfolios()
        {
            return Accounts.Select(a => new Calculator
            {
                PfName = a.portfolio,
                IsEdpSlave = a.edpId != "" && a.edpId != a.portfolio
            }).ToList();
        }

        /// <summary>Subscribing sends the code's current quote at once.</summary>
        public void SubscribeQuotes(string board, string code, IQuotesSubscriber subscriber)
        {
            quoteSubscribers.Add(Tuple.Create(code, subscriber));
            Quote quote;
            if (Quotes.TryGetValue(code, out quote)) subscriber.QuoteUpdate(quote);
        }

        public void UnsubscribeQuotes(string board, string code, IQuotesSubscriber subscriber)
        {
            quoteSubscribers.RemoveAll(t => t.Item1 == code && t.Item2 == subscriber);
        }

        public bool IsSubscribedQuotes(string board, string code, IQuotesSubscriber subscriber)
        {
            return quoteSubscribers.Exists(t => t.Item1 == code && t.Item2 == subscriber);
        }

        /// <summary>Stores a new quote and sends it to the code's subscribers.</summary>
        public void SendQuote(Quote quote)
        {
            Quotes[quote.security_name] = quote;
            foreach (var t in quoteSubscribers.Where(t => t.Item1 == quote.security_name).ToList())
                t.Item2.QuoteUpdate(quote);
        }

        /// <summary>Sends the portfolio's orders, positions and money, and keeps the listener for later changes.</summary>
        public void RequestPortfolio(string name, IPortfolioListener listener)
        {
            portfolioListeners.Add(Tuple.Create(name, listener));
            listener.SetMyOrders(Orders.Where(o => o.portfolio == name).ToList());
            listener.SetOpenPos(Positions.Where(p => p.portfolio == name).ToList());
            UserAccount account = Accounts.Find(a => a.portfolio == name);
            listener.SetMyPortfolio(new Portfolio { name = name, adding = account == null ? 0 : account.adding });
        }

        public void UnsubscribePortfoio(string name, IPortfolioListener listener)
        {
            portfolioListeners.RemoveAll(t => t.Item1 == name && t.Item2 == listener);
        }

        /// <summary>
        /// Makes the order inactive; its listeners hear of it later, through the calling thread's
        /// message loop, never inside this call.
        /// </summary>
        public void CancelOrder(string portfolio, long id, string board, string security, MyOrder.OrderType type)
        {
            MyOrder order = Orders.Find(o => o.id == id && o.portfolio == portfolio);
            if (order == null) return;
            order.active = false;
            var listeners = portfolioListeners.Where(t => t.Item1 == portfolio).Select(t => t.Item2).ToList();
            (SynchronizationContext.Current ?? new SynchronizationContext()).Post(
                _ => listeners.ForEach(l => l.SetMyOrders(new[] { order })), null);
        }
    }
}

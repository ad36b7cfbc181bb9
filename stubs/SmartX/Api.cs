// Stand-in for the trading terminal host's API: only the types and members the plug-in uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ITINConnection;
using ITINDataModel;
using SmartX.Common;

namespace ITINConnection
{
    public enum ConnectionStatus { Disconnected, Connected }

    public class Security
    {
        public enum SecurityStatus { Normal, Suspended }
        public string security_type, tiker, code, short_name;
        public SecurityStatus status;
        public DateTime maturity;
        public double strike, step;
    }

    public class MyOrder
    {
        public enum OrderType { Limit, StopOrder }
        public long id, mark_order_id;
        public string portfolio, security;
        public bool active;

        public static bool IsActive(MyOrder order)
        {
            return order.active;
        }
    }

    public class OpenPos
    {
        public string portfolio, security;
        public double amount, price;
    }

    public class ClosePos { }

    public class MyTrade { }
}

namespace ITINDataModel
{
    public class Quote
    {
        public string security_name;
        public double bid, ask, last, open_int, yield, offer_price, step_price, go_buy, go_sell;
    }

    public class Portfolio
    {
        public string name;
        public double adding;
    }

    public interface IQuotesSubscriber
    {
        IntPtr GetHandle();
        void QuoteUpdate(Quote quote);
    }

    public interface IPortfolioListener
    {
        void SetClosePos(IEnumerable<ClosePos> closepos);
        void SetMyOrders(IEnumerable<MyOrder> myorders);
        void SetMyPortfolio(Portfolio portf);
        void SetMyTrades(IEnumerable<MyTrade> mytrade);
        void SetOpenPos(IEnumerable<OpenPos> openpos);
    }
}

namespace ITINMatrixConnector
{
    public class UserAccount
    {
        public static readonly IComparer<UserAccount> Comparer =
            Comparer<UserAccount>.Create((a, b) => string.CompareOrdinal(a.name, b.name));
        public string name, portfolio, exchange, edpId = "";
        public double adding;
    }
}

namespace SmartX.Common.PortfolioCalculator
{
    public class PortfolioCalculator
    {
        public string PfName;
        public bool IsEdpSlave;
    }
}

namespace SmartX.Controls.CustomControls
{
    /// <summary>Localisation: the texts are shown as written.</summary>
    public static class L
    {
        public static event EventHandler CultureChanged;

        public static string T(string text)
        {
            return text;
        }
    }
}

namespace SmartX.Common
{
    /// <summary>A plug-in's template: attributes of one XML element.</summary>
    public class XmlNodeManager
    {
        readonly XmlElement element;

        public XmlNodeManager(XmlElement element)
        {
            this.element = element;
        }

        public void SetAttribute(string name, string value)
        {
            element.SetAttribute(name, value);
        }

        public string GetAttributeString(string name, string defaultValue)
        {
            return element.HasAttribute(name) ? element.GetAttribute(name) : defaultValue;
        }
    }
}

namespace SmartX.PlugIns
{
    public class BeforeCloseEventArgs : EventArgs
    {
        public bool Cancel;
        public string Message;
    }
}

namespace SmartX.Controls.Docking
{
    /// <summary>
    /// A panel of the host. The public methods are the host's side: Program.Main and the tests
    /// drive the plug-in through them.
    /// </summary>
    public class DockablePlugIn : Form
    {
        public virtual Size DefaultFloatSize { get { return new Size(400, 300); } }

        protected virtual void BeforeClosing(SmartX.PlugIns.BeforeCloseEventArgs e) { }
        protected virtual void OnConnected(bool IsReconnected) { }
        protected virtual void OnDisconnected() { }
        protected virtual void OnTimer() { }
        protected virtual void OnDispose() { }
        protected virtual void OnSavingTemplate(XmlNodeManager manager) { }
        protected virtual void OnLoadingTemplate(XmlNodeManager manager) { }

        public void Connect(bool reconnected) { OnConnected(reconnected); }
        public void Disconnect() { OnDisconnected(); }
        public void Tick() { OnTimer(); }
        public void DisposePlugIn() { OnDispose(); }

        public SmartX.PlugIns.BeforeCloseEventArgs AskClose()
        {
            var e = new SmartX.PlugIns.BeforeCloseEventArgs();
            BeforeClosing(e);
            return e;
        }

        public void SaveTemplate(string file)
        {
            var doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("PlugIn"));
            OnSavingTemplate(new XmlNodeManager(doc.DocumentElement));
            doc.Save(file);
        }

        public void LoadTemplate(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            OnLoadingTemplate(new XmlNodeManager(doc.DocumentElement));
        }
    }
}

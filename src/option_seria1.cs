/*
 * Runs a dockable panel for an options series portfolio. On connection it lists the futures that
 * have live options, lists the trading portfolios, restores the selections saved in the layout
 * template and re-checks the saved series in U2's tree. Every quote subscription goes through the
 * one static listener r, and each subscribed instrument is also recorded as a row in U1's data
 * tables. Later lookups (IsSignature, IsSignatureTicker) and the unsubscribe passes in OnDispose
 * and the finalizer read those rows back. Static fields hold the shared state, from the live
 * instance in _INSTANCE to the price and risk arrays sized in the constructor. Pricing helpers
 * give price, delta and vega from volatility, time, strike and futures price, and open
 * volatility-bot orders block closing and are cancelled on disposal.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Globalization;
using ITINConnection;
using ITINMatrixConnector;
using SmartX.Controls.CustomControls;
using SmartX.Common;
using SmartX.Common.PortfolioCalculator;
using SmartX.PlugIns;
using SmartX.Controls.Docking;
using Nevron.UI.WinForm.Controls;
using System.Security.Permissions;

using GemBox.Spreadsheet;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms.DataVisualization;
using SmartX.Common.ContractCalculator;

namespace option_seria1
{
    [DisplayName("Портфель опционной серии")]
    [Description("Портфель опционной серии")]
    public class option_seria1 : DockablePlugIn
    {
        #region Instance
        /// <summary>
        /// The one live panel. The constructor refuses a second panel while this is set, OnDispose
        /// clears it, and the finalizer acts only when it still points at its own object.
        /// </summary>
        internal static option_seria1 _INSTANCE;
        #endregion
        #region Controls
        /// <summary>
        /// Static so every part of the plugin reaches the same controls. U1 holds the subscription
        /// data tables, toolbar and timer; only U2 is added to the panel's Controls.
        /// </summary>
        public static UserControl1 U1;
        public static UserControl2 U2;
        #endregion
        #region Переменные
        //OBJECT SYNC AREA
        internal static object _locker1 = new object();
        internal static object _locker2 = new object();
        internal static object _locker3 = new object();
        internal static object _locker11 = new object();
        internal static object _locker12 = new object();
        internal static object _locker13 = new object();
        internal static object _lockerA = new object();
        internal static object _lockerPos = new object();
        //

        internal static string Expir_date_Bas_active = null;
        internal static string Active_Strike = null;
        internal static bool Active_Call = true;
        internal static int N_Serues = 0;

        /// <summary>
        /// B_A through Portf hold what OnLoadingTemplate read until OnConnected looks the values up
        /// in the refilled combo boxes. They start empty, so a panel with no saved template falls
        /// back to the first entry of each box.
        /// </summary>
        string B_A = "";
        string Base_Acyive = ""; 
        string Date_Expir = "";
        string Portf = "";
        /// <summary>
        /// Count of checked tree nodes stored in the template; it bounds the loops over NodesCheck
        /// in OnLoadingTemplate and OnConnected.
        /// </summary>
        int N_inode = 0;

        /// <summary>
        /// Futures tickers that have at least one live option. The list is rebuilt and sorted on
        /// every connection and feeds both underlying combo boxes.
        /// </summary>
        internal static List<string> Lst1;
        /// <summary>
        /// Orders keyed by id. Entries whose mark_order_id lies in the bot range decide whether the
        /// panel may close and which orders OnDispose cancels.
        /// </summary>
        internal static Dictionary<long, MyOrder> mMyOrders;
        internal static Dictionary<string, OpenPos> mOpenPos;
        internal static string St_portf;
        internal static string Bas_active;
        /// <summary>
        /// The single quote listener passed to every Subscribe, Unsubscribe and IsSubscribed call,
        /// so subscriptions made here can be matched and removed with the same object.
        /// </summary>
        internal static post r;
        internal static double[,,] dBid;
        internal static double[,,] dAsk;
        /// <summary>
        /// Grid of 100 rows by 91 columns; the Excel export writes only its first 22 columns.
        /// </summary>
        internal static string[,] All_Prt_Opt;
        /// <summary>
        /// Ten rows whose column 0 holds the row captions set in L_CultureChanged; row 6 gets no
        /// caption there.
        /// </summary>
        internal static string[,] Prt_Opt;
        /// <summary>
        /// For_Risk, Strik_For_Risk, Tickers_striks, Strickes and My_nodes all use 20 as their
        /// first dimension. The 91-wide arrays share the column width of Prt_Opt and All_Prt_Opt.
        /// </summary>
        internal static double[,,] For_Risk;
        internal static double[] Strik_For_Risk;
        internal static double[] GO_st2;
        internal static double[] Nc;        
        internal static double[] Np;

        internal static string[,,] Tickers_striks;

        /// <summary>
        /// Lowest mark_order_id of a bot order. Both BeforeClosing and OnDispose end the range
        /// below 5000000.
        /// </summary>
        internal static int Long_Identify = 4000000;
        internal static List<long>[] Strickes;
        internal static string[] items;
        /// <summary>
        /// Names of the checked series loaded from the template. OnSavingTemplate writes its first
        /// entry as Date_Expir, and OnConnected opens the first series from it.
        /// </summary>
        internal static List<string> result;
        /// <summary>
        /// Listener for portfolio requests. Each portfolio is unsubscribed from it before being
        /// requested, so a name reached twice in OnConnected is not requested twice under p.
        /// </summary>
        internal static portf p;
        public Security option1;
        internal static Test t1;
        /// <summary>
        /// Symbol list fetched in OnConnected. Ticker_in_code scans it, so that lookup needs a
        /// prior connection.
        /// </summary>
        internal static IList<Security> securs;
        public String st, st1, st2, st3;
        int iForm = 0;
        internal static bool isDic_Matrix = false;
        /// <summary>
        /// Maps an edpId to its RF- portfolio. isDic_Matrix is true when at least one pair exists,
        /// which switches how OnConnected fills the portfolio lists.
        /// </summary>
        internal static Dictionary<string, string> Dic_Matrix;
        public static IList<UserAccount> uaccount;
        public static ConnectionStatus connct;
        internal static List<NTabPage> LNTabPage;
        internal static List<NDataGridView> LNDataGridView;

        public bool not_trubble;
        public int nRow;
        DataRow CustomersRow;
        DataTable VdataTable8;


        

        public bool q = false;
        public bool dd = false;
        public int dd_old;
        public int dd_oldN;

        internal static string strGamma = "0";
        internal static string test = "Test";
        internal static Volat[] tVolat;
        internal static Dictionary<string, bool> bVolat;
        internal static Dictionary<string, string> fbVolat;

        public string[] garb1;
        public string[] garb2;
        public int a;
        internal static bool bF8 = false;
        internal static bool bF1 = false;
        internal static string sFfexec = "";
        internal static string sFexpir = "";
        internal static string sPortf = "";
        internal static int NFicPirtfolio = 0;
        internal static string[,] FicPirtfolio;
        internal static bool bf11 = false;
        /// <summary>
        /// Maps each ticker to its code for every symbol seen on connection. The constructor
        /// creates it because OnConnected writes into it without allocating it.
        /// </summary>
        internal static Dictionary<string, string> InstBrirg;
        public string DO;
        internal static Form1 f1;
        internal static Form11 f11;
        
        /// <summary>
        /// Per-slot series layout. Its arrays are allocated by the constructor with 20 slots, and
        /// names_in_node is 20 by 12, the same shape as the first two dimensions of For_Risk.
        /// </summary>
        internal static My_node My_nodes;
        int inod;
        #endregion
        #region Override

        protected override void BeforeClosing(BeforeCloseEventArgs e)
        {
            long mark_order_id;
            // The scan stops at the first bot order; e.Cancel ends up true only when one was
            // found.
            bool rted = false;
            if (mMyOrders.Values != null)
            {
                foreach (MyOrder order in mMyOrders.Values)
                {
                    mark_order_id = order.mark_order_id;
                    // Order ids from Long_Identify (4000000) up to but not including 5000000 mark
                    // orders placed by the volatility bots. Any such order blocks the close.
                    if (mark_order_id >= Long_Identify && mark_order_id < 5000000)
                    {
                        rted = true;
                        break;
                    }
                }
            }
            // The message is assigned on every call; only e.Cancel carries the result of the scan.
            e.Cancel = rted;
            e.Message = " На Портфеле опционной серии запущены автоматы волатильности !";
        }

        #region DefaultFloatSize
        public override Size DefaultFloatSize
        {
            get
            {
                return new Size(1560, 390);
            }
        }
        #endregion

        #region connectionListener

        private void connectionListener(bool isConnected)
        {
            
        }
         #endregion

        #region Dispose
        protected override void OnDispose()
        {
            DataRow CustomersRow1;
            if(f1!=null)f1.Close();

            U1.timer1.Enabled = false;
            long mark_order_id;
            bool rted = false;
            // Unlike BeforeClosing, this loop does not stop at the first match. Every order in the
            // 4000000 to 4999999 range is cancelled as a stop order under RTS_FUT, and rted
            // records that at least one was cancelled for the message below.
            if (mMyOrders.Values != null)
            {
                foreach (MyOrder order in mMyOrders.Values)
                {
                    mark_order_id = order.mark_order_id;
                    if (mark_order_id >= Long_Identify && mark_order_id < 5000000)
                    {                       
                        rted = true;                                                
                        SmartX.Program.DataManager.CancelOrder(order.portfolio, order.id, "RTS_FUT", order.security,MyOrder.OrderType.StopOrder);
                    }
                }
            }
            if (rted) MessageBox.Show("Запущенные на \'Портфеле опционной серии\' автоматы волатильности остановлены, заявки автоматов сняты");

            // Each option table keeps the subscribed code in column 1, each futures table that code
            // less its "_FT". Every table is unsubscribed with the same listener r that subscribed
            // it, so the key must match exactly.
            for (int i = 0; i < U1.dataTable1.Rows.Count; i++)
            {CustomersRow1 = U1.dataTable1.Rows[i];

                string symbol = CustomersRow1[1].ToString();
                SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", symbol, r);
            }
            for (int i = 0; i < U1.dataTable2.Rows.Count; i++)
            {CustomersRow1 = U1.dataTable2.Rows[i];


                string symbol = CustomersRow1[1].ToString();
                SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", symbol, r);
            }
            for (int i = 0; i < U1.dataTable3.Rows.Count; i++)
            {CustomersRow1 = U1.dataTable3.Rows[i];


                string symbol = CustomersRow1[1].ToString() + "_FT";
                SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", symbol, r);
            }

            

            // Tables 11, 12 and 13 are unsubscribed by column 1 as it is, without the _FT suffix
            // added for table 3.
            for (int i = 0; i < U1.dataTable11.Rows.Count; i++)
            {CustomersRow1 = U1.dataTable11.Rows[i];


                string symbol = CustomersRow1[1].ToString();
                SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", symbol, r);
            }
            for (int i = 0; i < U1.dataTable12.Rows.Count; i++)
            {CustomersRow1 = U1.dataTable12.Rows[i];


                string symbol = CustomersRow1[1].ToString();
                SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", symbol, r);
            }
            for (int i = 0; i < U1.dataTable13.Rows.Count; i++)
            {CustomersRow1 = U1.dataTable13.Rows[i];

                string symbol = CustomersRow1[1].ToString();
                SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", symbol, r);
            }
            // Removing a new delegate for the same method works because delegate equality compares
            // target and method, so the handlers added in the constructor are detached.
            NUIManager.GlobalPaletteChange -= new EventHandler(OnPaletteChanged);
            L.CultureChanged -= new EventHandler(L_CultureChanged);
            U1.Dispose();
            // Clearing the instance lets a new panel be constructed and makes this object's
            // finalizer skip its unsubscribe pass.
            _INSTANCE = null;
            base.OnDispose();
        }
        #endregion

        #region Functions Mat

        /// <summary>
        /// Returns a value between 0 and 1 that callers use as the normal cumulative N(xx). With z
        /// as xx scaled by -0.7071067 and NORM the rational term at a = |z|, a negative z gives 1 -
        /// NORM/2 and a non-negative z gives NORM/2. For xx = 0, a is 0 and NORM is
        /// 224.1828/224.1828 = 1, so the result is 0.5.
        /// </summary>
        private double NORMCUM(double xx)
        {
            double z = -0.7071067 * xx;
            double a = System.Math.Abs(z);
            
            double NORM = 0;
            if (a < 6.5)
            {NORM = System.Math.Exp(-a * a) * ((((((a * 0.56419 + 6.802899) * a + 38.71143) * a + 131.1266) * a + 278.5978) * a + 355.969) * a + 224.1828) / (((((((a + 12.05784) * a + 69.11384) * a + 238.4503) * a + 527.5538) * a + 741.5214) * a + 608.9322) * a + 224.1828); 
 
             // A negative z comes from a positive xx, so the result is reflected above 0.5.
             if (z < 0)
             {
                 return 0.5 * (2 - NORM); 
             }
             else
             {
                 return 0.5 * NORM;
             }
            }
            else
            {
              // At or beyond a = 6.5 the tail is cut off: a large positive xx returns exactly 1
              // and a large negative xx exactly 0.
              if (z < 0)
              {
                  return 1; 
              }
              else
              {
                  return 0; 
              }
            }
        }

        /// <summary>
        /// Call delta N(d1) for volatility Sigma, time T, strike E and futures price F. A zero
        /// strike returns 0 instead of taking the log of F/0. At F = E, Sigma = 0.2 and T = 1, d1
        /// is 0.1 and the delta is just above 0.5.
        /// </summary>
        private double DELTA_APR(double Sigma, double T, double E, double F)
        {
            if (E != 0)
            {
                double d1; double x;
                x = System.Math.Log(F / E);
                d1 = (x + (0.5 * Sigma * Sigma * T)) / (Sigma * System.Math.Sqrt(T));
                double z1 = NORMCUM(d1);
                return z1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Uses the same d1 as DELTA_APR and returns F times exp(-d1²/2) times sqrt(T/6.283). At F
        /// = E = 100, Sigma = 0.2 and T = 1, d1 is 0.1 and vega is about 100 × 0.995 × 0.399 ≈
        /// 39.7.
        /// </summary>
        private double VEGA_APR(double Sigma, double T, double E, double F)
        {
            if (E != 0)
            {
                double d1; double x;
                x = System.Math.Log(F / E);
                d1 = (x + (0.5 * Sigma * Sigma * T)) / (Sigma * System.Math.Sqrt(T));
                double vega = F * System.Math.Exp(-d1 * d1 / 2) * System.Math.Sqrt(T / 6.283);
                return vega;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Undiscounted Black call price F*N(d1) - E*N(d2). There is no rate term, which fits
        /// options on futures.
        /// </summary>
        private double RIHT(double Sigma, double T, double E, double F)
        {
            // Sigma and T must both be positive, because d1 and d2 divide by Sigma × sqrt(T). At F
            // = E, d1 and d2 are plus and minus 0.5 × Sigma × sqrt(T).
            if (E != 0)
            {
                double x, d1, d2;
                x = System.Math.Log(F / E);
                
                
                d1 = (x + (0.5 * Sigma * Sigma * T)) / (Sigma * System.Math.Sqrt(T));
                d2 = (x - (0.5 * Sigma * Sigma * T)) / (Sigma * System.Math.Sqrt(T));
                return F * NORMCUM(d1) - E * NORMCUM(d2);
            }
            else
            { return 0;}
        }

        /// <summary>
        /// Numerical call delta: the change in RIHT when F rises by one price unit. Its closeness
        /// to N(d1) depends on one unit being small next to F.
        /// </summary>
        private double DELTAC(double Sigma, double T, double E, double F)
        {
            return RIHT(Sigma, T, E, F + 1) - RIHT(Sigma, T, E, F);
        }
        /// <summary>
        /// The same one-unit difference minus 1. This matches the put delta because an undiscounted
        /// call minus put moves one for one with F.
        /// </summary>
        private double DELTAP(double Sigma, double T, double E, double F)
        {
            return RIHT(Sigma, T, E, F + 1) - RIHT(Sigma, T, E, F) - 1;
        }
        /// <summary>
        /// Days left until DB as a fraction, built from the TimeSpan's days, hours, minutes and
        /// seconds plus a fixed 19/24 of a day. For a DB 2 days 12 hours away this is 2 + 0.5 +
        /// 0.79 ≈ 3.29. The components of a negative span are negative too, so a DB up to 19 hours
        /// in the past still gives a positive value; anything older returns 0.
        /// </summary>
        private double Tdays(DateTime DB)
        {
            DateTime Now1 = DateTime.Now;
            TimeSpan dT = DB - Now1;
            double dt = Convert.ToDouble(dT.Days) + Convert.ToDouble(dT.Hours) / 24 + Convert.ToDouble(dT.Minutes) / 24 / 60 + Convert.ToDouble(dT.Seconds) / 24 / 60 / 60 + 19.00 / 24;
            if (dt > 0)
            {return dt;}
            else
            {return 0;}
        }


        #endregion
        #region Save, Load

        protected override void OnSavingTemplate(XmlNodeManager manager)
        {
            // The four selections are written in order inside one try. If a combo box has no
            // selected item, ToString throws and the attributes after it are not written.
            try
            {
                manager.SetAttribute("B_A", U2.nComboBox1.SelectedItem.ToString());
                manager.SetAttribute("Base_Acyive", U1.nComboBoxCommand1.ControlText);
                // Date_Expir stores the first checked series name, or an empty string when none is
                // checked.
                if (result.Count != 0)
                    manager.SetAttribute("Date_Expir", result[0]);
                else
                    manager.SetAttribute("Date_Expir", "");
                manager.SetAttribute("Portf", U2.nComboBox2.SelectedItem.ToString());
            }
            catch { }
            try
            {
                // inod is reset before the walk and counts the checked nodes as PrintRecursive
                // numbers them, so Nodes_0 to Nodes_(n-1) are written, followed by Nodes = n. With
                // two checked nodes, Nodes is 2.
                inod = 0;
                CallRecursive(U2.treeView1, manager);
                manager.SetAttribute("Nodes",inod.ToString());
            }
            catch { }

            base.OnSavingTemplate(manager);
        }
        /// <summary>
        /// Visits a node before its children, so the Nodes_i numbering follows a depth-first
        /// pre-order of the tree.
        /// </summary>
        private void PrintRecursive(TreeNode treeNode, XmlNodeManager manager)
        {
            // Save the checked node.
            if (treeNode.Checked)
            {
                string sqq = "Nodes_" + inod;
                manager.SetAttribute(sqq, treeNode.Name);
                inod++;    

            }       
            foreach (TreeNode tn in treeNode.Nodes)
            {
                PrintRecursive(tn, manager);
            }
        }
        private void CallRecursive(TreeView treeView, XmlNodeManager manager)
        {
            // Save each node recursively.
            TreeNodeCollection nodes = treeView.Nodes;
            foreach (TreeNode n in nodes)
            {
                PrintRecursive(n, manager);
            }
        }
        /// <summary>
        /// One slot longer than the saved count; only the first N_inode entries are filled and
        /// read.
        /// </summary>
        string[] NodesCheck;
        protected override void OnLoadingTemplate(XmlNodeManager manager)
        {
            try
            {
             // The values are only stored here; OnConnected applies them once the combo boxes have
             // been refilled.
             B_A = manager.GetAttributeString("B_A", "");
             Base_Acyive = manager.GetAttributeString("Base_Acyive", "");
             Date_Expir = manager.GetAttributeString("Date_Expir", "");
             // result is cleared and rebuilt from the saved node names in saved order, so
             // result[0] becomes the first checked node. A missing Nodes_i attribute adds an empty
             // string.
             result.Clear();
             Portf = manager.GetAttributeString("Portf", "");
             // Convert.ToInt16 throws on a non-numeric count. The empty catch then leaves
             // NodesCheck and the rest of result unread.
             N_inode = Convert.ToInt16(manager.GetAttributeString("Nodes", "0"));
             NodesCheck = new string[N_inode+1];
             for (int i = 0; i < N_inode; i++)
             {
                 string sm = manager.GetAttributeString("Nodes_" + i.ToString(), "");
                 NodesCheck[i] = sm;
                 result.Add(sm);
             }
        }
            catch { }
            base.OnLoadingTemplate(manager);
        }
        /// <summary>
        /// Checks the node itself and every node below it whose Name equals n_name, not only the
        /// first one, so a name that appears in several branches is checked everywhere.
        /// </summary>
        private void PrintRecursiveL(TreeNode treeNode, string n_name)
        {
            
            if (treeNode.Name == n_name)
            {
                treeNode.Checked = true;
            }

            foreach (TreeNode tn in treeNode.Nodes)
            {
                PrintRecursiveL(tn, n_name);
              
                if (tn.Name == n_name)
                {
                    tn.Checked = true;
                }
            }
        }
        /// <summary>
        /// Runs the search from every root node, so one call checks all matches in the tree.
        /// </summary>
        private void CallRecursiveL(TreeView treeView, string n_name)
        {
            TreeNodeCollection nodes = treeView.Nodes;
            foreach (TreeNode n in nodes)
            {
                PrintRecursiveL(n, n_name);
            }
        }

        #endregion

        #region OnDisconnected
        /// <summary>
        /// A disconnect only calls U2.All_KillTab; the data tables in U1 and their rows are not
        /// touched here.
        /// </summary>
        protected override void OnDisconnected()
        {
            U2.All_KillTab();            
        }
        #endregion
        #region OnConnected
        protected override void OnConnected(bool IsReconnected)
        {
            // Every list is cleared first so a repeated call does not duplicate items.
            U1.nComboBoxCommand1.Items.Clear();
            U2.nComboBox1.Items.Clear();
            U1.nComboBoxCommand2.Items.Clear();
            U1.nComboBoxCommand3.Items.Clear();
            U2.nComboBox2.Items.Clear();
            securs = SmartX.Program.DataManager.GetSymbols();


            // Dic_Matrix is rebuilt on each connection. An RF- account whose edpId is non-empty
            // and differs from its portfolio adds the pair edpId to portfolio, and any such pair
            // turns matrix mode on.
            isDic_Matrix = false;
            Dic_Matrix = new Dictionary<string, string>();
            foreach (UserAccount ua in SmartX.Program.DataManager.GetAccounts())
            {


                if (ua.portfolio.Contains("RF-"))
                {
                    if (ua.portfolio != ua.edpId && ua.edpId != "")
                    {
                        isDic_Matrix = true;
                        Dic_Matrix[ua.edpId] = ua.portfolio;
                    }
                }

            }
            Lst1 = new List<string>();
            Lst1.Clear();
            foreach (Security S in securs)
            {
                // Every symbol, whatever its type, is recorded in InstBrirg; a repeated ticker
                // keeps the last code.
                InstBrirg[S.tiker] = S.code;

                if (S.security_type == "FUT")
                {
                    st1 = S.short_name;
                    st2 = S.code;

                    st = S.tiker;
                    
                    // Only futures in Normal status whose ticker has a dash after its first
                    // character are candidates; st_g[0] is the text before the first dash.
                    if (st.LastIndexOf("-") > 0 && S.status == Security.SecurityStatus.Normal)
                    {
                        string[] st_g = st.Split(new char[] { '-' });


                        bool q1 = true;
                        // The futures is added once a Normal OPT or OPTM ticker contains that
                        // prefix and its maturity is no more than a day past, since dT.Days
                        // truncates toward zero. The break ends the scan after the add. A ticker
                        // with a second dash passes the scan but is never added.
                        foreach (Security OPT_f in securs)
                        {
                            DateTime Now1 = DateTime.Now;
                            TimeSpan dT = OPT_f.maturity - Now1;
                            if (OPT_f.security_type == "OPT" || OPT_f.security_type == "OPTM")
                            {
                                if (OPT_f.status == Security.SecurityStatus.Normal && OPT_f.tiker.Contains(st_g[0])&&dT.Days>-1)
                                {
                                    if (q1)
                                    {
                                        if (st.IndexOf('-') == st.LastIndexOf('-'))
                                        {

                                            option_seria1.Lst1.Add(st);
                                            break;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

            }
            // Sorting first means both underlying lists appear in order after the leading "Все"
            // entry.
            Lst1.Sort();
            string[] garbb = new string[2];
            U1.nComboBoxCommand1.Items.Add("Все");
            U2.nComboBox1.Items.Add("Все");
            foreach (string st_pp in Lst1)
            {
                U1.nComboBoxCommand1.Items.Add(st_pp);
                // U2's list receives each prefix before the dash once, so two series of one base
                // asset share a single entry.
                garbb = st_pp.Split(new char[] { '-' });
                if(!U2.nComboBox1.Items.Contains(garbb[0]))
                    U2.nComboBox1.Items.Add(garbb[0]);
            }
            string sqq = U1.nComboBoxCommand1.Items.CheckedItems.ToString();
            dd_old = U1.nComboBoxCommand1.Items.IndexOf(sqq);
            dd_oldN = U1.nComboBoxCommand1.Items.IndexOf("Все");
            dd = U1.nComboBoxCommand1.Items.SetIndex(dd_old, dd_oldN);
            U1.nComboBoxCommand1.Properties.Style = CommandStyle.ComboBox;
            U1.nComboBoxCommand1.Properties.Text = "Все";


            uaccount = SmartX.Program.DataManager.GetAccounts();
            
            List<string> list1 = new List<string>();
            list1.Clear();

            List<string> list2 = new List<string>();
            list2.Clear();

            foreach (UserAccount item in uaccount)
            {
                st = item.exchange;
                list1.Add(st);
                st = item.portfolio;
                list2.Add(st);
            }

            // A new portfolio listener is created on each connection and used for every request
            // below.
            p = new portf();

            // Both portfolio boxes start with the same placeholder and then receive items in step,
            // so an index in one names the matching entry in the other. The restore code below
            // relies on this.
            U1.nComboBoxCommand3.Items.Add("Выберите портфель");
            U2.nComboBox2.Items.Add("Выберите портфель");
            List<UserAccount> portfolios = new List<UserAccount>(SmartX.Program.DataManager.GetAccounts());
            if (portfolios != null)
            {

                portfolios.Sort(UserAccount.Comparer);
                foreach (UserAccount portfolio in portfolios)
                {
                    if (isDic_Matrix)
                    {

                        if (portfolio.name.Contains("MO-"))
                        {
                            // In matrix mode only MO- accounts with a Dic_Matrix entry are listed:
                            // U2 shows the MO- name and U1 the mapped portfolio, which is the one
                            // requested. A missing key throws inside the try before either box is
                            // filled, which keeps the two aligned.
                            try
                            {
                                string sm1 = Dic_Matrix[portfolio.name];
                                U2.nComboBox2.Items.Add(portfolio.name);
                                U1.nComboBoxCommand3.Items.Add(sm1);
                                SmartX.Program.DataManager.UnsubscribePortfoio(sm1, p);
                                SmartX.Program.DataManager.RequestPortfolio(sm1, p);

                              
                            }
                            catch
                            { }
                        }
                    }
                    else
                    {
                        // Without matrix mode, RF- and ST- accounts are listed under their own
                        // name in both boxes and requested by that name.
                        if (portfolio.name.Contains("RF-") || portfolio.name.Contains("ST-"))
                        {

                            U1.nComboBoxCommand3.Items.Add(portfolio.name);
                            U2.nComboBox2.Items.Add(portfolio.name);
                            SmartX.Program.DataManager.UnsubscribePortfoio(portfolio.name, p);
                            SmartX.Program.DataManager.RequestPortfolio(portfolio.name, p);
                        }
                    }
                }
            }

            // In matrix mode, portfolio calculators whose IsEdpSlave is false and whose names
            // carry RF- or ST- are appended to both boxes as well.
            if (isDic_Matrix)
            {
                foreach (PortfolioCalculator portfolio in SmartX.Program.DataManager.GetPortfolios())
                {
                    if (!portfolio.IsEdpSlave)
                    {
                        if (portfolio.PfName.Contains("RF-") || portfolio.PfName.Contains("ST-"))
                        {
                            U1.nComboBoxCommand3.Items.Add(portfolio.PfName);
                            U2.nComboBox2.Items.Add(portfolio.PfName);
                            SmartX.Program.DataManager.UnsubscribePortfoio(portfolio.PfName, p);
                            SmartX.Program.DataManager.RequestPortfolio(portfolio.PfName, p);
                        }
                    }
                }
            }

            // Saved selections are looked up in the new lists. A value that no longer exists falls
            // back to index 0, which for the underlying is "Все".
            int index = U1.nComboBoxCommand1.Items.IndexOf(Base_Acyive);
            if (index > -1)
            {
                U1.nComboBoxCommand1.HostedControl.SelectedIndex = index;
            }
            else
            {
                U1.nComboBoxCommand1.HostedControl.SelectedIndex = 0;
            }
            index = U1.nComboBoxCommand2.Items.IndexOf(Date_Expir);
            if (index > -1)
            {
                U1.nComboBoxCommand2.HostedControl.SelectedIndex = index;
            }
            else
            {
                U1.nComboBoxCommand2.HostedControl.SelectedIndex = 0;
            }
            
            // Portf was saved from U2.nComboBox2. In matrix mode U2 lists MO- names and U1 the
            // mapped ones, so the value is looked up in U2's list; otherwise both lists hold the
            // same names. Either way the found index is applied to both boxes.
            if (isDic_Matrix)
            {
                index = U2.nComboBox2.Items.IndexOf(Portf);
                if (index > -1)
                {
                    U1.nComboBoxCommand3.HostedControl.SelectedIndex = index;
                    U2.nComboBox2.SelectedIndex = index;
                }
                else
                {
                    U1.nComboBoxCommand3.HostedControl.SelectedIndex = 0;
                    U2.nComboBox2.SelectedIndex = 0;
                    
                }
            }
            else
            {
                index = U1.nComboBoxCommand3.Items.IndexOf(Portf);
                if (index > -1)
                {
                    U1.nComboBoxCommand3.HostedControl.SelectedIndex = index;
                    U2.nComboBox2.SelectedIndex = index;
                }
                else
                {
                    U1.nComboBoxCommand3.HostedControl.SelectedIndex = 0;
                    U2.nComboBox2.SelectedIndex = 0;
                    
                }


            }
            // Falls back to "Все" when the saved base asset is absent.
            index = U2.nComboBox1.Items.IndexOf(B_A);
            if (index > -1)
            {
                U2.nComboBox1.SelectedIndex = index;
            }
            else
            {
                U2.nComboBox1.SelectedIndex = 0;
            }

            // The first restored series opens in slot 0 when a specific futures (with a dash) is
            // selected; a template saved with no series checked restores none.
            N_Serues = 1;
            if (U1.nComboBoxCommand1.ControlText.Contains("-") && result.Count > 0)
                U1.Spisok_Striks(U1.nComboBoxCommand1.ControlText, result[0], 0);
            // Each saved name is checked wherever it appears in U2's tree; an exception stops the
            // remaining names.
            try
            {
                for (int i = 0; i < N_inode; i++)
                {
                    string sm2 = NodesCheck[i];
                    CallRecursiveL(U2.treeView1, sm2);
                }
            }
            catch { }
            U2.treeView1.ExpandAll();
        }
        #endregion

        #endregion
        #region Constructor

        public option_seria1()
        {
            // A second panel is refused with a message and an exception while the first is alive,
            // so the static state below is never reinitialised under a live panel.
            if (_INSTANCE != null)
            {
                MessageBox.Show(L.T("Данный плагин уже запущен"));
                throw new System.InvalidOperationException(L.T("Данный плагин уже запущен"));
            }
            _INSTANCE = this;

            CultureInfo cur = Thread.CurrentThread.CurrentCulture;
            CultureInfo ci2 = new CultureInfo(cur.Name);
            ci2.NumberFormat.NumberDecimalSeparator = ".";
            ci2.NumberFormat.NumberGroupSeparator = " ";
            Thread.CurrentThread.CurrentCulture = ci2;

            this.Size = new Size(40, 440);
            this.ClientSize = new Size(488, 1000);
            this.ResumeLayout(false);
            this.PerformLayout();
            test = "No Test";
            // All shared arrays are reallocated here, so a new panel starts with empty state even
            // though the fields are static.
            All_Prt_Opt = new string[100, 91];
            Prt_Opt = new string[10, 91];
            items = new string[10];
            result = new List<string>();

            For_Risk = new double[20, 12, 91];
            Strik_For_Risk = new double[20];
            GO_st2 = new double[91];
            Nc=new double[91];
            Np= new double[91];
            Tickers_striks = new string[20, 91, 2];
            // Twenty separate list objects, one per slot, so adding to one slot never affects
            // another.
            Strickes = new List<long>[20] { new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>() };

            My_nodes = new My_node();

            My_nodes.names_fut = new string[20];
            My_nodes.nsers_in_node = new int[20];
            My_nodes.names_in_node = new string[20, 12];

            dBid = new double[100, 50, 2];
            dAsk = new double[100, 50, 2];

            FicPirtfolio = new string[100, 5];
            tVolat = new Volat[100];
            bVolat = new Dictionary<string, bool>();
            fbVolat = new Dictionary<string, string>();
            bool ff = SmartX.Program.DataManager.Connected;

            U1 = new UserControl1();


            try
            {
                U2 = new UserControl2();
            }
            catch { }
            U2.Dock = DockStyle.Fill;
            Controls.Add(U2);
            Text = L.T("Портфель опционной серии");
            this.BackColor = System.Drawing.Color.FromArgb(224,224,234);
            // The window icon is taken from Form1's resources.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            Icon appIcon = ((Icon)(resources.GetObject("$this.Icon")));
            Icon = appIcon;
            t1 = new Test();


            // r exists before any subscription can happen; OnDispose and the finalizer pass this
            // same object to unsubscribe.
            r = new post();

            mMyOrders = new Dictionary<long, MyOrder>();
            mOpenPos = new Dictionary<string, OpenPos>();

            LNTabPage = new List<NTabPage>();
            LNDataGridView = new List<NDataGridView>();

            InstBrirg = new Dictionary<string, string>();

            // Each handler runs once now to apply the current palette and language, then is
            // subscribed for later changes; OnDispose removes both.
            OnPaletteChanged(null, null);
            NUIManager.GlobalPaletteChange += new EventHandler(OnPaletteChanged);
            L_CultureChanged(null, null);
            L.CultureChanged += new EventHandler(L_CultureChanged);

            // The context menu offers the Excel export and a test entry that reports the first
            // OPTM symbol.
            U2.ContextMenuStrip = new ContextMenuStrip();
            U2.ContextMenuStrip.Items.Add(L.T("Экспорт в Excel"), null, ShowMenu5);
            U2.ContextMenuStrip.Items.Add(L.T("TEST"), null, (s, e) => command_Click(s, new CommandEventArgs()));
        }
        #endregion

#region separatoe
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the decimal separator
        /// of the culture that was current before the constructor replaced it.
        /// </summary>
        private string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        #endregion
        #region Destructor
        /// <summary>
        /// Backup unsubscription for the call and put tables only. It runs on the finalizer thread
        /// and uses the static U1, so only the panel that owns it unsubscribes: a panel refused at
        /// construction or already disposed leaves the open panel's quotes alone.
        /// </summary>
        ~option_seria1()
        {
            if (_INSTANCE != this) return;
            DataRow CustomersRow1;
            for (int i = 0; i < U1.dataTable1.Rows.Count; i++)
            {
                CustomersRow1 = U1.dataTable1.Rows[i];
                string symbol = CustomersRow1[1].ToString();
                SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", symbol, r);
            }
            for (int i = 0; i < U1.dataTable2.Rows.Count; i++)
            {
                CustomersRow1 = U1.dataTable2.Rows[i];
                string symbol = CustomersRow1[1].ToString();
                SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", symbol, r);
            }
        }
        #endregion
        #region event OnPaletteChanged
        /// <summary>
        /// Copies the global palette to the panel, U1's toolbar and U2's first two labels. Any
        /// exception is swallowed, so the palette event never raises an error from here.
        /// </summary>
        private void OnPaletteChanged(object sender, EventArgs e)
        {
            try
            {
                BackColor = NUIManager.Palette.Control;
                U1.nToolbar1.Palette.Scheme = NUIManager.Palette.Scheme;
                U2.label1.BackColor = NUIManager.Palette.Control;
                U2.label2.BackColor = NUIManager.Palette.Control;
            }
            catch { };

        }
        #endregion
        #region event L_CultureChanged
        /// <summary>
        /// Re-translates captions through L.T. Column 0 of Prt_Opt receives the row captions of the
        /// options table.
        /// </summary>
        private void L_CultureChanged(object sender, EventArgs e)
        {
            Text = L.T("Портфель опционной серии");
            U2.label1.Text = L.T("Портфель");
            U2.label2.Text = L.T("Базисный актив");
            U2.label3.Text = L.T("Серии для данного Базисного актива");
            U2.nButton1.Text = L.T("вкл./отк. своя IV");
            U2.nButton2.Text = L.T("Профиль позиции");
            Prt_Opt[0, 0] = L.T(" Страйки");
            Prt_Opt[1, 0] = L.T("PUT");
            Prt_Opt[2, 0] = L.T("CALL");
            Prt_Opt[3, 0] = L.T("Синтетич. F ");
            Prt_Opt[4, 0] = L.T("Син. стреддл");
            Prt_Opt[5, 0] = L.T("IV");
            Prt_Opt[7, 0] = L.T("Временная стоимость");
            Prt_Opt[8, 0] = L.T("БГО PUT");
            Prt_Opt[9, 0] = L.T("БГО CALL");
            // Row headers need the grid rows to exist. If a grid has fewer rows, the index error
            // is swallowed and the headers after it keep their previous text.
            try
            {
                //dataGridView2
                U2.nDataGridView2.Rows[0].HeaderCell.Value = L.T("Экспозиция");
                U2.nDataGridView2.Rows[1].HeaderCell.Value = L.T("Вега");
                U2.nDataGridView2.Rows[2].HeaderCell.Value = L.T("Тетта");
                U2.nDataGridView2.Rows[3].HeaderCell.Value = L.T("Гамма");
                //dataGridView3
                U2.nDataGridView3.Rows[0].HeaderCell.Value = L.T("Риск по сериям в тыс. руб.");
                U2.nDataGridView3.Rows[1].HeaderCell.Value = L.T("Buy Put-стреддл");
                U2.nDataGridView3.Rows[2].HeaderCell.Value = L.T("Buy Call-стреддл");
                U2.nDataGridView3.Rows[3].HeaderCell.Value = L.T("Sell Put-стреддл");
                U2.nDataGridView3.Rows[4].HeaderCell.Value = L.T("Sell Call-стреддл");
            }
            catch { };
        }
        #endregion
        #region timer

        protected override void OnTimer()
        {
        }
        #endregion

        #region Functions
        /// <summary>
        /// Pads a number string using the current culture's decimal separator. Under the "."
        /// culture, "12" becomes "12.00". With a separator present and a number of decimals other
        /// than two, it appends that many zeros, so "12.5" with one decimal becomes "12.50".
        /// </summary>
        string Format_for_form_OP(string s)
        {
            string sep;
            sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            int i = s.Length;
            if (!s.Contains(sep))
            {
                s = s + sep + "00";
            }
            else
            {
                int i1 = s.IndexOf(sep) + 1;
                if ((i - i1) != 2)
                    for (int l = 0; l < i - i1; l++)
                    {
                        s = s + "0";
                    }
            }

            return s;
        }
        /// <summary>
        /// For an option it subscribes the underlying futures (table 3); for one in Normal status it
        /// also subscribes both the call and put legs (tables 1 and 2) and returns "PUT". For a
        /// futures it subscribes the futures alone and returns "F"; for anything else it returns "FFF".
        /// </summary>
        internal string UpSignature(string symbol)
        {
            Security s = SmartX.Program.DataManager.GetSymbol(symbol);
            if (s.security_type.Contains("OPT"))
            {
                Security S1 = SmartX.Program.DataManager.GetSymbol(symbol);
                DO = S1.maturity.ToString();
                // For OPTM the futures base is the text before the last 'M' of the ticker: the M
                // is swapped for '%' and the string is split on it. For a ticker ABCMxyz, garb1[0]
                // is ABC and the futures code is ABC_FT.
                if (S1.security_type == "OPTM")
                {
                    st = S1.tiker;
                    a = st.LastIndexOf('M');
                    st = st.Remove(a, 1);
                    st = st.Insert(a, "%");
                    garb1 = st.Split(new char[] { '%' });
                    string myss = garb1[0] + "_FT";
                    // Table 3 stores the base without _FT in both columns. Unsubscribing before
                    // subscribing keeps r registered at most once for the code.
                    if (!SmartX.Program.DataManager.IsSubscribedQuotes("RTS_FUT", myss, r))
                    {
                        CustomersRow = U1.dataTable3.NewRow();
                        CustomersRow[0] = garb1[0];
                        CustomersRow[1] = garb1[0];
                        U1.dataTable3.Rows.Add(CustomersRow);

                        SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", myss, r);
                        SmartX.Program.DataManager.SubscribeQuotes("RTS_FUT", myss, r);
                    }
                    string st3 = S1.tiker;
                    // Both legs are added only for a Normal option whose ticker has CA or PA after
                    // position 5. Otherwise the code falls through to the OPT test and then the
                    // FUT test, and returns FFF with only the futures subscribed.
                    if ((st3.LastIndexOf("CA") > 5 || st3.LastIndexOf("PA") > 5) && S1.status == Security.SecurityStatus.Normal)
                    {
                        // A put ticker is turned into its call ticker, and symbol becomes the
                        // call's code as found by Ticker_in_code. Replace changes every PA in the
                        // ticker.
                        if (st3.Contains("PA") && st3.LastIndexOf("PA") > 5)
                        {
                            st3 = st3.Replace("PA", "CA");
                            symbol = Ticker_in_code(st3);
                        }
                        if (!SmartX.Program.DataManager.IsSubscribedQuotes("RTS_FUT", symbol, r))
                        {
                            CustomersRow = U1.dataTable1.NewRow();
                            // The strike is the second space-separated part of the ticker. Without
                            // a space, it is the text after the first 'A' in the part after the
                            // first dash, so a part of the form xCAy gives y. The strike always
                            // comes from S1's own ticker, so both legs get the same value.
                            if (S1.tiker.Contains(" ")) garb1 = S1.tiker.Split(new char[] { ' ' }); else
                            {
                                string[] st_gar=S1.tiker.Split(new char[] { '-' });
                                garb1 = st_gar[1].Split(new char[] { 'A' });
                                garb1[0] = garb1[0] + "A";
                            }
                            // Row layout shared by tables 1 and 2: column 0 ticker, 1 subscribed
                            // code, 2 strike, 9 futures code, 10 leg marker, 11 maturity.
                            CustomersRow[0] = st3;
                            CustomersRow[1] = symbol;
                            CustomersRow[2] = Convert.ToDouble(garb1[1]);
                            CustomersRow[9] = myss;
                            CustomersRow[10] = "CA";
                            CustomersRow[11] = S1.maturity;
                            U1.dataTable1.Rows.Add(CustomersRow);
                            SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", symbol, r);
                            SmartX.Program.DataManager.SubscribeQuotes("RTS_FUT", symbol, r);
                        }
                        // The ticker is then switched to its put form. For a call input, symbol
                        // was still the input code and now becomes the put's code; for a put
                        // input, it returns to the put's own code.
                        if (st3.Contains("CA") && st3.LastIndexOf("CA") > 5)
                        {
                            st3 = st3.Replace("CA", "PA");
                            symbol = Ticker_in_code(st3);
                        }
                        if (!SmartX.Program.DataManager.IsSubscribedQuotes("RTS_FUT", symbol, r))
                        {
                            CustomersRow = U1.dataTable2.NewRow();

                            if (S1.tiker.Contains(" ")) garb1 = S1.tiker.Split(new char[] { ' ' }); else
                            {
                                string[] st_gar = S1.tiker.Split(new char[] { '-' });
                                garb1 = st_gar[1].Split(new char[] { 'A' });
                                garb1[0] = garb1[0] + "A";
                            }
                            CustomersRow[0] = st3;
                            CustomersRow[1] = symbol;
                            CustomersRow[2] = Convert.ToDouble(garb1[1]);
                            CustomersRow[9] = myss;
                            CustomersRow[10] = "PA";
                            CustomersRow[11] = S1.maturity;
                            U1.dataTable2.Rows.Add(CustomersRow);
                            SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", symbol, r);
                            SmartX.Program.DataManager.SubscribeQuotes("RTS_FUT", symbol, r);
                        }
                        return "PUT";
                    }


                }
                // For OPT the futures base is the text before the last underscore; the remaining
                // steps match the OPTM branch.
                if (S1.security_type == "OPT")
                {
                    st = S1.tiker;
                    a = st.LastIndexOf('_');
                    st = st.Remove(a, 1);
                    st = st.Insert(a, "%");
                    garb1 = st.Split(new char[] { '%' });
                    string myss = garb1[0] + "_FT";
                    if (!SmartX.Program.DataManager.IsSubscribedQuotes("RTS_FUT", myss, r))
                    {
                        CustomersRow = U1.dataTable3.NewRow();
                        CustomersRow[0] = garb1[0];
                        CustomersRow[1] = garb1[0];
                        U1.dataTable3.Rows.Add(CustomersRow);

                        SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", myss, r);
                        SmartX.Program.DataManager.SubscribeQuotes("RTS_FUT", myss, r);
                    }
                    string sym1 = S1.tiker;
                    if ((sym1.LastIndexOf("CA") > 5 || sym1.LastIndexOf("PA") > 5) && S1.status == Security.SecurityStatus.Normal)
                    {
                        if (sym1.Contains("PA") && sym1.LastIndexOf("PA") > 5)
                        {
                            sym1 = sym1.Replace("PA", "CA");
                            symbol = Ticker_in_code(sym1);
                        }
                        if (!SmartX.Program.DataManager.IsSubscribedQuotes("RTS_FUT", symbol, r))
                        {
                            CustomersRow = U1.dataTable1.NewRow();
                            if (S1.tiker.Contains(" ")) garb1 = S1.tiker.Split(new char[] { ' ' }); else
                            {
                                string[] st_gar = S1.tiker.Split(new char[] { '-' });
                                garb1 = st_gar[1].Split(new char[] { 'A' });
                                garb1[0] = garb1[0] + "A";
                            }
                            CustomersRow[0] = sym1;
                            CustomersRow[1] = symbol;
                            CustomersRow[2] = Convert.ToDouble(garb1[1]);
                            CustomersRow[9] = myss;
                            CustomersRow[10] = "CA";
                            CustomersRow[11] = S1.maturity;
                            U1.dataTable1.Rows.Add(CustomersRow);
                            SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", symbol, r);
                            SmartX.Program.DataManager.SubscribeQuotes("RTS_FUT", symbol, r);
                        }
                        if (sym1.Contains("CA") && sym1.LastIndexOf("CA") > 5)
                        {
                            sym1 = sym1.Replace("CA", "PA");
                            symbol = Ticker_in_code(sym1);
                        }
                        if (!SmartX.Program.DataManager.IsSubscribedQuotes("RTS_FUT", symbol, r))
                        {
                            CustomersRow = U1.dataTable2.NewRow();
                            if (S1.tiker.Contains(" ")) garb1 = S1.tiker.Split(new char[] { ' ' }); else
                            {
                                string[] st_gar = S1.tiker.Split(new char[] { '-' });
                                garb1 = st_gar[1].Split(new char[] { 'A' });
                                garb1[0] = garb1[0] + "A";
                            }
                            CustomersRow[0] = sym1;
                            CustomersRow[1] = symbol;
                            CustomersRow[2] = Convert.ToDouble(garb1[1]);
                            CustomersRow[9] = myss;
                            CustomersRow[10] = "PA";
                            CustomersRow[11] = S1.maturity;
                            U1.dataTable2.Rows.Add(CustomersRow);

                            SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", symbol, r);
                            SmartX.Program.DataManager.SubscribeQuotes("RTS_FUT", symbol, r);
                        }
                        return "PUT";
                    }
                }
            }
            // For a futures the base is the text before the first underscore of the code, so
            // ABC_XY subscribes ABC_FT. An OPT or OPTM that did not return PUT does not contain
            // FUT in its type and ends in FFF.
            if (s.security_type.Contains("FUT"))
            {

                garb1 = symbol.Split(new char[] { '_' });
                string myss = garb1[0] + "_FT";
                if (!SmartX.Program.DataManager.IsSubscribedQuotes("RTS_FUT", myss, r))
                {
                    CustomersRow = U1.dataTable3.NewRow();
                    CustomersRow[0] = garb1[0];
                    CustomersRow[1] = garb1[0];
                    U1.dataTable3.Rows.Add(CustomersRow);

                    SmartX.Program.DataManager.UnsubscribeQuotes("RTS_FUT", myss, r);
                    SmartX.Program.DataManager.SubscribeQuotes("RTS_FUT", myss, r);
                }

                return "F";
            }
            else
            {
                return "FFF";
            }
        }
        /// <summary>
        /// Linear scan of securs for the first exact ticker match. It returns an empty string when
        /// nothing matches and needs securs loaded by OnConnected.
        /// </summary>
        private string Ticker_in_code(string symbol)
        {
            string s = "";
            foreach (Security item in securs)
            {
                if (item.tiker == symbol)
                {
                    s = item.code;
                    break;
                }

            }
            return s;

        }
        /// <summary>
        /// Looks a code up in the call, put and futures tables in that order; the first match wins
        /// and its row is returned through CustomersRow. Table 3 rows match when column 1 plus _FT
        /// equals the code, mirroring how UpSignature subscribes them. With no match the row is
        /// null.
        /// </summary>
        internal bool IsSignature(string symbol, out DataRow CustomersRow)
        {

            for (int i = 0; i < U1.dataTable1.Rows.Count; i++)
            {
                CustomersRow = U1.dataTable1.Rows[i];

                string st = CustomersRow[1].ToString();
                if (st == symbol)
                {
                    return true;
                }
            }

            for (int i = 0; i < U1.dataTable2.Rows.Count; i++)
            {
                CustomersRow = U1.dataTable2.Rows[i];

                string st = CustomersRow[1].ToString();
                if (st == symbol)
                {
                    return true;
                }
            }
            for (int i = 0; i < U1.dataTable3.Rows.Count; i++)
            {
                CustomersRow = U1.dataTable3.Rows[i];

                string st = CustomersRow[1].ToString()+"_FT";
                if (st == symbol)
                {
                    return true;
                }
            }
            CustomersRow = null;
            return false;
        }

        /// <summary>
        /// The same search by ticker in column 0. In table 3, column 0 holds the same base as
        /// column 1, so a futures also has to be given in its _FT form.
        /// </summary>
        private bool IsSignatureTicker(string symbol, out DataRow CustomersRow)
        {
            for (int i = 0; i < U1.dataTable1.Rows.Count; i++)
            {
                CustomersRow = U1.dataTable1.Rows[i];

                string st = CustomersRow[0].ToString();
                if (st == symbol)
                {
                    return true;
                }
            }

            for (int i = 0; i < U1.dataTable2.Rows.Count; i++)
            {
                CustomersRow = U1.dataTable2.Rows[i];

                string st = CustomersRow[0].ToString();
                if (st == symbol)
                {
                    return true;
                }
            }

            for (int i = 0; i < U1.dataTable3.Rows.Count; i++)
            {
                CustomersRow = U1.dataTable3.Rows[i];

                string st = CustomersRow[0].ToString()+"_FT";
                if (st == symbol)
                {
                    return true;
                }
            }

            CustomersRow = null;
            return false;
        }

        #endregion

        #region TEST

        /// <summary>
        /// Shows the code of the first OPTM symbol and keeps it in option1 and st; nothing is
        /// subscribed.
        /// </summary>
        private void command_Click(object sender, CommandEventArgs e)
        {
            IList<Security> list = SmartX.Program.DataManager.GetSymbols();

            Security op = null;
            foreach (Security item in list)
            {
                if (item.security_type == "OPTM")
                {
                    op = item;
                    option1 = item;
                    st = item.code;
                    break;
                }

            }
            if (op != null)
            {
                // We do have the symbol.
                MessageBox.Show("First found option is " + op.code);
            }

            else
            {
                // No symbol
                MessageBox.Show("option not forund");
            }
        }
        #endregion

        #region TEST

        private void command_Click1(object sender, CommandEventArgs e)
        {

        }
        /// <summary>
        /// Opens the file with the program the system associates with it; if that fails, only a
        /// console line is written.
        /// </summary>
        private static void TryToDisplayGeneratedFile(string fileName)
        {
            try
            {
                // Try to open file with default application.
                System.Diagnostics.Process.Start(fileName);
            }
            catch (System.Exception)
            {
                Console.WriteLine(fileName + " created in application folder.");

            }
        }
        #endregion

        /// <summary>
        /// Exports All_Prt_Opt to an XLS file. The current date goes to row 0, columns 4 and 5, and
        /// the 100 grid rows land on sheet rows 5 to 104 in columns 0 to 21, so All_Prt_Opt[0,0]
        /// ends up in cell A6.
        /// </summary>
        private void ShowMenu5(object sender, EventArgs e)
        {
            ExcelFile ef = new ExcelFile();
            // Add new worksheet.
            ExcelWorksheet worksheet = ef.Worksheets.Add("Портфель опционной серии");
            DateTime Now1 = DateTime.Now;
            worksheet.Rows[0].Cells[4].Value = "Дата";
            worksheet.Rows[0].Cells[5].Value = Now1;
            for (int i1 = 0; i1 < 100; i1++)
            {
                for (int i2 = 0; i2 < 22; i2++)
                {
                    // Even grid rows get light sky blue and odd ones a grey-blue, and every cell
                    // gets thin borders on all four sides.
                    if (i1% 2 == 0)
                    {                       
                        (worksheet.Cells[i1 + 5, i2]).Style.FillPattern.SetSolid(System.Drawing.Color.LightSkyBlue);
                    }
                    else
                    {
                        (worksheet.Cells[i1 + 5, i2]).Style.FillPattern.SetSolid(System.Drawing.Color.FromArgb(210, 210, 230));
                          
                    }
                    (worksheet.Cells[i1+5,i2])
                                .Style.Borders[IndividualBorder.Top]
                              .LineStyle = LineStyle.Thin;
                    (worksheet.Cells[i1 + 5, i2])
                                .Style.Borders[IndividualBorder.Bottom]
                              .LineStyle = LineStyle.Thin;
                    (worksheet.Cells[i1 + 5, i2])
                                .Style.Borders[IndividualBorder.Left]
                                  .LineStyle = LineStyle.Thin;
                    (worksheet.Cells[i1 + 5, i2])
                                .Style.Borders[IndividualBorder.Right]
                                 .LineStyle = LineStyle.Thin;
                }
            }
            for (int i1 = 0; i1 < 100; i1++)
            {
                for (int i2 = 0; i2 < 22; i2++)
                {
                    // Only the first 22 of the 91 columns are exported.
                    worksheet.Rows[i1 + 5].Cells[i2].Value = All_Prt_Opt[i1, i2];
                }
            }
            try
            {
                // The file name is relative, so the file is written to the process's current
                // directory. Any save failure is reported with the message asking to close the
                // file in Excel.
                ef.SaveXls("Портфель опционной серии.xls");
                TryToDisplayGeneratedFile("Портфель опционной серии.xls");
            }
            catch
            {
                MessageBox.Show("Закройте EXCEL 'Портфель опционной серии.xls' и повтормте попытку");

            }
        }

        /// <summary>
        /// names_fut, nsers_in_node and names_in_node are allocated by the constructor; Name_BA and
        /// n are left unset there.
        /// </summary>
        public class My_node
        {
            public string Name_BA;
            public int n;
            public string[] names_fut;
            public int[] nsers_in_node;
            public string[,] names_in_node;
        }
    }
}

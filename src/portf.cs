/*
 * Receives portfolio callbacks and mirrors live orders and open positions into the shared
 * option_seria1.mMyOrders and mOpenPos dictionaries. Orders are keyed by order id and positions by
 * the security code joined to the portfolio name. Each update runs under its own lock, _lockerA
 * for orders and _lockerPos for positions. Only securities whose type contains OPT or FUT are
 * stored.
 */
using System;
using System.Collections.Generic;
using ITINConnection;
using ITINDataModel;
using ITINMatrixConnector;
using SmartX;


namespace option_seria1
{
	public class portf : IPortfolioListener
    {
        /// <summary>
        /// Only closeposs and portff are public, and portff receives just the adding value from
        /// SetMyPortfolio.
        /// </summary>
        public IEnumerable<ClosePos> closeposs;
        IEnumerable<MyOrder> myorderss;
        string portff_name;
        public Portfolio portff = new Portfolio();
        IEnumerable<OpenPos> openposs;

        public portf()
        {
        }
        ~portf()
        {
        }

        #region Члены IPortfolioListener
        void IPortfolioListener.SetClosePos(IEnumerable<ClosePos> closepos)
        {
            closeposs = closepos;
        }

        void IPortfolioListener.SetMyOrders(IEnumerable<MyOrder> myorders)
        {
            myorderss = myorders;
            lock (option_seria1._lockerA)
            {
            foreach (MyOrder myord in myorders)
            {
                // An active order is added or overwritten by id. An inactive order is removed
                // whatever its security type. An active order on an unresolved or non-OPT/FUT
                // security is left as it was.
                if (ITINConnection.MyOrder.IsActive(myord))
                {
                    Security s = SmartX.Program.DataManager.GetSymbol(myord.security);
                    if (s != null)
                    {
                        if (s.security_type.Contains("OPT") || s.security_type.Contains("FUT"))
                            option_seria1.mMyOrders[myord.id] = myord;
                        else
                            continue;
                    }
                    else
                        continue;
                }
                else
                    option_seria1.mMyOrders.Remove(myord.id);
            } 
            }

        }

        void IPortfolioListener.SetMyPortfolio(Portfolio portf)
        {
            portff_name = portf.name;
            portff.adding = portf.adding;
        }

        void IPortfolioListener.SetMyTrades(IEnumerable<MyTrade> mytrade)
        {
        }

        void IPortfolioListener.SetOpenPos(IEnumerable<OpenPos> openpos)
        {
            openposs = openpos;
            lock (option_seria1._lockerPos)
            {
            Security s=null;
            foreach (OpenPos openps in openposs)
            {
                // A zero amount removes the entry only when the symbol still resolves, because the
                // key is built from s.code; a zero-amount position whose symbol no longer resolves
                // stays in mOpenPos.
                if (openps.amount != 0)
                {
                    s = SmartX.Program.DataManager.GetSymbol(openps.security);
                    if (s != null)
                    {
                        if (s.security_type.Contains("OPT") || s.security_type.Contains("FUT"))
                            option_seria1.mOpenPos[s.code+openps.portfolio] = openps;
                        else
                            continue;
                    }
                        
                }
                else
                {
                    s = SmartX.Program.DataManager.GetSymbol(openps.security);
                    if (s != null)
                        option_seria1.mOpenPos.Remove(s.code + openps.portfolio);
                }
            } 
            }

        }

        #endregion
    }

}

/*
 * Receives quotes and writes bid, ask, open interest, theoretical price and volatility into the
 * shared tables of option_seria1.U1. For non-futures codes, QuoteUpdate first looks for a started
 * Volat entry whose name appears in the ticker. It then replaces the quote's price and IV with
 * values from a clamped volatility smile, priced off the futures Last in dataTable3. The pricing
 * helpers implement the undiscounted Black formula on top of a normal CDF approximation.
 */
using ITINConnection;
using ITINDataModel;
using ITINMatrixConnector;
using SmartX;
using System;
using System.Data;

namespace option_seria1
{
	public class post : IQuotesSubscriber
	{
		/// <summary>
		/// These are per-instance fields overwritten on every QuoteUpdate, so they describe the
		/// latest quote this object processed.
		/// </summary>
		public double ask;

		public double bid;

		public double op_int;

		public double volatility;

		public double theor_price;

		public string name_s;

		public post()
		{
		}

		~post()
		{
		}

		/// <summary>
		/// Returns the same fixed handle value for every instance.
		/// </summary>
		public IntPtr GetHandle()
		{
			return (IntPtr)1638;
		}

		public void QuoteUpdate(Quote quote)
		{
			this.ask = (double)quote.ask;
			this.bid = (double)quote.bid;
			this.op_int = quote.open_int;
			this.volatility = quote.yield;
			this.theor_price = quote.offer_price;
			this.name_s = quote.security_name;
			// Codes containing _FT skip the smile step and keep the quote's own yield and
			// offer_price as volatility and theoretical price.
			if (!this.name_s.Contains("_FT"))
			{
				// Scans bVolat.Count slots of tVolat and stops at the first started entry whose
				// name appears in the resolved ticker, so the lowest matching index wins.
				for (int i = 0; i < option_seria1.bVolat.Count; i++)
				{
					if (option_seria1.tVolat[i] != null)
					{
						if (option_seria1.tVolat[i].start)
						{
							Security symbol = Program.DataManager.GetSymbol(this.name_s);
							// A quote for a code the host no longer resolves keeps its own price and IV.
							if (symbol != null && symbol.tiker.Contains(option_seria1.tVolat[i].name))
							{
								double strike = symbol.strike;
								double futuresLast = 0;
								lock (option_seria1._locker3)
								{
									if (option_seria1.U1.dataTable3.Rows.Count > 0)
									{
										for (int k = 0; k < option_seria1.U1.dataTable3.Rows.Count; k++)
										{
											DataRow row = option_seria1.U1.dataTable3.Rows[k];
											string futures = row[1].ToString();
											string tiker = symbol.tiker;
											// The futures code is the ticker up to its last 'M',
											// compared with column 1 of dataTable3. The scan stops
											// at the first equal row even when its Last is empty.
											tiker = tiker.Substring(0, tiker.LastIndexOf('M'));
											if (futures == tiker)
											{
												// If the future has no Last price, futuresLast stays 0.
												// Log(0/strike) is then -infinity and the smile value
												// runs to a clamp limit.
												if (row["Last"]!=null && row["Last"].ToString() != "")
												{
													futuresLast = Convert.ToDouble(row["Last"]);
													break;
												}
												break;
											}
										}
									}
								}
								double atmVol = Convert.ToDouble(option_seria1.tVolat[i].samt);
								double years = this.Tdays(Convert.ToDateTime(symbol.maturity.ToString())) / 365;
								// samt is the at-the-money volatility in percent. Example: F/E =
								// e^-0.03, atmVol 30 and years 0.25 give 0.03/30/0.5*100 = 0.2, so
								// with betta 1 and lambda 0 the smile is 30*(1+0.2/6) = 31. At F =
								// E moneyness is 0 and the smile equals samt.
								double moneyness = (-Math.Log(futuresLast / strike) / atmVol) / Math.Sqrt(years) * 100;
								double smileVol = atmVol * (1 + moneyness / 6 * Convert.ToDouble(option_seria1.tVolat[i].betta) + (moneyness * moneyness) / 24 * Convert.ToDouble(option_seria1.tVolat[i].lambda));
								// max and min are in the same percent units as samt; min is
								// applied last, so if min exceeds max the value ends at min.
								if (smileVol > Convert.ToDouble(option_seria1.tVolat[i].max))
								{
									smileVol = Convert.ToDouble(option_seria1.tVolat[i].max);
								}
								if (smileVol < Convert.ToDouble(option_seria1.tVolat[i].min))
								{
									smileVol = Convert.ToDouble(option_seria1.tVolat[i].min);
								}
								double price=0;
								// Tickers containing CA are priced as calls; the rest get a put by
								// put-call parity on the undiscounted call, C - F + E.
								if (symbol.tiker.Contains("CA"))
								{
									price = this.RIHT(smileVol / 100, years, strike, futuresLast);
								}
								else
								{
									price = this.RIHT(smileVol / 100, years, strike, futuresLast) - futuresLast + strike;
								}
								// Decimals come from exact double comparison with the step, and
								// any other step rounds to a whole number. Example: step 0.01 and
								// price 12.3456 give 12.35.
								int decimals = 0;
								double step = symbol.step;
								if (step == 0.1)
								{
									decimals = 1;
								}
								if (step == 0.01)
								{
									decimals = 2;
								}
								if (step == 0.001)
								{
									decimals = 3;
								}
								if (step == 0.0001)
								{
									decimals = 4;
								}
								if (step == 0.00001)
								{
									decimals = 5;
								}
								this.theor_price = Math.Round(price, decimals);
								// The smile volatility, in percent, replaces the quote's IV.
								this.volatility = smileVol;
								break;
							}
							else
							{
								continue;
							}
						}
					}
				}
			}

			// If the symbol is found in dataTable1, dataTable2 is skipped. The same unmatched flag later
			// decides whether dataTable12 is filled.
			bool unmatched = true;
			if (option_seria1.U1.dataTable1 != null)
			{
				for (int j = 0; j < option_seria1.U1.dataTable1.Rows.Count; j++)
				{
					lock (option_seria1._locker1)
					{
						// Column 1 is matched against the code, and columns 3 to 8 take bid, ask,
						// open interest, theoretical price, volatility and step price, all as
						// strings.
						DataRow row = option_seria1.U1.dataTable1.Rows[j];
						if (row[1].ToString() == this.name_s)
						{
							row[3] = this.bid.ToString();
							row[4] = this.ask.ToString();
							row[5] = this.op_int.ToString();
							row[6] = this.theor_price.ToString();
							row[7] = this.volatility.ToString();
							row[8] = quote.step_price.ToString();
							row["go_buy"] = quote.go_buy.ToString();
							row["go_sell"] = quote.go_sell.ToString();
							unmatched = false;
							break;
						}
					}
				}
			}
			if (unmatched)
			{
				if (option_seria1.U1.dataTable2 != null)
				{
					for (int k = 0; k < option_seria1.U1.dataTable2.Rows.Count; k++)
					{
						lock (option_seria1._locker2)
						{
							DataRow row = option_seria1.U1.dataTable2.Rows[k];
							if (row[1].ToString() == this.name_s)
							{
								row[3] = this.bid.ToString();
								row[4] = this.ask.ToString();
								row[5] = this.op_int.ToString();
								row[6] = this.theor_price.ToString();
								row[7] = this.volatility.ToString();
								row[8] = quote.step_price.ToString();
								row["go_buy"] = quote.go_buy.ToString();
								row["go_sell"] = quote.go_sell.ToString();
								break;
							}
						}
					}
				}
			}
			// Futures rows match column 1 plus _FT. Every matching row gets Bid, Ask, Last and Go,
			// with no break.
			if (option_seria1.U1.dataTable3.Rows.Count > 0)
			{
				for (int l = 0; l < option_seria1.U1.dataTable3.Rows.Count; l++)
				{
					lock (option_seria1._locker3)
					{
						DataRow row = option_seria1.U1.dataTable3.Rows[l];
						if (row[1].ToString() + "_FT" == quote.security_name)
						{
							row["Bid"] = quote.bid.ToString();
							row["Ask"] = quote.ask.ToString();
							row["Last"] = quote.last.ToString();
							row["Go"] = quote.go_buy.ToString();
						}
					}
				}
			}
			// dataTable6 is written without taking a lock, and every matching row is updated.
			if (option_seria1.U1.dataTable6 != null)
			{
				for (int m = 0; m < option_seria1.U1.dataTable6.Rows.Count; m++)
				{
					DataRow row = option_seria1.U1.dataTable6.Rows[m];
					if (row[1].ToString() == this.name_s)
					{
						row[3] = this.bid.ToString();
						row[4] = this.ask.ToString();
						row[5] = this.op_int.ToString();
						row[6] = this.theor_price.ToString();
						row[7] = this.volatility.ToString();
						row[8] = quote.step_price.ToString();
					}
				}
			}
			if (option_seria1.U1.dataTable11 != null)
			{
				for (int n = 0; n < option_seria1.U1.dataTable11.Rows.Count; n++)
				{
					lock (option_seria1._locker11)
					{
						DataRow row = option_seria1.U1.dataTable11.Rows[n];
						if (row[1].ToString() == this.name_s)
						{
							row[3] = this.bid.ToString();
							row[4] = this.ask.ToString();
							row[5] = this.op_int.ToString();
							row[6] = this.theor_price.ToString();
							row[7] = this.volatility.ToString();
							row[8] = quote.step_price.ToString();
							// This sets unmatched to false for every match here and never breaks out,
							// so dataTable12 is filled only when neither dataTable1 nor
							// dataTable11 contained the symbol.
							unmatched = false;
						}
					}
				}
			}
			if (unmatched)
			{
				if (option_seria1.U1.dataTable12 != null)
				{
					for (int o = 0; o < option_seria1.U1.dataTable12.Rows.Count; o++)
					{
						lock (option_seria1._locker12)
						{
							DataRow row = option_seria1.U1.dataTable12.Rows[o];
							if (row[1].ToString() == this.name_s)
							{
								row[3] = this.bid.ToString();
								row[4] = this.ask.ToString();
								row[5] = this.op_int.ToString();
								row[6] = this.theor_price.ToString();
								row[7] = this.volatility.ToString();
								row[8] = quote.step_price.ToString();
							}
						}
					}
				}
			}
			// dataTable13 gets futures Bid, Ask and Last like dataTable3, but no Go and no lock.
			if (option_seria1.U1.dataTable13.Rows.Count > 0)
			{
				for (int p = 0; p < option_seria1.U1.dataTable13.Rows.Count; p++)
				{
					DataRow row = option_seria1.U1.dataTable13.Rows[p];
					if (row[1].ToString() + "_FT" == quote.security_name)
					{
						row["Bid"] = quote.bid.ToString();
						row["Ask"] = quote.ask.ToString();
						row["Last"] = quote.last.ToString();
					}
				}
			}
		}

		/// <summary>
		/// Approximates the standard normal CDF as 0.5*erfc(-x/sqrt 2). For |z| of 6.5 or more it
		/// returns exactly 0 or 1. Example: xx = 0 gives erfc = 224.1828/224.1828 = 1 and a result
		/// of 0.5.
		/// </summary>
		private double NORMCUM(double xx)
		{
			double z = -0.7071067 * xx;
			double a = Math.Abs(z);
			double erfc = 0;
			double result;
			if (a >= 6.5)
			{
				if (z >= 0)
				{
					result = 0;
				}
				else
				{
					result = 1;
				}
				return result;
			}
			else
			{
				erfc = Math.Exp(-a * a) * (((((((a * 0.56419 + 6.802899) * a + 38.71143) * a + 131.1266) * a + 278.5978) * a + 355.969) * a + 224.1828) / (((((((a + 12.05784) * a + 69.11384) * a + 238.4503) * a + 527.5538) * a + 741.5214) * a + 608.9322) * a + 224.1828));
				result = erfc;
				// The rational formula covers a non-negative argument only, so negative z uses
				// erfc(-a) = 2 - erfc(a).
				if (z < 0)
				{
					result = 2 - erfc;
				}
				return 0.5 * result;
			}
		}

		/// <summary>
		/// Call delta N(d1) in the undiscounted Black model; a zero strike returns 0 before the
		/// logarithm.
		/// </summary>
		private double DELTA_APR(double Sigma, double T, double E, double F)
		{
			if (E == 0)
			{
				return 0;
			}
			double x = Math.Log(F / E);
			double d1 = (x + 0.5 * Sigma * Sigma * T) / (Sigma * Math.Sqrt(T));
			return this.NORMCUM(d1);
		}

		/// <summary>
		/// Vega in the same model, F times exp(-d1²/2) times sqrt(T/6.283); a zero strike returns
		/// 0.
		/// </summary>
		private double VEGA_APR(double Sigma, double T, double E, double F)
		{
			if (E == 0)
			{
				return 0;
			}
			double x = Math.Log(F / E);
			double d1 = (x + 0.5 * Sigma * Sigma * T) / (Sigma * Math.Sqrt(T));
			return F * Math.Exp((-d1 * d1) / 2) * Math.Sqrt(T / 6.283);
		}

		/// <summary>
		/// Undiscounted Black call price F*N(d1) - E*N(d2), with Sigma as a fraction and T in
		/// years; QuoteUpdate passes percent volatility divided by 100.
		/// </summary>
		private double RIHT(double Sigma, double T, double E, double F)
		{
			if (E == 0)
			{
				return 0;
			}
			double x = Math.Log(F / E);
			double d1 = (x + 0.5 * Sigma * Sigma * T) / (Sigma * Math.Sqrt(T));
			double d2 = (x - 0.5 * Sigma * Sigma * T) / (Sigma * Math.Sqrt(T));
			return F * this.NORMCUM(d1) - E * this.NORMCUM(d2);
		}

		/// <summary>
		/// Call delta as the price change for a one-point rise in F rather than N(d1).
		/// </summary>
		private double DELTAC(double Sigma, double T, double E, double F)
		{
			return this.RIHT(Sigma, T, E, F + 1) - this.RIHT(Sigma, T, E, F);
		}

		/// <summary>
		/// Put delta from the same one-point difference minus 1, by put-call parity.
		/// </summary>
		private double DELTAP(double Sigma, double T, double E, double F)
		{
			return this.RIHT(Sigma, T, E, F + 1) - this.RIHT(Sigma, T, E, F) - 1;
		}

		/// <summary>
		/// Days from the current local time to maturity, plus a fixed 0.7916666666666666 of a day.
		/// Zero or less returns 0, and QuoteUpdate divides the result by 365 to get years.
		/// </summary>
		private double Tdays(DateTime DB)
		{
			DateTime now = DateTime.Now;
			TimeSpan dB = DB - now;
			double days = Convert.ToDouble(dB.Days) + Convert.ToDouble(dB.Hours) / 24 + Convert.ToDouble(dB.Minutes) / 1440 + Convert.ToDouble(dB.Seconds) / 86400 + 0.7916666666666666;
			if (days > 0)
			{
				return days;
			}
			else
			{
				return 0;
			}
		}
	}
}

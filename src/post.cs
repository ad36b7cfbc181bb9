using ITINConnection;
using ITINDataModel;
using ITINMatrixConnector;
using SmartX;
using System;
using System.Data;

namespace option_seria1
{
	/// <summary>
	/// Quote subscriber that prices options from a capped volatility smile and writes quote fields
	/// into the grid tables of U1.
	/// </summary>
	public class post : IQuotesSubscriber
	{
		public double ask;

		public double bid;

		public double op_int;

		public double Market_pr;

		public double theor_price;

		public string name_s;

		public post()
		{
		}

		~post()
		{
		}

		public IntPtr GetHandle()
		{
			// This handle value is fixed and does not depend on the instance.
			return (IntPtr)1638;
		}

		public void QuoteUpdate(Quote quote)
		{
			this.ask = (double)quote.ask;
			this.bid = (double)quote.bid;
			this.op_int = quote.open_int;
			this.Market_pr = quote.yield;
			this.theor_price = quote.offer_price;
			this.name_s = quote.security_name;
			// Names containing "_FT" skip smile pricing and keep the theoretical price and yield
			// taken from the quote.
			if (!this.name_s.Contains("_FT"))
			{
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
								double num = 0;
								lock (option_seria1._locker3)
								{
									if (option_seria1.U1.dataTable3.Rows.Count > 0)
									{
										for (int k = 0; k < option_seria1.U1.dataTable3.Rows.Count; k++)
										{
											DataRow item = option_seria1.U1.dataTable3.Rows[k];
											string str = item[1].ToString();
											string tiker = symbol.tiker;
											// This strips the ticker from its last 'M' to get the
											// underlying code used in dataTable3. It throws if the
											// ticker has no 'M'.
											tiker = tiker.Substring(0, tiker.LastIndexOf('M'));
											if (str == tiker)
											{
												// If the future has no Last price, num stays 0.
												// Log(0/strike) is then -infinity and the smile value
												// runs to a clamp limit.
												if (item["Last"]!=null && item["Last"].ToString() != "")
												{
													num = Convert.ToDouble(item["Last"]);
													break;
												}
												break;
											}
										}
									}
								}
								double num1 = Convert.ToDouble(option_seria1.tVolat[i].samt);
								string str1 = symbol.maturity.ToString();
								double num2 = this.Tdays(Convert.ToDateTime(str1)) / 365;
								// This is a moneyness measure. For example, with F=100, K=110,
								// sigma=30 and T=0.25, it gives -ln(0.909)/30/0.5*100, about
								// 0.635.
								double num3 = (-Math.Log(num / strike) / num1) / Math.Sqrt(num2) * 100;
								// Smile from the ATM vol: samt*(1 + x/6*betta + x²/24*lambda). For
								// example, with samt=30, x=0.635, betta=1 and lambda=0, it gives
								// about 33.2.
								double num4 = num1 * (1 + num3 / 6 * Convert.ToDouble(option_seria1.tVolat[i].betta) + (num3 * num3) / 24 * Convert.ToDouble(option_seria1.tVolat[i].lambda));
								// The smile is clamped to the range [min, max] before pricing. The
								// max check runs first, so min wins if min > max.
								if (num4 > Convert.ToDouble(option_seria1.tVolat[i].max))
								{
									num4 = Convert.ToDouble(option_seria1.tVolat[i].max);
								}
								if (num4 < Convert.ToDouble(option_seria1.tVolat[i].min))
								{
									num4 = Convert.ToDouble(option_seria1.tVolat[i].min);
								}
								double num5=0;
								// Tickers containing "CA" are priced as calls. All others get a
								// put through parity: P = C - F + K.
								if (symbol.tiker.Contains("CA"))
								{
									num5 = this.RIHT(num4 / 100, num2, strike, num);
								}
								else
								{
									num5 = this.RIHT(num4 / 100, num2, strike, num) - num + strike;
								}
								int num6 = 0;
								double num7 = symbol.step;
								// Exact double comparisons map the tick size to a number of
								// decimals. Any other step leaves 0 decimals, so the price is
								// rounded to a whole number.
								if (num7 == 0.1)
								{
									num6 = 1;
								}
								if (num7 == 0.01)
								{
									num6 = 2;
								}
								if (num7 == 0.001)
								{
									num6 = 3;
								}
								if (num7 == 0.0001)
								{
									num6 = 4;
								}
								if (num7 == 0.00001)
								{
									num6 = 5;
								}
								this.theor_price = Math.Round(num5, num6);
								// Market_pr is overwritten here with the smile volatility in
								// percent, not a price.
								this.Market_pr = num4;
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

			// If the symbol is found in dataTable1, dataTable2 is skipped. The same flag later
			// decides whether dataTable12 is filled.
			bool flag = true;
			if (option_seria1.U1.dataTable1 != null)
			{
				for (int j = 0; j < option_seria1.U1.dataTable1.Rows.Count; j++)
				{
					lock (option_seria1._locker1)
					{
						DataRow item1 = option_seria1.U1.dataTable1.Rows[j];
						if (item1[1].ToString() == this.name_s)
						{
							item1[3] = this.bid.ToString();
							item1[4] = this.ask.ToString();
							item1[5] = this.op_int.ToString();
							item1[6] = this.theor_price.ToString();
							item1[7] = this.Market_pr.ToString();
							item1[8] = quote.step_price.ToString();
							item1["go_buy"] = quote.go_buy.ToString();
							item1["go_sell"] = quote.go_sell.ToString();
							flag = false;
							break;
						}
					}
				}
			}
			if (flag)
			{
				if (option_seria1.U1.dataTable2 != null)
				{
					for (int k = 0; k < option_seria1.U1.dataTable2.Rows.Count; k++)
					{
						lock (option_seria1._locker2)
						{
							DataRow item2 = option_seria1.U1.dataTable2.Rows[k];
							if (item2[1].ToString() == this.name_s)
							{
								item2[3] = this.bid.ToString();
								item2[4] = this.ask.ToString();
								item2[5] = this.op_int.ToString();
								item2[6] = this.theor_price.ToString();
								item2[7] = this.Market_pr.ToString();
								item2[8] = quote.step_price.ToString();
								item2["go_buy"] = quote.go_buy.ToString();
								item2["go_sell"] = quote.go_sell.ToString();
								break;
							}
						}
					}
				}
			}
			if (option_seria1.U1.dataTable3.Rows.Count > 0)
			{
				for (int l = 0; l < option_seria1.U1.dataTable3.Rows.Count; l++)
				{
					lock (option_seria1._locker3)
					{
						DataRow item3 = option_seria1.U1.dataTable3.Rows[l];
						// Future rows match on their code plus "_FT" and take bid, ask, last and
						// margin. Every matching row is updated.
						string[] strArrays = new string[] { item3[1].ToString(), "_FT" };
						string str2 = string.Concat(strArrays);
						if (str2 == quote.security_name)
						{
							item3["Bid"] = quote.bid.ToString();
							item3["Ask"] = quote.ask.ToString();
							item3["Last"] = quote.last.ToString();
							item3["Go"] = quote.go_buy.ToString();
						}
					}
				}
			}
			// dataTable6 is updated without taking any lock, unlike the other grids.
			if (option_seria1.U1.dataTable6 != null)
			{
				for (int m = 0; m < option_seria1.U1.dataTable6.Rows.Count; m++)
				{
					DataRow item4 = option_seria1.U1.dataTable6.Rows[m];
					if (item4[1].ToString() == this.name_s)
					{
						item4[3] = this.bid.ToString();
						item4[4] = this.ask.ToString();
						item4[5] = this.op_int.ToString();
						item4[6] = this.theor_price.ToString();
						item4[7] = this.Market_pr.ToString();
						item4[8] = quote.step_price.ToString();
					}
				}
			}
			if (option_seria1.U1.dataTable11 != null)
			{
				for (int n = 0; n < option_seria1.U1.dataTable11.Rows.Count; n++)
				{
					lock (option_seria1._locker11)
					{
						DataRow item5 = option_seria1.U1.dataTable11.Rows[n];
						if (item5[1].ToString() == this.name_s)
						{
							item5[3] = this.bid.ToString();
							item5[4] = this.ask.ToString();
							item5[5] = this.op_int.ToString();
							item5[6] = this.theor_price.ToString();
							item5[7] = this.Market_pr.ToString();
							item5[8] = quote.step_price.ToString();
							// This sets flag to false for every match here and never breaks out,
							// so dataTable12 is filled only when neither dataTable1 nor
							// dataTable11 contained the symbol.
							flag = false;
						}
					}
				}
			}
			if (flag)
			{
				if (option_seria1.U1.dataTable12 != null)
				{
					for (int o = 0; o < option_seria1.U1.dataTable12.Rows.Count; o++)
					{
						lock (option_seria1._locker12)
						{
							DataRow item6 = option_seria1.U1.dataTable12.Rows[o];
							if (item6[1].ToString() == this.name_s)
							{
								item6[3] = this.bid.ToString();
								item6[4] = this.ask.ToString();
								item6[5] = this.op_int.ToString();
								item6[6] = this.theor_price.ToString();
								item6[7] = this.Market_pr.ToString();
								item6[8] = quote.step_price.ToString();
							}
						}
					}
				}
			}
			if (option_seria1.U1.dataTable13.Rows.Count > 0)
			{
				for (int p = 0; p < option_seria1.U1.dataTable13.Rows.Count; p++)
				{
					DataRow item7 = option_seria1.U1.dataTable13.Rows[p];
					string[] strArrays1 = new string[] { item7[1].ToString(), "_FT" };
					string str3 = string.Concat(strArrays1);
					if (str3 == quote.security_name)
					{
						item7["Bid"] = quote.bid.ToString();
						item7["Ask"] = quote.ask.ToString();
						item7["Last"] = quote.last.ToString();
					}
				}
			}
		}

		/// <summary>
		/// Normal CDF via a rational erfc approximation. When |x/√2| is at least 6.5 it returns
		/// exactly 0 or 1.
		/// </summary>
		private double NORMCUM(double xx)
		{
			double num = -0.7071067 * xx;
			double num1 = Math.Abs(num);
			double num2 = 0;
			double num3;
			if (num1 >= 6.5)
			{
				if (num >= 0)
				{
					num3 = 0;
				}
				else
				{
					num3 = 1;
				}
				return num3;
			}
			else
			{
				num2 = ((double)((Math.Exp(-num1 * num1)) * (((((((num1 * 0.56419 + 6.802899) * num1 + 38.71143) * num1 + 131.1266) * num1 + 278.5978) * num1 + 355.969) * num1 + 224.1828) / (((((((num1 + 12.05784) * num1 + 69.11384) * num1 + 238.4503) * num1 + 527.5538) * num1 + 741.5214) * num1 + 608.9322) * num1 + 224.1828))));
				num3 = num2;
				if (num < 0)
				{
					// Uses erfc(-z) = 2 - erfc(z) for negative arguments.
					num3 = 2 - num2;
				}
				double num4 = 0.5 * num3;
				return num4;
			}
		}

		/// <summary>
		/// Returns N(d1), the call delta on a forward. A zero strike returns 0 instead of dividing
		/// by zero.
		/// </summary>
		private double DELTA_APR(double Sigma, double T, double E, double F)
		{
			if (E == 0)
			{
				return 0;
			}
			double num = Math.Log(F / E);
			double num1 = (num + 0.5 * Sigma * Sigma * T) / (Sigma * Math.Sqrt(T));
			double num2 = this.NORMCUM(num1);
			return num2;
		}

		private double VEGA_APR(double Sigma, double T, double E, double F)
		{
			if (E == 0)
			{
				return 0;
			}
			double num = Math.Log(F / E);
			double num1 = (num + 0.5 * Sigma * Sigma * T) / (Sigma * Math.Sqrt(T));
			// 6.283 stands for 2π, so this is F·φ(d1)·√T.
			double num2 = F * Math.Exp((-num1 * num1) / 2) * Math.Sqrt(T / 6.283);
			return num2;
		}

		/// <summary>
		/// Black-76 call price without discounting: F·N(d1) − E·N(d2). A zero strike returns 0. A
		/// zero T or Sigma divides by zero.
		/// </summary>
		private double RIHT(double Sigma, double T, double E, double F)
		{
			if (E == 0)
			{
				return 0;
			}
			double num = Math.Log(F / E);
			double num1 = (num + 0.5 * Sigma * Sigma * T) / (Sigma * Math.Sqrt(T));
			double num2 = (num - 0.5 * Sigma * Sigma * T) / (Sigma * Math.Sqrt(T));
			double num3 = this.NORMCUM(num1);
			double num4 = this.NORMCUM(num2);
			return F * this.NORMCUM(num1) - E * this.NORMCUM(num2);
		}

		private double DELTAC(double Sigma, double T, double E, double F)
		{
			// Delta is taken as a finite difference over a one-point move in F.
			return this.RIHT(Sigma, T, E, F + 1) - this.RIHT(Sigma, T, E, F);
		}

		private double DELTAP(double Sigma, double T, double E, double F)
		{
			// Put delta follows from parity: the call delta minus 1.
			return this.RIHT(Sigma, T, E, F + 1) - this.RIHT(Sigma, T, E, F) - 1;
		}

		private double Tdays(DateTime DB)
		{
			DateTime now = DateTime.Now;
			TimeSpan dB = DB - now;
			// The fraction 0.7916666 is 19/24 of a day, added as a fixed time-of-day offset. Past
			// dates return 0, and T=0 then divides by zero in pricing.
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

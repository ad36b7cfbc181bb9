/*
 * A plain data holder with no logic: each property is a string auto-property that starts as null
 * and is only set or read by code outside this class.
 */
using System;

namespace option_seria1
{
    /// <summary>
    /// Flags and numbers, such as the properties ending in _bool, _period, _percentage or _N, are
    /// kept as text, so parsing them and handling null or malformed values is left to whatever code
    /// reads them.
    /// </summary>
    public sealed class Test
    {
        public String Strategia {get; set;}

        public String B_A {get; set;}
        
        public String Instrmt {get; set;}
        
        public String Tcel_expoz {get; set;}
        
        public String CPF {get; set;}
        
        public String Amount {get; set;}

        public String BGO {get; set;}
        
        public String Balanse_pr {get; set;}
        
        public String Market_pr {get; set;}
        
        public String Teort_pr {get; set;}

        public String Inner_pr {get; set;}

        public String Timer_pr {get; set;}

        public String Expoz {get; set;}

        public String Protection_Portfolio {get; set;}

        public String Protection_bool {get; set;}

        public String Protection_percentage {get; set;}

        public String Alg51_bool {get; set;}

        public String Alg51_period {get; set;}

        public String Uro_bool {get; set;}

        public String Uro_laval {get; set;}

        public String DualT_bool {get; set;}

        public String DualT_Trend_bool {get; set;}

        public String DualT_Trend_Et {get; set;}

        public String DualT_Trend_N {get; set;}

        public String DualT_Flat_bool {get; set;}

        public String DualT_Flat_Ef {get; set;}

        public String DualT_Flat_N {get; set;}

        public String DualT_laval {get; set;}

        public String Sbros_bool {get; set;}
    }
}

using System;

namespace option_seria1
{
	public sealed class Volat
	{
		public Boolean start { get; set; }
		
		public String name { get; set; }
		
		public String betta { get; set; }
		
		public String lambda { get; set; }
		
		public String samt { get; set; }
		
		public String max { get; set; }
		
		public String min { get; set; }
	}
}

// Starts the example host on a script file named on the command line, or on commands typed on
// standard input, one a line.
using System;
using System.IO;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			using (TextReader script = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
				new Host().Run(script);
			return 0;
		}
	}
}

// The example: plays the engine's part for one screen. dotnet run --project example -- <Script> [step ...]
using System;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.WriteLine("usage: <Script> [Method[:arg[,arg]] | wait:S | click | disable | load:LEVEL | show | pref:KEY=VALUE | set:Class.field=VALUE] ...");
				return 2;
			}
			try { Player.Play(args[0], args[1..], Console.Out); }
			catch (ArgumentException e) { Console.WriteLine(e.Message); return 1; }	// a step the example refuses or cannot read
			return 0;
		}
	}
}

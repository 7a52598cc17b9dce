// Stand-in of the game's HTTP server: the console entry point, `GameServer [port]` (default 8080).
using System;
using System.Threading;

namespace GameServer
{
	public class Program
	{
		public static int Main(string[] args)
		{
			int port = 8080;
			if (args.Length > 0 && !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: GameServer [port]");
				return 2;
			}

			Server server = Server.Start(port);
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e) { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += delegate { stop.Set(); };
			Console.WriteLine("Game server stand-in listening on http://127.0.0.1:" + server.Port + "/ (Ctrl+C stops)");
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}

// Runs host scripts as the example host does, capturing what the game, the stand-ins and the
// game-server stand-in print.
using System;
using System.IO;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public static class Scene
	{
		static GameServer.Server server;
		public static readonly string Replies = Path.Combine(Path.GetTempPath(), "game-replies-" + Environment.ProcessId);

		/// <summary>Runs the script on a new scene (the store's and ads' listeners of earlier scenes dropped) and gives back all that was printed.</summary>
		public static string Run(string script)
		{
			StringWriter output = new StringWriter();
			TextWriter oldOut = Console.Out, oldErr = Console.Error;
			Console.SetOut(output);
			Console.SetError(output);
			foreach (Type service in new[] { typeof(EasyMobile.InAppPurchasing), typeof(EasyMobile.Advertising) })
				foreach (System.Reflection.FieldInfo f in service.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
			try { new Host().Run(new StringReader(script.Replace("\n    ", "\n").Replace("\n\t\t\t", "\n"))); }
			finally { Console.SetOut(oldOut); Console.SetError(oldErr); }
			return output.ToString();
		}

		/// <summary>Runs a script of example/scripts, as the README starts it.</summary>
		public static string RunExample(string name, [System.Runtime.CompilerServices.CallerFilePath] string here = "")
		{
			return Run(File.ReadAllText(Path.Combine(Path.GetDirectoryName(here), "..", "example", "scripts", name)));
		}

		/// <summary>Writes the reply file of a host, path and query, and starts the game-server stand-in as the proxy.</summary>
		public static void Reply(string hostPathQuery, string text)
		{
			string file = Path.Combine(Replies, hostPathQuery);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			if (text == null) File.Delete(file); else File.WriteAllText(file, text);
			if (server != null) return;
			server = new GameServer.Server(0, Replies, new Forward());
			Environment.SetEnvironmentVariable("GAME_SERVER_PROXY", "http://127.0.0.1:" + server.Port);
		}

		class Forward : StringWriter
		{
			public override void WriteLine(string value) { Console.Out.WriteLine(value); }
		}
	}
}

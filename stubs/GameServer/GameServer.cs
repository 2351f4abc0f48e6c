// Stand-in for the game's server (which is not rebuilt here): plain HTTP on 127.0.0.1, used by the
// game as its proxy (GAME_SERVER_PROXY). For each request it prints one line: method, host, path
// with query, and the form fields. It answers with the reply file for that host, path and query
// (<folder>/<host>/<path>[?<query>]) and 404 where there is none; it computes nothing of the game's.
// https (a CONNECT through the proxy) is not served: it answers 502.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		readonly TcpListener listener;
		readonly string folder;
		readonly TextWriter log;

		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public Server(int port, string replyFolder, TextWriter log)
		{
			folder = replyFolder;
			this.log = log;
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Task.Run(Accept);
		}

		public void Stop() { listener.Stop(); }

		async Task Accept()
		{
			while (true)
			{
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Serve(client));
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				try { Answer(stream); }
				catch (IOException) { }
			}
		}

		static string ReadLine(Stream s)
		{
			StringBuilder sb = new StringBuilder();
			int b;
			while ((b = s.ReadByte()) >= 0 && b != '\n')
				if (b != '\r') sb.Append((char)b);
			return sb.ToString();
		}

		void Answer(NetworkStream stream)
		{
			string[] request = ReadLine(stream).Split(' ');
			if (request.Length < 2) return;
			Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string line;
			while ((line = ReadLine(stream)).Length > 0)
			{
				int colon = line.IndexOf(':');
				if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
			}
			string method = request[0];
			if (method == "CONNECT")
			{
				Log(method + " " + request[1] + " (https is not served here)");
				Reply(stream, 502, "Bad Gateway", new byte[0]);
				return;
			}
			byte[] body = new byte[headers.TryGetValue("Content-Length", out string length) ? int.Parse(length) : 0];
			for (int read = 0; read < body.Length;)
			{
				int n = stream.Read(body, read, body.Length - read);
				if (n <= 0) break;
				read += n;
			}
			Uri uri = request[1].StartsWith("http") ? new Uri(request[1]) : new Uri("http://" + headers["Host"] + request[1]);
			string form = Encoding.UTF8.GetString(body);
			List<string> fields = new List<string>();
			foreach (string pair in form.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
				fields.Add(WebUtility.UrlDecode(pair));
			Log(method + " " + uri.Host + uri.PathAndQuery + (fields.Count > 0 ? " " + string.Join(" ", fields) : ""));
			string file = Path.Combine(folder, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath.TrimStart('/')) + Uri.UnescapeDataString(uri.Query));
			if (File.Exists(file)) Reply(stream, 200, "OK", File.ReadAllBytes(file));
			else Reply(stream, 404, "Not Found", Encoding.UTF8.GetBytes("Not Found"));
		}

		void Log(string text)
		{
			lock (log) { log.WriteLine("[server] " + text); log.Flush(); }
		}

		static void Reply(Stream stream, int status, string reason, byte[] body)
		{
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + reason + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(body, 0, body.Length);
		}

		public static void Main(string[] args)
		{
			if (args.Length < 2) { Console.Error.WriteLine("usage: GameServer <port> <reply folder>"); return; }
			Server server = new Server(int.Parse(args[0]), args[1], Console.Out);
			Console.WriteLine("[server] game-server stand-in on 127.0.0.1:" + server.Port + ", replies from " + args[1]);
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
	}
}

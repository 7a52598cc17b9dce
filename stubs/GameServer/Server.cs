// Stand-in of the game's HTTP server: serves the store products, the user prefs and the
// remote images (theme backgrounds and logos, avatars) on http://127.0.0.1:{port}/.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public class Server
	{
		private const string EMPTY_PREFS = "{}";

		private readonly HttpListener listener = new HttpListener();
		private readonly string dataDir;
		private readonly object prefsLock = new object();
		private string prefs = EMPTY_PREFS;

		public int Port { get; private set; }

		private Server(int port, string dataDir)
		{
			Port = port;
			this.dataDir = Path.GetFullPath(dataDir ?? Path.Combine(AppContext.BaseDirectory, "data"));
		}

		/// <summary>Starts listening on 127.0.0.1:port; dataDir defaults to the data folder beside the program.</summary>
		public static Server Start(int port, string dataDir = null)
		{
			Server server = new Server(port, dataDir);
			server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.listener.Start();
			new Thread(server.Listen) { IsBackground = true, Name = "GameServer" }.Start();
			return server;
		}

		public static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		public void Stop()
		{
			try { listener.Close(); } catch (ObjectDisposedException) { }
		}

		private void Listen()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; } // stopped
				ThreadPool.QueueUserWorkItem(delegate { Handle(context); });
			}
		}

		private void Handle(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			try
			{
				string path = request.Url.AbsolutePath.Trim('/');
				string[] parts = path.Split('/');
				bool isGet = request.HttpMethod == "GET";
				if (isGet && parts.Length == 5 && parts[0] == "api" && parts[1] == "payment" && parts[4] == "devicePayments")
				{
					Reply(response, 200, "application/json", Encoding.UTF8.GetBytes(ReadProducts()));
				}
				else if (path == "api/user/prefs" && (isGet || request.HttpMethod == "POST"))
				{
					Prefs(request, response);
				}
				else if (isGet)
				{
					string file = Path.GetFullPath(Path.Combine(dataDir, "files", Uri.UnescapeDataString(path)));
					if (file.StartsWith(Path.Combine(dataDir, "files") + Path.DirectorySeparatorChar) && File.Exists(file))
						Reply(response, 200, "image/png", File.ReadAllBytes(file));
					else
						Reply(response, 404, "application/json", Encoding.UTF8.GetBytes("{\"error\":\"not found\"}"));
				}
				else
				{
					Reply(response, 405, "application/json", Encoding.UTF8.GetBytes("{\"error\":\"method not allowed\"}"));
				}
			}
			catch (Exception e)
			{
				try { Reply(response, 500, "application/json", Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { error = e.Message }))); }
				catch (Exception) { }
			}
		}

		/// <summary>The whole products file, one list per payment platform; comments are dropped.</summary>
		private string ReadProducts()
		{
			string text = File.ReadAllText(Path.Combine(dataDir, "products.json"));
			JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			using (JsonDocument doc = JsonDocument.Parse(text, options))
			{
				return JsonSerializer.Serialize(doc.RootElement);
			}
		}

		/// <summary>GET answers the last posted body ({} before any); POST keeps a JSON object body as posted.</summary>
		private void Prefs(HttpListenerRequest request, HttpListenerResponse response)
		{
			if (request.HttpMethod == "POST")
			{
				string body;
				using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				{
					body = reader.ReadToEnd();
				}
				try
				{
					using (JsonDocument doc = JsonDocument.Parse(body))
					{
						if (doc.RootElement.ValueKind != JsonValueKind.Object)
							throw new JsonException("not an object");
					}
				}
				catch (JsonException)
				{
					Reply(response, 400, "application/json", Encoding.UTF8.GetBytes("{\"error\":\"expected a JSON object\"}"));
					return;
				}
				lock (prefsLock) { prefs = body; }
			}
			string current;
			lock (prefsLock) { current = prefs; }
			Reply(response, 200, "application/json", Encoding.UTF8.GetBytes(current));
		}

		private static void Reply(HttpListenerResponse response, int status, string contentType, byte[] body)
		{
			response.StatusCode = status;
			response.ContentType = contentType;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.OutputStream.Close();
		}
	}
}

// The game server stand-in's HTTP side: a listener on 127.0.0.1 that the http_proxy and https_proxy settings point
// the game's requests at. It reads HTTP/1.1 as a proxy receives it (an absolute URI, or CONNECT for an https address),
// answers the game's host: its API paths through the [Api] handlers and its resource files blank, and any other
// host or an https tunnel with 404, as the store's version page that is not found here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServer
{
	/// <summary>A refusal: the answer carries the error code (ERR_HANDLE_TYPE's T1 to T6) and message that the game reads.</summary>
	public sealed class ApiException : Exception
	{
		public const string TO_TITLE = "T1";
		public const string TO_TOP = "T2";
		public const string RELOGIN = "T5";

		public readonly string Code;

		public ApiException(string code, string message) : base(message) { Code = code; }
	}

	public sealed class Server : IDisposable
	{
		/// <summary>The game's host name (GameSystemData.GetWebURL); requests for other hosts are not found.</summary>
		public const string GAME_HOST = "game-server.example";

		private static readonly Dictionary<string, MethodInfo> s_handlers = typeof(Server).Assembly.GetTypes()
			.SelectMany(type => type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
			.Where(method => method.GetCustomAttribute<ApiAttribute>() != null)
			.ToDictionary(method => method.GetCustomAttribute<ApiAttribute>().Path, StringComparer.OrdinalIgnoreCase);

		// the users' state is changed by one request at a time
		private static readonly object s_lock = new object();

		private readonly TcpListener m_listener;

		public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

		/// <summary>The address to give http_proxy and https_proxy (or HttpClient.DefaultProxy).</summary>
		public Uri Url => new Uri("http://127.0.0.1:" + Port + "/");

		private Server(int port)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Task.Run(_Accept);
		}

		/// <summary>Starts listening on 127.0.0.1 at the port (0: a free one); Dispose stops it.</summary>
		public static Server Start(int port) => new Server(port);

		public void Dispose() => m_listener.Stop();

		private async Task _Accept()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await m_listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => _Serve(client));
			}
		}

		// one request a connection: read it, answer it, close
		private static void _Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				try
				{
					string head = _ReadHead(stream);
					string[] lines = head.Split("\r\n");
					string[] requestLine = lines[0].Split(' ');
					Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					foreach (string line in lines.Skip(1).Where(line => line.Contains(':')))
					{
						headers[line.Substring(0, line.IndexOf(':')).Trim()] = line.Substring(line.IndexOf(':') + 1).Trim();
					}
					byte[] body = new byte[headers.TryGetValue("Content-Length", out string length) ? int.Parse(length) : 0];
					for (int read = 0; read < body.Length;)
					{
						int count = stream.Read(body, read, body.Length - read);
						if (count == 0) break;
						read += count;
					}
					(int status, string text) = _Answer(requestLine[0], requestLine[1], headers, Encoding.UTF8.GetString(body));
					Console.WriteLine("[game server] " + requestLine[0] + " " + requestLine[1] + " " + status);
					byte[] answer = Encoding.UTF8.GetBytes(text);
					string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Internal Server Error";
					byte[] answerHead = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(answerHead);
					stream.Write(answer);
				}
				catch (IOException)
				{
				}
			}
		}

		private static string _ReadHead(Stream stream)
		{
			List<byte> head = new List<byte>();
			while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
			{
				int next = stream.ReadByte();
				if (next < 0) throw new IOException("closed");
				head.Add((byte)next);
			}
			return Encoding.ASCII.GetString(head.ToArray(), 0, head.Count - 4);
		}

		private static (int, string) _Answer(string method, string target, Dictionary<string, string> headers, string body)
		{
			// CONNECT: an https address (the store's version page); no tunnel leaves this machine
			if (method == "CONNECT")
			{
				return (404, "");
			}
			Uri uri = target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ? new Uri(target) : new Uri("http://" + headers.GetValueOrDefault("Host", GAME_HOST) + target);
			if (uri.Host != GAME_HOST && !uri.IsLoopback)
			{
				return (404, "");
			}
			string path = Uri.UnescapeDataString(uri.AbsolutePath.TrimStart('/'));
			if (path.StartsWith(Resource.PATH))
			{
				return Resource.Content(path.Substring(Resource.PATH.Length)) is string content ? (200, content) : (404, "");
			}
			if (!s_handlers.TryGetValue(path, out MethodInfo handler))
			{
				return (404, "");
			}

			Request request = new Request { Path = path, Host = uri.Authority };
			foreach (string pair in (uri.Query.TrimStart('?') + "&" + body).Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				// a key sent twice keeps its last value, as the game adds a new session_id after signing in again
				string[] keyValue = pair.Split('=', 2);
				request.Form[Uri.UnescapeDataString(keyValue[0].Replace('+', ' '))] = keyValue.Length > 1 ? Uri.UnescapeDataString(keyValue[1].Replace('+', ' ')) : "";
			}
			lock (s_lock)
			{
				try
				{
					// sign-up and sign-in come before a session; every other call carries its session id
					request.User = Users.BySession(request.Form.GetValueOrDefault("session_id"));
					if (request.User == null && !path.StartsWith("api/system/", StringComparison.OrdinalIgnoreCase))
					{
						throw new ApiException(ApiException.RELOGIN, "session expired");
					}
					object data = handler.Invoke(null, new object[] { request });
					return (200, data as string ?? JsonSerializer.Serialize(data, data.GetType()));
				}
				catch (TargetInvocationException invocation) when (invocation.InnerException is ApiException)
				{
					return _Refuse((ApiException)invocation.InnerException);
				}
				catch (ApiException refusal)
				{
					return _Refuse(refusal);
				}
				catch (TargetInvocationException invocation)
				{
					Console.WriteLine("[game server] " + path + ": " + invocation.InnerException);
					return (500, "");
				}
			}
		}

		// the fields that NetworkUtility.CheckResponse reads
		private static (int, string) _Refuse(ApiException refusal)
		{
			return (200, JsonSerializer.Serialize(new Dictionary<string, object> { { "error_code", refusal.Code }, { "error_message", refusal.Message } }));
		}
	}
}

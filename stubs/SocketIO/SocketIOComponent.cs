// Stand-in for SocketIO for Unity (SocketIO.SocketIOComponent, SocketIO.SocketIOEvent): a Socket.IO client component handed on to the SocketIOClient package, its events delivered on the engine's main loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace SocketIO
{
	/// <summary>An event the server sent: its name and its first argument.</summary>
	public class SocketIOEvent
	{
		public string name { get; set; }
		public JSONObject data { get; set; }

		public SocketIOEvent(string name, JSONObject data)
		{
			this.name = name;
			this.data = data;
		}
	}

	/// <summary>
	/// A Socket.IO connection. The client receives on its own threads; events are queued there
	/// and handed to the handlers in Update, so the handlers run on the main loop.
	/// </summary>
	public class SocketIOComponent : MonoBehaviour
	{
		/// <summary>The state of the connection.</summary>
		public class Connection
		{
			private readonly SocketIOComponent m_owner;

			internal Connection(SocketIOComponent owner)
			{
				m_owner = owner;
			}

			public bool IsConnected
			{
				get { return m_owner.m_client != null && m_owner.m_client.Connected; }
			}
		}

		private global::SocketIOClient.SocketIO m_client;
		private Connection m_socket;
		private readonly Dictionary<string, List<Action<SocketIOEvent>>> m_handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
		private readonly ConcurrentQueue<SocketIOEvent> m_eventQueue = new ConcurrentQueue<SocketIOEvent>();

		public Connection socket
		{
			get { return m_socket; }
		}

		/// <summary>
		/// Sets up the client for a URL of the form ws://host:port/socket.io/?EIO=4&amp;transport=websocket;
		/// Connect opens it.
		/// </summary>
		public void Initialize(string url)
		{
			Uri uri = new Uri(url);
			string scheme = (uri.Scheme == "wss" || uri.Scheme == "https") ? "https" : "http";
			global::SocketIOClient.SocketIOOptions options = new global::SocketIOClient.SocketIOOptions();
			string path = uri.AbsolutePath.TrimEnd('/');
			if (path.Length > 0)
			{
				options.Path = path;
			}
			string query = uri.Query.TrimStart('?');
			foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] keyValue = pair.Split('=', 2);
				string value = keyValue.Length > 1 ? keyValue[1] : string.Empty;
				if (keyValue[0] == "EIO")
				{
					options.EIO = (value == "3") ? global::SocketIOClient.Common.EngineIO.V3 : global::SocketIOClient.Common.EngineIO.V4;
				}
				else if (keyValue[0] == "transport")
				{
					options.Transport = (value == "websocket") ? global::SocketIOClient.Common.TransportProtocol.WebSocket : global::SocketIOClient.Common.TransportProtocol.Polling;
				}
			}

			if (m_client != null)
			{
				m_client.Dispose();
			}
			m_client = new global::SocketIOClient.SocketIO(new Uri(scheme + "://" + uri.Authority), options);
			m_client.OnAny(_OnReceive);
			m_socket = new Connection(this);
		}

		public void Connect()
		{
			_Run("connect", m_client.ConnectAsync());
		}

		/// <summary>Sends an event with one JSON argument.</summary>
		public void Emit(string ev, JSONObject data)
		{
			List<object> arguments = new List<object>();
			if (data != null)
			{
				using (JsonDocument doc = JsonDocument.Parse(data.ToString()))
				{
					arguments.Add(doc.RootElement.Clone());
				}
			}
			_Run("emit " + ev, m_client.EmitAsync(ev, arguments));
		}

		/// <summary>Adds a handler for an event the server sends.</summary>
		public void On(string ev, Action<SocketIOEvent> callback)
		{
			List<Action<SocketIOEvent>> list;
			if (!m_handlers.TryGetValue(ev, out list))
			{
				list = new List<Action<SocketIOEvent>>();
				m_handlers[ev] = list;
			}
			list.Add(callback);
		}

		public void Close()
		{
			_Run("close", m_client.DisconnectAsync());
		}

		private void Update()
		{
			SocketIOEvent e;
			while (m_eventQueue.TryDequeue(out e))
			{
				List<Action<SocketIOEvent>> list;
				if (!m_handlers.TryGetValue(e.name, out list))
				{
					continue;
				}
				foreach (Action<SocketIOEvent> handler in list.ToArray())
				{
					handler(e);
				}
			}
		}

		private void OnDestroy()
		{
			if (m_client != null)
			{
				m_client.Dispose();
				m_client = null;
			}
		}

		// Runs on the client's thread: only queues.
		private Task _OnReceive(string ev, global::SocketIOClient.IEventContext context)
		{
			JSONObject data = null;
			try
			{
				data = new JSONObject(context.GetValue<JsonElement>(0).GetRawText());
			}
			catch (Exception)
			{
				// The event came with no argument.
			}
			m_eventQueue.Enqueue(new SocketIOEvent(ev, data));
			return Task.CompletedTask;
		}

		private static void _Run(string what, Task task)
		{
			task.ContinueWith(t => Debug.LogError("SocketIO " + what + " failed: " + t.Exception.GetBaseException().Message),
				TaskContinuationOptions.OnlyOnFaulted);
		}
	}
}

// Stand-in for the Unity engine: WWW, WWWForm, UnityWebRequest and DownloadHandler, making real HTTP requests in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	// One request on the thread pool; the frame loop only reads what it has set.
	internal sealed class HttpJob
	{
		private static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { Proxy = new CurrentProxy() });

		// the proxy setting (http_proxy, or HttpClient.DefaultProxy) as it stands at each request, not only at the first
		private sealed class CurrentProxy : IWebProxy
		{
			public ICredentials Credentials { get; set; }

			public Uri GetProxy(Uri destination) => HttpClient.DefaultProxy.GetProxy(destination);

			public bool IsBypassed(Uri host) => HttpClient.DefaultProxy.IsBypassed(host);
		}

		private volatile bool m_isDone;
		internal byte[] m_bytes = new byte[0];
		internal string m_error;
		internal bool m_networkError;
		internal long m_responseCode;
		internal Dictionary<string, string> m_headers = new Dictionary<string, string>();

		internal bool isDone => m_isDone;

		internal HttpJob(string url, byte[] postData, Dictionary<string, string> headers)
		{
			Task.Run(() => _Run(url, postData, headers));
		}

		private async Task _Run(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				// a local file, as Unity reads file:// URLs
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = Uri.UnescapeDataString(url.Substring("file://".Length));
					if (File.Exists(path))
					{
						m_bytes = await File.ReadAllBytesAsync(path).ConfigureAwait(false);
					}
					else
					{
						m_error = "Couldn't open file " + path;
						m_networkError = true;
					}
					m_isDone = true;
					return;
				}
				using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
				{
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
					}
					foreach (KeyValuePair<string, string> header in headers ?? new Dictionary<string, string>())
					{
						if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
						{
							request.Content.Headers.Remove(header.Key);
							request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
					}
					using (HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false))
					{
						Dictionary<string, string> received = new Dictionary<string, string>();
						received["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
						foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers.Concat(response.Content.Headers))
						{
							received[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
						}
						m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						m_responseCode = (long)response.StatusCode;
						m_headers = received;
						if (!response.IsSuccessStatusCode)
						{
							m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
			}
			catch (Exception e)
			{
				m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
				m_networkError = true;
			}
			m_isDone = true;
		}
	}

	public sealed class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => m_fields.Add(new KeyValuePair<string, string>(fieldName, value));

		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? ""))));

		public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
	}

	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		private readonly HttpJob m_job;

		public WWW(string url)
		{
			m_job = new HttpJob(url, null, null);
		}

		public WWW(string url, WWWForm form)
		{
			m_job = new HttpJob(url, form.data, form.headers);
		}

		public bool isDone => m_job.isDone;

		public override bool keepWaiting => !m_job.isDone;

		public string error => m_job.isDone ? m_job.m_error : null;

		public byte[] bytes => m_job.isDone ? m_job.m_bytes : new byte[0];

		public string text => Encoding.UTF8.GetString(bytes);

		public Dictionary<string, string> responseHeaders => m_job.isDone ? m_job.m_headers : new Dictionary<string, string>();

		// no decoder here: a clip that came is blank, one that failed says so
		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			// Both arguments, threeD and stream, are ignored in this stub, whereas Unity uses them
			// to choose a 3D clip and streamed playback.
			AudioClip clip = new AudioClip();
			clip.m_job = m_job;
			return clip;
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, where disposing a WWW aborts a download still
		/// running and frees it; here the request runs on to its end.
		/// </summary>
		public void Dispose()
		{
		}
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal HttpJob m_job;

		public byte[] data => m_job != null && m_job.isDone ? m_job.m_bytes : null;
	}

	public sealed class UnityWebRequest : IDisposable
	{
		private readonly string m_url;
		private HttpJob m_job;

		private UnityWebRequest(string url) { m_url = url; }

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandler() };

		public DownloadHandler downloadHandler { get; set; }

		public AsyncOperation Send()
		{
			if (m_job == null)
			{
				m_job = new HttpJob(m_url, null, null);
				if (downloadHandler != null)
				{
					downloadHandler.m_job = m_job;
				}
			}
			HttpJob job = m_job;
			return new AsyncOperation(() => job.isDone);
		}

		// as in Unity of this API's age, only a failure to reach the server is an error; an HTTP status is not
		public bool isError => m_job != null && m_job.isDone && m_job.m_networkError;

		public string error => isError ? m_job.m_error : null;

		/// <summary>
		/// Does nothing in this stub, unlike Unity, where Dispose aborts a request still in flight
		/// and releases its handlers; here the request runs on.
		/// </summary>
		public void Dispose()
		{
		}
	}
}

// Stands in for Unity's engine: UnityWebRequest.Get over real HTTP (HttpClient), polled by the game's coroutines; WWW.EscapeURL.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8);
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal byte[] bytes = new byte[0];
		public byte[] data => bytes;
		public string text => Encoding.UTF8.GetString(bytes);
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		Task task;
		public string url { get; set; }
		public string method { get; set; } = "GET";
		public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError => responseCode >= 400;
		public bool isDone => task != null && task.IsCompleted;

		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			task ??= Task.Run(async () =>
			{
				try
				{
					using var r = await client.SendAsync(new HttpRequestMessage(new HttpMethod(method), url));
					responseCode = (long)r.StatusCode;
					downloadHandler.bytes = await r.Content.ReadAsByteArrayAsync();
					if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { isNetworkError = true; error = e.Message; }
			});
			return new UnityWebRequestAsyncOperation { webRequest = this };
		}

		public void Dispose() { }
	}
}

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
		public string text => Encoding.UTF8.GetString(bytes);
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation { }

	public class UnityWebRequest : IDisposable
	{
		/// <summary>
		/// Every request here times out after 30 seconds. Unity's UnityWebRequest timeout defaults
		/// to 0, which means no timeout.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		Task task;
		readonly string url;
		public DownloadHandler downloadHandler { get; } = new DownloadHandler();
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError => responseCode >= 400;
		public bool isDone => task != null && task.IsCompleted;

		UnityWebRequest(string url) { this.url = url; }
		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			// A second SendWebRequest reuses the running task and hooks one more poll. Unity
			// throws InvalidOperationException when a request is sent twice.
			task ??= Task.Run(async () =>
			{
				try
				{
					using var r = await client.GetAsync(url);
					responseCode = (long)r.StatusCode;
					downloadHandler.bytes = await r.Content.ReadAsByteArrayAsync();
					if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { isNetworkError = true; error = e.Message; }
			});
			var op = new UnityWebRequestAsyncOperation();
			// While the request is pending, each frame lasts its real 1/60 s, so stepped frames keep pace with the network.
			void Poll() { if (task.Wait(TimeSpan.FromSeconds(Time.frame))) { Host.BeforeUpdate -= Poll; op.Done(); } }
			Host.BeforeUpdate += Poll;
			return op;
		}

		public void Dispose() { }
	}
}

// Stand-in for Unity's web classes (WWWForm, WWW, UnityWebRequest). They send real HTTP through
// .NET's HttpClient, a form as a urlencoded POST. The environment variable GAME_SERVER_PROXY
// (for example http://127.0.0.1:8085) sends them through the game-server stand-in as their
// proxy, so the addresses in the game's code stay as written.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>What came back: the status and body, or the failure's message where nothing answered.</summary>
	internal class WebResult
	{
		internal int status;
		internal string error;
		internal string text = "";
		internal byte[] bytes = new byte[0];
		internal bool networkError;

		static HttpClient client;
		static string clientProxy;

		static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("GAME_SERVER_PROXY") ?? "";
			if (client == null || proxy != clientProxy)
			{
				HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != "" };
				if (proxy != "") handler.Proxy = new WebProxy(proxy);
				// Requests that take longer than 20 seconds end here as network errors carrying
				// the exception's message. Unity's UnityWebRequest, whose timeout defaults to
				// zero, waits without a limit.
				client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) };
				clientProxy = proxy;
			}
			return client;
		}

		internal static async Task<WebResult> Send(string url, WWWForm form)
		{
			WebResult r = new WebResult();
			try
			{
				HttpResponseMessage response = form == null
					? await Client().GetAsync(url).ConfigureAwait(false)
					: await Client().PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
				r.status = (int)response.StatusCode;
				r.bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				r.text = System.Text.Encoding.UTF8.GetString(r.bytes);
				if (r.status >= 400) r.error = r.status + " " + response.ReasonPhrase;
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException)
			{
				r.networkError = true;
				r.error = e.Message;
			}
			return r;
		}
	}

	public class WWW : IDisposable
	{
		readonly Task<WebResult> task;

		readonly string url;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = WebResult.Send(url, form);
		}

		public bool isDone { get { return task.IsCompleted; } }
		WebResult Result { get { return task.Result; } }
		/// <summary>Null on success.</summary>
		public string error { get { return Result.error; } }
		public string text { get { return Result.text; } }

		/// <summary>Sizes the texture to the downloaded PNG; anything else gives Unity's 8x8 error texture.</summary>
		public void LoadImageIntoTexture(Texture2D texture)
		{
			byte[] b = Result.bytes;
			bool png = b.Length >= 24 && b[0] == 137 && b[1] == 80 && b[2] == 78 && b[3] == 71;
			// Only the size and name are set, and no pixels are decoded. A JPEG gets the 8x8 error
			// size here, whereas Unity loads the pixels of a PNG or a JPEG into the texture.
			texture.width = png ? b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19] : 8;
			texture.height = png ? b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] : 8;
			texture.name = url;
		}

		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal string m_text = "";

		public string text { get { return m_text; } }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequest request;

		public override bool isDone { get { return request.isDone; } }
	}

	public class UnityWebRequest : IDisposable
	{
		Task<WebResult> task;
		WWWForm form;

		public string url;
		public string method;
		public DownloadHandler downloadHandler = new DownloadHandler();

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri, method = "GET" }; }
		public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest { url = uri, method = "POST", form = formData }; }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			task = WebResult.Send(url, form).ContinueWith(t => { downloadHandler.m_text = t.Result.text; return t.Result; });
			return new UnityWebRequestAsyncOperation { request = this };
		}

		public bool isDone { get { return task != null && task.IsCompleted; } }
		public bool isNetworkError { get { return isDone && task.Result.networkError; } }
		public bool isHttpError { get { return isDone && task.Result.status >= 400; } }

		public void Dispose() { }
	}
}

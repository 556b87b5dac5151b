// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm, Caching): a real request. file:// URLs
// are read from disk at once; http(s) requests run in the background and a coroutine that yields
// the WWW resumes when it is done; a request to a host that a stand-in serves on this machine
// (Hosts) goes there and is answered before the call returns. Images are not decoded; a loaded
// texture keeps its size.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Each WWW starts its fetch in the constructor, its properties read the finished task, and a
	/// failed fetch keeps the exception's message for error.
	/// </summary>
	public sealed class WWW : Engine.IAsyncWait, IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly Task<byte[]> m_task;
		readonly string m_url;
		string m_error;

		public WWW(string url) : this(url, (byte[])null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_url = url;
			m_task = Fetch(url, postData, headers);
		}

		async Task<byte[]> Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = url.Substring(7);
					if (!File.Exists(path)) throw new FileNotFoundException("Couldn't open file " + path);
					return File.ReadAllBytes(path);
				}
				HttpResponseMessage response;
				if (postData == null) response = await s_client.GetAsync(url).ConfigureAwait(false);
				else
				{
					ByteArrayContent content = new ByteArrayContent(postData);
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers) content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					response = await s_client.PostAsync(url, content).ConfigureAwait(false);
				}
				if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				m_error = e.Message;
				return null;
			}
		}

		/// <summary>
		/// The version is ignored and nothing is cached, unlike Unity, which keeps the download in
		/// its cache by version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public string url { get { return m_url; } }
		public bool isDone { get { return m_task.IsCompleted; } }
		/// <summary>
		/// Progress is only 0 or 1 in this stub, unlike Unity, which reports the fraction
		/// downloaded so far.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }

		public string error
		{
			get
			{
				if (!isDone) return null;
				return m_task.Result == null ? (m_error ?? "error") : null;
			}
		}

		public byte[] bytes { get { return isDone && m_task.Result != null ? m_task.Result : new byte[0]; } }
		public int size { get { return bytes.Length; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.name = m_url;
				return t;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }

		public AssetBundle assetBundle { get { return error == null ? new AssetBundle { name = m_url } : null; } }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s ?? ""); }

		public void Dispose() { }
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public readonly Dictionary<string, string> headers = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value ?? ""));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	/// <summary>The bundle cache: nothing is cached here, so cleaning it always succeeds.</summary>
	public static class Caching
	{
		public static bool CleanCache() { return true; }
		public static bool ready { get { return true; } }
	}
}

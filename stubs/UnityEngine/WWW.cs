// Stands in for UnityEngine.WWW: file:// reads the file; http(s):// goes through HttpClient, to this machine only.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<HttpResponseMessage> request;
		byte[] m_bytes;
		string m_error;
		bool m_done;

		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			Uri uri;
			if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri)) Fail("Malformed URL: " + url);
			else if (uri.IsFile) {
				if (File.Exists(uri.LocalPath)) { m_bytes = File.ReadAllBytes(uri.LocalPath); m_done = true; }
				else Fail("Couldn't open file " + uri.LocalPath);
			}
			else if (uri.Scheme != "http" && uri.Scheme != "https") Fail("Unsupported URL: " + url);
			else if (!uri.IsLoopback) Fail("Could not resolve host: " + uri.Host + " (the stand-in reaches this machine only)");
			else request = client.GetAsync(uri);
		}
		void Fail(string error) { m_error = error; m_bytes = new byte[0]; m_done = true; }

		/// <summary>
		/// The version is ignored and nothing is cached; Unity keeps the bundle in its cache under
		/// that version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public bool isDone { get { Poll(); return m_done; } }
		/// <summary>
		/// Jumps from 0 to 1; Unity's progress rises as bytes arrive.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { Poll(); return m_error; } }
		public byte[] bytes { get { Poll(); return m_bytes ?? new byte[0]; } }
		public string text {
			get {
				byte[] b = bytes;
				int bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, bom, b.Length - bom);
			}
		}
		// Asset bundles are not built for this project: a finished download gives an empty bundle.
		AssetBundle m_bundle;
		public AssetBundle assetBundle {
			get {
				if (m_bundle == null && isDone && m_error == null) m_bundle = (AssetBundle)Activator.CreateInstance(typeof(AssetBundle), true);
				return m_bundle;
			}
		}
		public override bool keepWaiting { get { return !isDone; } }
		public void Dispose() { }

		void Poll()
		{
			if (m_done || request == null || !request.IsCompleted) return;
			m_done = true;
			if (request.IsFaulted || request.IsCanceled) { Fail(request.Exception != null ? request.Exception.GetBaseException().Message : "canceled"); return; }
			HttpResponseMessage r = request.Result;
			m_bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
			if (!r.IsSuccessStatusCode) m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
		}
	}
}

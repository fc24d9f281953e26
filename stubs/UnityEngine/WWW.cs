// Stand-in for Unity's WWW and WWWForm: a file path or file:// URL reads the file; http(s) makes a real
// request (POST with the form's fields url-encoded) on a background thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value ?? ""));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	public class WWW : IDisposable
	{
		readonly string m_url;
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] postData)
		{
			m_url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				Thread t = new Thread(() => Request(postData));
				t.IsBackground = true;
				t.Start();
				return;
			}
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
			try { m_bytes = File.ReadAllBytes(path); }
			catch (Exception e) { m_error = "Couldn't open file " + path + ": " + e.Message; }
			m_done = true;
		}

		void Request(byte[] postData)
		{
			try
			{
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(m_url);
				if (postData != null)
				{
					req.Method = "POST";
					req.ContentType = "application/x-www-form-urlencoded";
					req.ContentLength = postData.Length;
					using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
					m_bytes = ReadAll(resp.GetResponseStream());
			}
			catch (WebException e)
			{
				HttpWebResponse resp = e.Response as HttpWebResponse;
				if (resp != null)
				{
					m_error = (int)resp.StatusCode + " " + resp.StatusDescription;
					m_bytes = ReadAll(resp.GetResponseStream());
					resp.Close();
				}
				else m_error = e.Message;
			}
			catch (Exception e) { m_error = e.Message; }
			m_done = true;
		}

		static byte[] ReadAll(Stream s)
		{
			using (MemoryStream m = new MemoryStream()) { s.CopyTo(m); return m.ToArray(); }
		}

		public string url { get { return m_url; } }
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 when the request finishes, unlike Unity, which
		/// reports partial progress while downloading.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text { get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; } }
		/// <summary>
		/// This does nothing, so a request already started keeps running; Unity's Dispose aborts
		/// it.
		/// </summary>
		public void Dispose() { }
	}
}

// Stand-in for the Unity engine's WWW and WWWForm: real HTTP, sent when constructed and done from
// the frame after the one that made it, as in Unity; always to the GAME_SERVER setting (the scheme,
// host and port of the named address are replaced; its path and query are kept), so no request
// leaves the machine.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		readonly int frame = Time.frameCount;
		public bool isDone { get { return Time.frameCount > frame; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public string data { get { return text; } }
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string error;
			bytes = Send(url, form == null ? null : form.fields, out error);
			this.error = error;
		}

		public void Dispose() { }

		public static Uri ServerAddress(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			Uri named = new Uri(url);
			return new Uri(new Uri(string.IsNullOrEmpty(server) ? "http://127.0.0.1:5080" : server), named.PathAndQuery);
		}

		/// <summary>GET, or POST of a url-encoded form; the answer's bytes, with error set when it failed.</summary>
		public static byte[] Send(string url, IEnumerable<KeyValuePair<string, string>> form, out string error)
		{
			error = null;
			try
			{
				Uri target = ServerAddress(url);
				HttpResponseMessage response = form == null ? client.GetAsync(target).Result
					: client.PostAsync(target, new FormUrlEncodedContent(form)).Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				return response.Content.ReadAsByteArrayAsync().Result;
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
				return new byte[0];
			}
		}
	}
}

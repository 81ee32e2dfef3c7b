// Stand-in for the UniWeb plug-in's HTTP.Request: the same HTTP as WWW, to GAME_SERVER, synchronous.
using System;
using UnityEngine;

namespace HTTP
{
	public class Response
	{
		public string Text { get; internal set; }
	}

	public class Request
	{
		readonly string uri;
		readonly WWWForm form;

		public bool synchronous;
		public bool isDone { get; private set; }
		public Response response { get; private set; }

		/// <summary>
		/// The method is ignored here; UniWeb sends it as the HTTP verb.
		/// </summary>
		public Request(string method, string uri, WWWForm form)
		{
			this.uri = uri;
			this.form = form;
		}

		public void Send(Action<Request> callback)
		{
			string error;
			byte[] bytes = WWW.Send(uri, form == null ? null : form.fields, out error);
			response = new Response { Text = error == null ? System.Text.Encoding.UTF8.GetString(bytes) : string.Empty };
			isDone = true;
			if (callback != null) callback(this);
		}
	}
}

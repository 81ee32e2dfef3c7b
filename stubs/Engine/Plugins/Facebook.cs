// Stand-in for the Facebook SDK (the namespaces the game imports): keeps and prints what it is
// asked; no Facebook service is reached.
using System.Collections.Generic;
using UnityEngine;

namespace FBManager
{
	public static class FB
	{
		public static readonly List<string> Sent = new List<string>();
		public static bool IsLoggedIn;

		public static void Record(string what)
		{
			Sent.Add(what);
			Debug.Log("Facebook: " + what);
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json { }
}

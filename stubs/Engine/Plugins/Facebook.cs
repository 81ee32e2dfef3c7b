// Stand-in for the Facebook SDK (the namespaces the game imports): keeps and prints what it is
// asked (log in, feed, app request); no Facebook service is reached.
using System;
using System.Collections.Generic;

namespace FBManager
{
	public static class FB
	{
		public static readonly List<string> Sent = new List<string>();
		public static bool IsLoggedIn { get; private set; }

		public static void Login()
		{
			IsLoggedIn = true;
			Record("logged in");
		}

		public static void Feed(string linkName, string linkDescription) { Record("feed posted: " + linkName + " - " + linkDescription); }

		public static void AppRequest(string message) { Record("app request sent: " + message); }

		static void Record(string what)
		{
			Sent.Add(what);
			Console.WriteLine("Facebook: " + what);
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json { }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;

/// <summary>Starts the Player and the game server stand-in as programs, as the README does.</summary>
public static class Run
{
	public static string NewData()
	{
		// The Guid makes each folder new, so tests never share saved data; format "N" gives 32 hex
		// digits with no hyphens.
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Feeds the script to the Player; its standard output and exit code.</summary>
	public static string Player(string data, string script, Server server = null, string platform = "ANDROID", StringBuilder log = null)
	{
		int code;
		return Player(data, script, out code, server, platform, log);
	}

	public static string Player(string data, string script, out int exitCode, Server server = null, string platform = "ANDROID", StringBuilder log = null)
	{
		using (Process p = Process.Start(PlayerStart(data, server == null ? "http://127.0.0.1:9" : server.Url, platform)))
		{
			// Standard error is read on another thread so the child cannot block on a full pipe
			// while standard output is read to its end; the lock is needed because the handler
			// runs off the calling thread.
			p.ErrorDataReceived += (s, e) => { if (log != null && e.Data != null) lock (log) log.AppendLine(e.Data); };
			p.BeginErrorReadLine();
			// Semicolons become newlines, so "a;b" sends two commands; closing input tells the
			// Player the script has ended.
			p.StandardInput.Write(script.Replace(";", "\n") + "\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			// Waits at most 120000 ms (two minutes), then kills; the second wait makes sure
			// ExitCode can be read.
			if (!p.WaitForExit(120000)) p.Kill();
			p.WaitForExit();
			exitCode = p.ExitCode;
			return output;
		}
	}

	static ProcessStartInfo PlayerStart(string data, string serverUrl, string platform)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "exec \"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" --platform " + platform)
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		info.Environment["GAME_DATA"] = data;
		info.Environment["GAME_SERVER"] = serverUrl;
		return info;
	}

	public static int FreePort()
	{
		// Port 0 lets the system choose an unused port, which is read back before the listener
		// stops.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>A Player kept running, for scripts that read the screen before they act.</summary>
	public sealed class Session : IDisposable
	{
		readonly Process process;

		public Session(Server server, string data = null, string platform = "ANDROID")
		{
			process = Process.Start(PlayerStart(data ?? NewData(), server.Url, platform));
			// The empty handler still drains standard error so that pipe cannot fill.
			process.ErrorDataReceived += (s, e) => { };
			process.BeginErrorReadLine();
		}

		/// <summary>Runs the commands; returns what the last one, a look, printed.</summary>
		public string Do(string script)
		{
			// Input stays open, so the Player keeps running between calls.
			foreach (string command in script.Split(';')) process.StandardInput.WriteLine(command);
			StringBuilder screen = new StringBuilder();
			// Stops at the "==" line, which is left out of the result, or at end of output.
			for (string line = process.StandardOutput.ReadLine(); line != null && line != "=="; line = process.StandardOutput.ReadLine())
				screen.Append(line).Append('\n');
			return screen.ToString();
		}

		public void Dispose()
		{
			process.StandardInput.WriteLine("quit");
			process.WaitForExit(20000);
			process.Dispose();
		}
	}

	/// <summary>The game server stand-in on a free port, stopped when disposed.</summary>
	public sealed class Server : IDisposable
	{
		readonly Process process;
		public readonly string Url;
		/// <summary>What the server printed: a line a request.</summary>
		public readonly StringBuilder Log = new StringBuilder();

		public Server(string bitcoinPrice = "431.2567")
		{
			int port = FreePort();
			Url = "http://127.0.0.1:" + port;
			ProcessStartInfo info = new ProcessStartInfo("dotnet", "exec \"" + Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + "\" " + port)
			{
				RedirectStandardOutput = true, UseShellExecute = false,
			};
			info.Environment["BITCOIN_PRICE"] = bitcoinPrice;
			process = Process.Start(info);
			// Blocks until the server prints its first line; that line is not put in Log.
			process.StandardOutput.ReadLine();
			System.Threading.Tasks.Task.Run(() =>
			{
				// The lock matches readers of Log on other threads.
				for (string line; (line = process.StandardOutput.ReadLine()) != null;) lock (Log) Log.AppendLine(line);
			});
		}

		/// <summary>Posts a form to the server as the game does; the answer.</summary>
		public string Post(string file, string form)
		{
			using (HttpClient client = new HttpClient())
				return client.PostAsync(Url + "/bitGameMobile/puzzle/" + file,
					new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.Content.ReadAsStringAsync().Result;
		}

		public void Dispose()
		{
			process.Kill();
			process.Dispose();
		}
	}
}

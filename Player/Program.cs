// The start: builds the scene, then runs the engine stand-in's frame loop, one typed command a
// line (look, click, type, key, drag, wait, focus, quit); every command runs at least one frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// An optional --platform NAME pair sets the platform before the scene is built; the name
		// is matched ignoring case, and a flag with no name after it is ignored.
		int at = Array.IndexOf(args, "--platform");
		if (at >= 0 && at + 1 < args.Length) PlatformManager.platform = (PLATFORMTYPE)Enum.Parse(typeof(PLATFORMTYPE), args[at + 1], true);

		SceneBuilder.Build();
		// A wait of 0 runs no frames of its own, so this runs only Run's closing frame, which lets
		// the scene start before the first command is read.
		Run(new[] { "wait", "0" }, "");
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			Run(words, line.Trim());
		}
		EngineHost.Broadcast("OnApplicationQuit");
		return 0;
	}

	static void Run(string[] words, string line)
	{
		switch (words[0])
		{
			case "look":
				Look();
				break;
			case "click":
				// Visible lists the topmost screen first, so when two visible buttons share a
				// name, as BtnGoClick does on MAIN and on the leaderboard popup, the one on top
				// wins.
				UIButton button = Visible<UIButton>().FirstOrDefault(b => b.name == words[1]);
				if (button == null) Console.WriteLine("no visible button " + words[1]);
				else button.SendMessage("OnClick");
				break;
			case "type":
				UIInput input = Visible<UIInput>().FirstOrDefault(i => i.name == words[1]);
				if (input == null) Console.WriteLine("no visible input " + words[1]);
				else input.value = words.Length > 2 ? line.Substring(line.IndexOf(words[1], 5) + words[1].Length + 1) : string.Empty;
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				break;
			case "drag":
				// Press at the first point, move held to the second, then release; each step gets
				// its own frame, and the last is Run's closing frame.
				float[] p = words.Skip(1).Select(float.Parse).ToArray();
				Input.SetMouse(new Vector3(p[0], p[1], 0), true);
				EngineHost.Frame();
				Input.SetMouse(new Vector3(p[2], p[3], 0), true);
				EngineHost.Frame();
				Input.SetMouse(new Vector3(p[2], p[3], 0), false);
				break;
			case "wait":
				// Seconds become frames at 30 a second, rounded up. The loop runs one fewer
				// because Run's closing frame completes the count: wait 1 gives 29 frames here
				// plus 1.
				for (int frames = (int)Math.Ceiling(double.Parse(words[1]) * 30); frames > 1 && !EngineHost.QuitRequested; frames--) EngineHost.Frame();
				break;
			case "focus":
				EngineHost.Broadcast("OnApplicationFocus", false);
				EngineHost.Frame();
				EngineHost.Broadcast("OnApplicationFocus", true);
				break;
			default:
				Console.WriteLine("unknown command " + words[0]);
				break;
		}
		// Every command ends with a frame. Then popups whose moved flag dropped leave the list,
		// and newly moved ones join its end, so the list keeps opening order.
		EngineHost.Frame();
		opened.RemoveAll(p => !p.moved);
		opened.AddRange(PopupManager.popupList.Values.Where(p => p.moved && !opened.Contains(p)));
	}

	// Open popups in the order they opened: the last is on top.
	static readonly List<Popup> opened = new List<Popup>();

	// What is on screen, topmost first: message panels, open popups, the guide, the current main
	// panel and, on MAIN, the guild panel.
	static List<KeyValuePair<string, GameObject>> Screens()
	{
		PanelManager panels = PanelManager.GetInstance;
		List<KeyValuePair<string, GameObject>> list = new List<KeyValuePair<string, GameObject>>();
		foreach (MonoBehaviour m in new MonoBehaviour[] { panels.OneBtnMessage, panels.TwoBtnMessage, panels.TwoBtnImgMessage })
			if (m.gameObject.activeInHierarchy) list.Add(new KeyValuePair<string, GameObject>("message " + m.name, m.gameObject));
		foreach (Popup popup in Enumerable.Reverse(opened))
			list.Add(new KeyValuePair<string, GameObject>("popup " + popup.type, popup.gameObject));
		if (GameManger.GetInstance.panelGuide.gameObject.activeInHierarchy)
			list.Add(new KeyValuePair<string, GameObject>("guide", GameManger.GetInstance.panelGuide.gameObject));
		list.Add(new KeyValuePair<string, GameObject>("panel " + PanelManager.nowPanel, panels.mainPanels[panels.panelIndex].gameObject));
		if (panels._GuildPanel.gameObject.activeInHierarchy)
			list.Add(new KeyValuePair<string, GameObject>("guild at " + panels._GuildPanel.transform.localPosition, panels._GuildPanel.gameObject));
		return list;
	}

	static IEnumerable<T> Visible<T>()
	{
		return Screens().SelectMany(s => s.Value.GetComponentsInChildren<T>());
	}

	static void Look()
	{
		foreach (KeyValuePair<string, GameObject> screen in Screens())
		{
			Console.WriteLine("== " + screen.Key);
			Print(screen.Value.transform, "  ");
		}
		MatchMaker match = (MatchMaker)UnityEngine.Object.FindObjectOfType(typeof(MatchMaker));
		if (match != null) PrintBoard(match);
		Console.WriteLine("==");
	}

	// The board, top row first: a letter a coin kind (* bomb, + clock), cells numbered from 0.
	static void PrintBoard(MatchMaker match)
	{
		char[,] grid = new char[match.width, match.height];
		foreach (Coin coin in match.GetComponentsInChildren<Coin>())
		{
			// Each cell is one local unit, so rounding puts a coin at (2.98, 4.01) in cell (2, 4);
			// coins off the board are left out.
			int x = Mathf.RoundToInt(coin.transform.localPosition.x), y = Mathf.RoundToInt(coin.transform.localPosition.y);
			if (x >= 0 && x < match.width && y >= 0 && y < match.height)
				grid[x, y] = coin.Type == CoinType.BOMB ? '*' : coin.Type == CoinType.CLOCK ? '+' : coin.Type.ToString()[0];
		}
		Console.WriteLine("== board (x right, y up)");
		for (int y = match.height - 1; y >= 0; y--)
		{
			Console.Write("  " + y + " ");
			for (int x = 0; x < match.width; x++) Console.Write(grid[x, y] == '\0' ? '.' : grid[x, y]);
			Console.WriteLine();
		}
		Console.WriteLine("    " + string.Concat(Enumerable.Range(0, match.width)));
	}

	static void Print(Transform t, string indent)
	{
		foreach (Transform child in t)
		{
			GameObject go = child.gameObject;
			if (!go.activeInHierarchy) continue;
			UIInput input = go.GetComponent<UIInput>();
			UILabel label = go.GetComponent<UILabel>();
			UISprite sprite = go.GetComponent<UISprite>();
			// Only the first matching case prints: an input's value; a button, with its sprite
			// unless it is the default "button"; an enabled label; an enabled sprite, with its
			// fill below 1 (a bar at 0.25 reads "fill 0.25"); or else a bracketed container.
			if (input != null) Console.WriteLine(indent + "input " + go.name + ": " + input.value);
			else if (go.GetComponent<UIButton>() != null) Console.WriteLine(indent + "button " + go.name + (sprite != null && sprite.spriteName != "button" ? " (" + sprite.spriteName + ")" : "") + (child.localScale.x < 0 ? " mirrored" : ""));
			else if (label != null && label.enabled) Console.WriteLine(indent + go.name + ": " + label.text.Replace("\n", "\\n"));
			else if (sprite != null && sprite.enabled)
				Console.WriteLine(indent + "sprite " + go.name + " (" + sprite.spriteName + (sprite.fillAmount < 1f ? string.Format(", fill {0:0.00}", sprite.fillAmount) : "") + ")");
			else if (child.childCount > 0) Console.WriteLine(indent + "[" + go.name + "]");
			// Children are walked whether or not this node printed.
			Print(child, indent + "  ");
		}
	}
}

// The host example: starts the engine stand-in on scene Load and plays the host's part, one command a line
// from standard input (see the README). Each command runs, then frames run until the game is idle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Program {
	static bool paused;

	static void Main() {
		Engine.Start("Load");
		Engine.Settle();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			if (a[0] == "quit") break;
			try { Run(a); } catch (Exception e) { Console.WriteLine("? " + e.Message); }
		}
		Engine.Stop();
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(string[] a) {
		switch (a[0]) {
			case "tap": Tap(Path(a, 0)); break;
			case "wait":
				// While paused no frame runs and the clock goes on, as on a phone in the background.
				if (paused) Thread.Sleep((int)(F(a[1]) * 1000)); else Engine.Run(F(a[1]));
				return;
			case "tilt": Input.SetAcceleration(new Vector3(F(a[1]), F(a[2]), -1)); break;
			case "finger": {
				var p = new Vector2(F(a[2]), F(a[3]));
				if (a[1] == "down") FingerGestures.RaiseFingerDown(0, p);
				else if (a[1] == "move") FingerGestures.RaiseFingerMove(0, p);
				else FingerGestures.RaiseFingerUp(0, p);
				break;
			}
			case "swipe":
				FingerGestures.RaiseFingerSwipe(0, new Vector2(320, 568),
					a[1] == "left" ? FingerGestures.SwipeDirection.Left : FingerGestures.SwipeDirection.Right, 100);
				break;
			case "key": Input.PressKey(KeyCode.Escape); break;
			case "pause": paused = true; Engine.Pause(true); return;
			case "resume": paused = false; Engine.Pause(false); break;
			case "show": foreach (GameObject r in Engine.Roots) Show(r, r.name); return;
			case "drag": {
				// NGUI's press, drag (over ten frames) and release on the object; with no movement, a press and release.
				GameObject g = Find(Path(a, 2));
				if (g == null) return;
				var delta = new Vector2(F(a[a.Length - 2]), F(a[a.Length - 1]));
				g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				if (delta.x != 0 || delta.y != 0)
					for (int i = 0; i < 10; i++) {	// a finger moves over several frames
						g.SendMessage("OnDrag", new Vector2(delta.x / 10, delta.y / 10), SendMessageOptions.DontRequireReceiver);
						Engine.Frame();
					}
				g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				break;
			}
			case "send": {
				GameObject g = Find(Path(a, 1));
				if (g == null) return;
				g.SendMessage(a[a.Length - 1]);
				break;
			}
			case "import": Import(a[1], new SpreadsheetWorkbook(string.Join(" ", a, 2, a.Length - 2))); break;
			default: Console.WriteLine("? unknown command"); return;
		}
		Engine.Settle();
	}

	// The editor's spreadsheet import: the table's UpdateSpreadsheet logs the count it made.
	static void Import(string table, SpreadsheetWorkbook book) {
		if (table == "recipes") SelreriaManager.GetInstance().masterRecipeBook.UpdateSpreadsheet(book);
		else if (table == "missions") MissionManager.GetInstance().UpdateSpreadsheet(book);
		else if (table != "tutorial") Console.WriteLine("? unknown table " + table);
		else {
			UnityEngine.Object[] t = UnityEngine.Object.FindObjectsOfType(typeof(TutorialController));
			if (t.Length == 0) Console.WriteLine("? no tutorial in this scene");
			else ((TutorialController)t[0]).UpdateSpreadsheet(book);
		}
	}

	// The command's words after the first, but the last `tail` ones: a path may hold spaces.
	static string Path(string[] a, int tail) { return string.Join(" ", a, 1, a.Length - 1 - tail); }

	static GameObject Find(string path) {
		GameObject g = Engine.Find(path);
		if (g == null) Console.WriteLine("? no object " + path);
		return g;
	}

	// NGUI's click: only an active object whose collider, if any, is on takes it.
	static void Tap(string path) {
		GameObject g = Find(path);
		if (g == null) return;
		Collider c = g.collider;
		if (!g.activeInHierarchy || (c != null && !c.enabled)) { Console.WriteLine("? not tappable " + path); return; }
		g.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	// The active objects that show something: label text, button state, sprite, playing clip, web page.
	static void Show(GameObject g, string path) {
		if (!g.activeInHierarchy) return;
		var parts = new List<string>();
		var label = g.GetComponent(typeof(UILabel)) as UILabel;
		if (label != null) parts.Add("\"" + label.text + "\"");
		var sprite = g.GetComponent(typeof(UISprite)) as UISprite;
		if (sprite != null && sprite.enabled && sprite.spriteName != "") parts.Add("sprite=" + sprite.spriteName);
		var button = g.GetComponent(typeof(UIButton)) as UIButton;
		if (button != null) parts.Add(button.isEnabled ? "[on]" : "[off]");
		var anim = g.GetComponent(typeof(Animation)) as Animation;
		if (anim != null && anim.playing != null) parts.Add("clip=" + anim.playing);
		var web = g.GetComponent(typeof(WebViewObject)) as WebViewObject;
		if (web != null) parts.Add("url=" + web.url + (web.visible ? " (visible)" : " (hidden)"));
		if (parts.Count > 0) Console.WriteLine(path + ": " + string.Join(" ", parts));
		for (int i = 0; i < g.transform.childCount; i++) {
			Transform t = g.transform.GetChild(i);
			Show(t.gameObject, path + "/" + t.name);
		}
	}
}

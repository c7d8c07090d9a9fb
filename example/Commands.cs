/*
 * Parses one typed line into a command word and up to three arguments, then acts on the running
 * scene. wait hands a number of seconds to Engine.Run. move and click set Input.mousePosition, and
 * click also presses mouse button 0; both then call Engine.Step once. press and send find objects
 * by name, and show prints the visible UI and the screen positions of visible renderers. Bad
 * arguments print a usage line and change nothing, and an unknown word prints the help text.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The typed commands: one line, one command, answers printed to the console.
/// </summary>
public static class Commands {
	public const string help = "Commands: wait SECONDS | move X Y | click X Y | press NAME | send NAME METHOD [VALUE] | show";

	public static void Execute(string line) {
		// Splits into at most four pieces, so the fourth keeps the rest of the line: "send Player
		// Say hi there" gives send, Player, Say and "hi there". Empty pieces from repeated spaces
		// are dropped, and a blank line gives no pieces at all.
		string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		float x, y;
		switch (words[0]) {
			case "wait":
				if (words.Length != 2 || !TryNumber(words[1], out x)) {
					Console.WriteLine("usage: wait SECONDS");
					return;
				}
				Engine.Run(x);
				break;
			case "move":
			case "click":
				if (words.Length != 3 || !TryNumber(words[1], out x) || !TryNumber(words[2], out y)) {
					Console.WriteLine("usage: " + words[0] + " X Y");
					return;
				}
				Input.mousePosition = new Vector3(x, y, 0);
				if (words[0] == "click")
					Input.PressMouseButton(0);
				Engine.Step();
				break;
			case "press":
				if (words.Length != 2) {
					Console.WriteLine("usage: press NAME");
					return;
				}
				Press(words[1]);
				break;
			case "send":
				if (words.Length < 3) {
					Console.WriteLine("usage: send NAME METHOD [VALUE]");
					return;
				}
				GameObject target = GameObject.Find(words[1]);
				if (target == null) {
					Console.WriteLine("no active object named " + words[1]);
					return;
				}
				// The value is the rest of the line as typed, spaces and '|' included.
				target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + words[0] + ". " + help);
				break;
		}
	}

	/// <summary>
	/// Parses with the invariant culture, so "1.5" reads as one and a half whatever the machine's
	/// locale is.
	/// </summary>
	static bool TryNumber(string s, out float value) {
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	static void Press(string name) {
		// Only the first active button with the name is used. If that one is not interactable, the
		// search ends there, even when another button of the same name exists.
		foreach (Button button in Object.FindObjectsOfType<Button>()) {
			if (button.gameObject.name != name || !button.gameObject.activeInHierarchy)
				continue;
			if (!button.interactable) {
				Console.WriteLine(name + " is not interactable");
				return;
			}
			button.onClick.Invoke();
			return;
		}
		Console.WriteLine("no active button named " + name);
	}

	/// <summary>
	/// Lists what a player would see: texts, bars, buttons, pictures fetched at run time with their
	/// size, and where each visible renderer is on the screen, so a click can aim at it.
	/// </summary>
	static void Show() {
		foreach (Text text in Object.FindObjectsOfType<Text>()) {
			if (text.enabled && text.gameObject.activeInHierarchy && !UnderHiddenCanvas(text.transform))
				Console.WriteLine("text   " + PathOf(text.transform) + ": \"" + (text.text ?? "").Replace("\n", " / ") + "\"");
		}
		foreach (Scrollbar bar in Object.FindObjectsOfType<Scrollbar>()) {
			if (bar.gameObject.activeInHierarchy)
				Console.WriteLine("bar    " + PathOf(bar.transform) + ": " + bar.size.ToString("0.00", CultureInfo.InvariantCulture));
		}
		foreach (Button button in Object.FindObjectsOfType<Button>()) {
			if (button.gameObject.activeInHierarchy)
				Console.WriteLine("button " + button.gameObject.name + (button.interactable ? "" : " (not interactable)"));
		}
		foreach (RawImage image in Object.FindObjectsOfType<RawImage>()) {
			if (image.enabled && image.texture != null)
				Console.WriteLine("image  " + PathOf(image.transform) + ": " + image.texture.width + "x" + image.texture.height);
		}
		Camera cam = Camera.main;
		if (cam == null)
			return;
		foreach (Renderer renderer in Object.FindObjectsOfType<Renderer>()) {
			if (!renderer.enabled || !renderer.gameObject.activeInHierarchy)
				continue;
			// WorldToScreenPoint gives pixels from the bottom left, with depth in z. A z at or
			// below zero is behind the camera, and points off the screen are skipped, so every
			// printed position can be passed to click.
			Vector3 p = cam.WorldToScreenPoint(renderer.transform.position);
			if (p.z <= 0 || p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height)
				continue;
			Console.WriteLine("object " + PathOf(renderer.transform) + " at " + Math.Round(p.x) + " " + Math.Round(p.y));
		}
	}

	/// <summary>
	/// Walks from the object itself up to the root, so a disabled Canvas on the object or on any
	/// ancestor hides its text.
	/// </summary>
	static bool UnderHiddenCanvas(Transform t) {
		for (; t != null; t = t.parent) {
			Canvas canvas = t.GetComponent<Canvas>();
			if (canvas != null && !canvas.enabled)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Builds the slash-separated path from the root down, for example Canvas/HUD/ArenaName.
	/// </summary>
	static string PathOf(Transform t) {
		string path = t.gameObject.name;
		for (Transform p = t.parent; p != null; p = p.parent)
			path = p.gameObject.name + "/" + path;
		return path;
	}
}

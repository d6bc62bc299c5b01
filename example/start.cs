using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads the Title scene and runs the game's frames from commands typed one a line,
/// printing after each what the last frame shows. Saved values go to PlayerPrefs.txt in the folder
/// it is started from.
/// </summary>
public class start {
	public static void Main () {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerPrefs.Load("PlayerPrefs.txt");
		scenes.register();
		Engine.Load("Title");
		Engine.Frame();
		show();
		string line;
		while (!Application.quitting && (line = Console.ReadLine()) != null) {
			if (!command(line)) Console.WriteLine("commands: wait S, click X Y, hold X Y S, back");
			else show();
		}
	}

	// Runs one command; false where it is not one.
	public static bool command (string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray();
		if (n.Any(float.IsNaN)) return false;
		switch (words.FirstOrDefault() + n.Length) {
			case "wait1": frames(n[0], false); return true;
			case "click2": hold(n[0], n[1], 0); return true;
			case "hold3": hold(n[0], n[1], n[2]); return true;
			case "back0": Input.back = true; frames(2 / 30.0f, false); return true;
			default: return false;
		}
	}

	// Holds the pointer down at (x, y) of the layout, origin top left, then releases it; one more
	// frame shows what the release did.
	static void hold (float x, float y, float seconds) {
		Input.mousePosition = new Vector3(x, Screen.height - y, 0);
		frames(seconds, true);
		frames(2 / 30.0f, false);
	}

	// At least one frame, and one for each 1/30 s.
	static void frames (float seconds, bool held) {
		Input.held = held;
		int count = Math.Max(1, (int)Math.Round(seconds * 30));
		for (int i = 0; i < count && !Application.quitting; i++) Engine.Frame();
	}

	public static void show () {
		foreach (var line in shown()) Console.WriteLine(line);
	}

	// What the last frame shows, a line a thing, in layout units.
	public static List<string> shown () {
		var lines = new List<string> { "scene " + Engine.scene };
		lines.AddRange(GUI.drawn);
		foreach (var text in Engine.Live<GUIText>()) lines.Add("text \"" + text.text + "\" " + layout(text.transform.position));
		foreach (var panel in Engine.Live<GUITexture>().Where(p => p.texture != null)) lines.Add("panel " + panel.texture.name + " " + panel.pixelInset.x + "," + panel.pixelInset.y);
		var camera = Camera.main;
		foreach (var look in camera == null ? new List<Renderer>() : Engine.Live<Renderer>()) {
			var view = camera.WorldToViewportPoint(look.transform.position);
			if (view.z > 0 && view.x >= 0 && view.x <= 1 && view.y >= 0 && view.y <= 1) lines.Add("object " + look.tag + " " + look.material.name + " " + layout(view) + " scale " + look.transform.localScale.x.ToString("0.00"));
		}
		if (AdMobAndroid.bannerShown) lines.Add("banner " + AdMobAndroid.bannerX + "," + AdMobAndroid.bannerY);
		lines.AddRange(Application.openedURLs.Select(url => "url " + url));
		Application.openedURLs.Clear();
		if (Application.quitting) lines.Add("quit");
		return lines;
	}

	// A viewport point in the 640x960 layout, origin top left.
	static string layout (Vector3 view) {
		return Math.Round(view.x * Screen.width) + "," + Math.Round((1 - view.y) * Screen.height);
	}
}

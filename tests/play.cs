using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the game as the start joins it: its scenes, an empty store of saved values
/// (bar those given), and its commands. The statics that the scripts keep are set back.
/// </summary>
public class play {
	public List<string> shown;

	public play (params (string key, int value)[] saved) {
		PlayerPrefs.Load(null);
		foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
		titleControl.State = 0;
		stageControl.Stage = 1;
		stageControl.State = 0;
		AdMobAndroid.bannerShown = false;
		Application.quitting = false;
		Application.openedURLs.Clear();
		Input.held = false;
		AudioSource.heard.Clear();
		scenes.register();
		Engine.Load("Title");
		run("wait 0.03");
	}

	// Runs the start's commands, then reads what the last frame shows.
	public List<string> run (params string[] commands) {
		foreach (var command in commands) Assert.True(start.command(command));
		return shown = start.shown();
	}

	// Runs frame by frame until the condition holds, at most the seconds given.
	public bool until (Func<bool> condition, float seconds = 30) {
		for (int i = 0; i < seconds * 30 && !condition(); i++) run("wait 0.03");
		return condition();
	}

	public bool shows (string start) {
		return shown.Any(line => line.StartsWith(start));
	}

	// Where the first thing shown whose line starts so is ("x,y"), moved by (dx, dy).
	public string at (string start, float dx = 0, float dy = 0) {
		var place = Regex.Match(shown.First(line => line.StartsWith(start)).Substring(start.Length), @"(-?[\d.]+),(-?[\d.]+)");
		return (float.Parse(place.Groups[1].Value) + dx) + " " + (float.Parse(place.Groups[2].Value) + dy);
	}

	// Play, then the stage select's button of the stage "b-p", just above its label.
	public void pick (string name) {
		run("click 240 820");
		run("click " + at("label \"" + name + "\"", 40, 20));
	}

	// Every stage gets this map, through the fields that the start fills: the floors given from
	// the top, then empty ones. Its fourth line, which nothing reads, is full of fires.
	public void map (int pigs, int needed, int seconds, params string[] floors) {
		var text = pigs + "\n" + needed + "\n" + seconds + "\n3,3,3,3,3,3,3\n" + string.Join("\n", floors.Concat(Enumerable.Repeat("0,0,0,0,0,0,0", 9 - floors.Length))) + "\n";
		var build = Engine.scenes["Stage"];
		Engine.scenes["Stage"] = () => {
			build();
			for (int n = 1; n <= 32; n++) typeof(stageControl).GetField("mapCSV" + n.ToString("00")).SetValue(control, new TextAsset(text));
		};
	}

	// What a look shows each frame for the seconds given, each change once.
	public List<string> looks (Func<Texture> look, float seconds) {
		var seen = new List<string>();
		for (int i = 0; i < seconds * 30; i++, run("wait 0.03")) if (seen.LastOrDefault() != look().name) seen.Add(look().name);
		return seen;
	}

	public static stageControl control { get { return GameObject.Find("Control").GetComponent<stageControl>(); } }
}

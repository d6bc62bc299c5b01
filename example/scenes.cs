using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the engine's part that Unity's scenes and prefabs did: builds the Title and Stage scenes
/// from the real classes, with blank placeholder art and the stage maps.
/// </summary>
public class scenes {
	// Blank art, one per field name, shared by every script as Unity shares its assets.
	static Dictionary<string, UnityEngine.Object> art = new Dictionary<string, UnityEngine.Object>();

	public static void register () {
		Engine.scenes["Title"] = title;
		Engine.scenes["Stage"] = stage;
	}

	static void title () {
		var control = new GameObject("titleControl").AddComponent<titleControl>();
		control.gameObject.AddComponent<AudioSource>();
		control.storyTexture1 = new GameObject("storyTexture1").AddComponent<GUITexture>();
		control.storyTexture2 = new GameObject("storyTexture2").AddComponent<GUITexture>();
		control.storyTexture3 = new GameObject("storyTexture3").AddComponent<GUITexture>();
		control.storyTexture4 = new GameObject("storyTexture4").AddComponent<GUITexture>();
		blank(control);
	}

	static void stage () {
		var control = new GameObject("Control").AddComponent<stageControl>();
		control.gameObject.AddComponent<AudioSource>();
		// playerCenter's y angle of 360 lets the view turn to the building's next side.
		control.playerCenter = place(new GameObject("playerCenter"), null, new Vector3(0, 0, -110), new Vector3(0, 360, 0));
		control.player = place(new GameObject("player"), control.playerCenter, new Vector3(0, 0, -110), Vector3.zero);
		control.player.AddComponent<Animation>();
		// The player camera looks up a little at the whole building, the pigs and the mat.
		control.playerCamera = place(new GameObject("playerCamera") { tag = "MainCamera" }, control.playerCenter, new Vector3(0, 40, -200), new Vector3(350, 0, 0)).AddComponent<Camera>();
		control.sideCamera = place(new GameObject("sideCamera"), control.player, new Vector3(20.05f, 5, -110), new Vector3(0, 270, 0)).AddComponent<Camera>();
		control.stageCenter = new GameObject("stageCenter");
		// The rescue mat under the pigs' lanes, and the field in front of it, the ground at the
		// building's foot, where bombs and items land.
		box(place(new GameObject("mat") { tag = "Mat" }, null, new Vector3(0, -10, -37), Vector3.zero), new Vector3(80, 2, 4));
		box(place(new GameObject("field") { tag = "Field" }, null, new Vector3(0, -6, -50), Vector3.zero), new Vector3(100, 2, 20));

		// A pig falls only once its script turns gravity on.
		var pig = prefab<stagePig>("pig", "Pig", "pig1Material", new Vector3(4, 1, 4), true);
		pig.rigidbody.useGravity = false;
		pig.pigParticle = particle("pigParticle");
		control.pigPrefab = pig.gameObject;
		// A fire's box lies behind the pigs' path below size 1, and reaches across it at 1 or more.
		control.firePrefab = prefab<stageFire>("fire", "Fire", "fire1Material", new Vector3(5, 5, 5), false).gameObject;
		control.bomb1Prefab = item("bomb1", "Bomb1");
		control.item1Prefab = item("item1", "Item1");
		control.item2Prefab = item("item2", "Item2");
		control.item3Prefab = item("item3", "Item3");
		// The water flies at 120 units a second: the farthest fire in under a second, and never
		// through a fire's box between two frames.
		control.waterParticle = particle("waterParticle");
		control.waterParticle.tag = "Water";
		control.waterParticle.AddComponent<Rigidbody>().useGravity = false;
		control.waterParticle.rigidbody.mass = 1 / 60.0f;
		control.waterParticle.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		control.messagePrefab = Engine.Prefab("message");
		control.messagePrefab.AddComponent<GUIText>();
		control.messagePrefab.AddComponent<stageMessage>();
		for (int n = 1; n <= 32; n++) typeof(stageControl).GetField("mapCSV" + n.ToString("00")).SetValue(control, map(n));
		blank(control);
	}

	static GameObject place (GameObject go, GameObject parent, Vector3 position, Vector3 angles) {
		go.transform.position = position;
		go.transform.localEulerAngles = angles;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static void box (GameObject go, Vector3 size) {
		go.AddComponent<BoxCollider>().size = size;
	}

	// A prefab with its script, a box, a look, a sound and, where it moves, a rigidbody.
	static T prefab<T> (string name, string tag, string material, Vector3 size, bool body) where T : MonoBehaviour, new() {
		var go = Engine.Prefab(name);
		go.tag = tag;
		if (body) go.AddComponent<Rigidbody>();
		box(go, size);
		go.AddComponent<Renderer>().material = (Material)asset(material, typeof(Material));
		go.AddComponent<AudioSource>();
		var script = go.AddComponent<T>();
		blank(script);
		return script;
	}

	static GameObject item (string name, string tag) {
		var script = prefab<stageItem>(name, tag, name + "Material", new Vector3(4, 1, 4), true);
		script.bomb1Particle = particle("bomb1Particle");
		script.item1Particle = particle("item1Particle");
		script.item2Particle = particle("item2Particle");
		script.item3Particle = particle("item3Particle");
		return script.gameObject;
	}

	static GameObject particle (string name) {
		var go = Engine.Prefab(name);
		go.AddComponent<ParticleEmitter>();
		return go;
	}

	// Read once, then shared like the art.
	static TextAsset map (int stage) {
		var name = "mapCSV" + stage.ToString("00");
		if (!art.TryGetValue(name, out var made)) art[name] = made = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "maps", "stage" + stage.ToString("00") + ".csv"))) { name = name };
		return (TextAsset)made;
	}

	// Fills each empty art, sound and style field with a blank placeholder named after it.
	static void blank (MonoBehaviour script) {
		foreach (var field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (field.GetValue(script) != null) continue;
			if (field.FieldType == typeof(GUIStyle)) field.SetValue(script, new GUIStyle());
			else if (field.FieldType == typeof(Texture2D) || field.FieldType == typeof(Material) || field.FieldType == typeof(AudioClip)) field.SetValue(script, asset(field.Name, field.FieldType));
		}
	}

	// Buttons' textures are 80x80, the other pictures 32x32.
	static UnityEngine.Object asset (string name, Type type) {
		if (!art.TryGetValue(name, out var made)) {
			if (type == typeof(Texture2D)) made = name.EndsWith("Button") ? new Texture2D(80, 80) : new Texture2D(32, 32);
			else made = (UnityEngine.Object)Activator.CreateInstance(type);
			made.name = name;
			art[name] = made;
		}
		return made;
	}
}

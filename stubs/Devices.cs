// Stand-in for the Unity engine's input, saved preferences, assets and output devices. Input comes
// from the host; preferences live in a plain text file in the working folder, written on Save and
// when the host quits; output devices print one line each; art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	// The host says when the button goes down or up; Down and Up hold for that one frame.
	public static class Input
	{
		static bool held, down, up;

		public static void SetMouseButton(bool pressed)
		{
			down = pressed && !held;
			up = !pressed && held;
			held = pressed;
		}

		internal static void EndFrame() { down = up = false; }

		public static bool GetMouseButtonDown(int button) { return down; }

		public static bool GetMouseButtonUp(int button) { return up; }

		public static bool GetMouseButton(int button) { return held; }
	}

	public static class PlayerPrefs
	{
		const string path = "playerprefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get
			{
				return values ??= File.Exists(path)
					? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
					: new Dictionary<string, int>();
			}
		}

		public static int GetInt(string key) { return Values.GetValueOrDefault(key); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void Save() { File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value)); }

		public static void DeleteAll() { values = new Dictionary<string, int>(); }
	}

	// Assets by path, as under a Unity project's Resources folder; the host adds them.
	public static class Resources
	{
		internal static readonly Dictionary<string, Object[]> assets = new Dictionary<string, Object[]>();

		public static void Add(string path, params Object[] items)
		{
			foreach (GameObject prefab in items.OfType<GameObject>()) prefab.Unlist();
			assets[path] = items;
		}

		public static Object Load(string path, Type type) { return assets.GetValueOrDefault(path, new Object[0]).FirstOrDefault(type.IsInstanceOfType); }

		public static T[] LoadAll<T>(string path) { return assets.GetValueOrDefault(path, new Object[0]).OfType<T>().ToArray(); }

		public static void UnloadUnusedAssets() { }
	}

	public static class Application
	{
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("log " + message); }

		public static void LogError(object message, Object context) { Console.WriteLine("error " + message); }
	}

	public class AudioClip : Object
	{
		public readonly float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		public void Play() { Console.WriteLine("sound " + clip.name + (loop ? " (loop)" : "")); }
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Animator : Component
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		string state;

		public void SetBool(string name, bool value) { bools[name] = value; }

		public void Play(string stateName) { state = stateName; }
	}

	public class Camera : Component
	{
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
	}

	public class CanvasGroup : Component { }
}

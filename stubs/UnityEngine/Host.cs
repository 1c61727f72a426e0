/*
 * Stand-in for the Unity engine's player loop, not the engine: simulated time, input, scene loading,
 * and Host, which the start and the tests drive: run frames, press keys and buttons, build scenes.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	/// <summary>Keys and named buttons alike: Down holds only in the frame of the press, Up in that of the release.</summary>
	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>(), released = new HashSet<string>();

		public static bool anyKey => held.Count > 0;
		public static bool GetButton(string buttonName) => held.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => released.Contains(buttonName);
	}

	public static class Debug
	{
		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}
	}

	public class AsyncOperation
	{
		public bool allowSceneActivation = true;
		internal string sceneName;
	}

	public static class Host
	{
		/// <summary>Simulated seconds a frame: 64 frames a second, which keeps sums of times exact.</summary>
		public const float frameSeconds = 1f / 64f;
		/// <summary>Builds the named scene's objects; called when a scene is loaded.</summary>
		public static Action<string> sceneBuilder;
		public static string activeScene { get; private set; }
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static long frames;
		static HashSet<string> toPress = new HashSet<string>(), toRelease = new HashSet<string>();

		/// <summary>A new run: no objects, time 0, no key held and no scene waiting.</summary>
		public static void Reset()
		{
			Unload();
			frames = 0;
			Time.time = 0f;
			Input.held.Clear();
			toPress.Clear();
			toRelease.Clear();
			SceneManagement.SceneManager.pending = null;
		}

		/// <summary>Stops the active scene's objects and builds the named one.</summary>
		public static void LoadScene(string name)
		{
			Unload();
			activeScene = name;
			sceneBuilder(name);
		}

		static void Unload()
		{
			foreach (var go in objects)
				go.SetActive(false);
			objects.Clear();
		}

		public static void Frame()
		{
			var operation = SceneManagement.SceneManager.pending;
			if (operation != null && operation.allowSceneActivation)
			{
				SceneManagement.SceneManager.pending = null;
				LoadScene(operation.sceneName);
			}
			frames++;
			Time.deltaTime = frameSeconds;
			Time.time = frames * frameSeconds;
			Input.pressed = toPress;
			Input.released = toRelease;
			toPress = new HashSet<string>();
			toRelease = new HashSet<string>();
			Input.held.UnionWith(Input.pressed);
			Input.held.ExceptWith(Input.released);
			var live = objects.FindAll(go => go.activeInHierarchy);
			foreach (var c in Running(live))
				if (!c.started)
				{
					c.started = true;
					c.Send("Start");
				}
			foreach (var c in Running(live))
				if (c.started)
					c.Send("Update");
		}

		static IEnumerable<Component> Running(List<GameObject> live)
		{
			foreach (var go in live)
				foreach (var c in go.components.ToArray())
					if (go.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
						yield return c;
		}

		public static void Run(float seconds)
		{
			for (long end = frames + (long)Math.Round(seconds / frameSeconds); frames < end;)
				Frame();
		}

		/// <summary>The key or button goes down at the next frame.</summary>
		public static void Press(string name)
		{
			toPress.Add(name);
		}

		/// <summary>The key or button comes up at the next frame.</summary>
		public static void Release(string name)
		{
			toRelease.Add(name);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static AsyncOperation pending;

		/// <summary>The scene loads in the background and becomes the active one on the frame after allowSceneActivation is true.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			pending = new AsyncOperation { sceneName = sceneName };
			return pending;
		}
	}
}

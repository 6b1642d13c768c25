// Plain stand-in for the Unity engine: the player loop, coroutines, input, screen, saved
// preferences, scene loading and the log. Engine is host-facing, not Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo ("Example")]

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<Transform> roots = new List<Transform> ();
		private static List<(IEnumerator routine, double wake)> coroutines = new List<(IEnumerator, double)> ();
		private static double time;

		/// <summary>
		/// Runs one frame: Start the first time, then Update, on each enabled MonoBehaviour of an
		/// active object; then the coroutines whose wait is over. The frame's keys and touches are
		/// then cleared.
		/// </summary>
		public static void Frame(float seconds)
		{
			time += seconds;
			foreach (MonoBehaviour script in Objects ().SelectMany (obj => obj.components).OfType<MonoBehaviour> ().ToList ()) {
				if (script.enabled && script.gameObject.activeInHierarchy) {
					if (!script.started) {
						script.started = true;
						Call (script, "Start");
					}
					Call (script, "Update");
				}
			}
			foreach (var coroutine in coroutines.Where (c => c.wake <= time).ToList ()) {
				coroutines.Remove (coroutine);
				Resume (coroutine.routine);
			}
			Input.keysDown.Clear ();
			Input.touches = new Touch[0];
		}

		/// <summary>Every object of the scene goes, with its coroutines.</summary>
		public static void Unload()
		{
			roots.Clear ();
			coroutines.Clear ();
		}

		internal static IEnumerable<GameObject> Objects()
		{
			return Below (roots);
		}

		internal static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext ()) {
				coroutines.Add ((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			}
		}

		private static IEnumerable<GameObject> Below(IEnumerable<Transform> level)
		{
			return level.ToList ().SelectMany (t => new[] { t.gameObject }.Concat (Below (t.children)));
		}

		// As in the engine, an exception in one script is logged and the frame goes on.
		private static void Call(MonoBehaviour script, string method)
		{
			try {
				script.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (script, null);
			} catch (TargetInvocationException e) {
				Debug.Log (script.GetType ().Name + "." + method + ": " + e.InnerException.Message);
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; private set; }

		/// <summary>The host then loads that scene.</summary>
		public static void LoadLevel(int index)
		{
			loadedLevel = index;
		}
	}

	/// <summary>Values live in memory for the life of the process.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, int> values = new Dictionary<string, int> ();

		public static int GetInt(string key)
		{
			return values.TryGetValue (key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			values [key] = value;
		}

		public static void Save()
		{
		}

		public static void DeleteAll()
		{
			values.Clear ();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine (message);
		}
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Set by the host for one frame.</summary>
	public static class Input
	{
		public static List<KeyCode> keysDown = new List<KeyCode> ();
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains (key);
		}
	}

	/// <summary>Set by the host.</summary>
	public static class Screen
	{
		public static int width;
	}
}

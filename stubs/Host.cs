// Engine stand-in (not Unity): the host's part, which Unity plays. It keeps the scene, runs the frames and
// takes the input of the next frame. Reset starts a new empty scene 0, as a fresh start of the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due, repeatRate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		internal static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
		internal static int frameCount;
		internal static string sceneToLoad;

		/// <summary>The scenes of the build, in build order, from EditorBuildSettings.txt beside the assemblies.</summary>
		public static readonly string[] buildScenes =
			File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "EditorBuildSettings.txt")).Where(l => l.Trim() != "").ToArray();

		/// <summary>The next frame's input: a key down, a button down, a click at screen pixels (x right, y down).</summary>
		public static KeyCode? key;
		public static string button;
		public static Vector3? click;

		/// <summary>Set once the game asks the application to quit.</summary>
		public static bool quitAsked;

		public static void Reset()
		{
			ClearScene();
			prefs.Clear();
			frameCount = 0;
			sceneToLoad = null;
			key = null;
			button = null;
			click = null;
			quitAsked = false;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
			Application.loadedLevel = 0;
			Application.loadedLevelName = buildScenes[0];
		}

		/// <summary>Takes an object out of the scene, as an asset that Instantiate copies into it.</summary>
		public static GameObject Prefab(GameObject asset)
		{
			foreach (Transform t in asset.transform.GetComponentsInChildren<Transform>()) objects.Remove(t.gameObject);
			return asset;
		}

		public static void Run(float seconds, float deltaTime = 1f / 64)
		{
			for (int i = (int)Math.Round(seconds / deltaTime); i > 0; i--) Frame(deltaTime);
		}

		public static void Frame(float deltaTime = 1f / 64)
		{
			frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours(false))
			{
				b.started = true;
				Call(b, "Start");
			}
			Send("Update");
			foreach (Invocation i in invokes.ToList())
			{
				if (!i.owner) invokes.Remove(i);
				else if (i.due <= Time.time)
				{
					if (i.repeatRate < 0) invokes.Remove(i);
					else i.due += i.repeatRate;
					Call(i.owner, i.method);
				}
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (c.frame < frameCount && c.due <= Time.time) c.Step();
				if (c.done) coroutines.Remove(c);
			}
			Send("LateUpdate");
			Send("OnGUI");
			foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
			{
				destroys.Remove(d);
				Object.Destroy(d.obj);
			}
			if (sceneToLoad != null)
			{
				int index = Array.IndexOf(buildScenes, sceneToLoad);
				if (index < 0)
					Console.Error.WriteLine($"Scene '{sceneToLoad}' couldn't be loaded because it has not been added to the build settings.");
				else
				{
					ClearScene();
					Application.loadedLevel = index;
					Application.loadedLevelName = sceneToLoad;
				}
				sceneToLoad = null;
			}
			key = null;
			button = null;
			click = null;
		}

		/// <summary>Destroys every object of the scene, with its pending invokes, coroutines and delayed destroys.</summary>
		static void ClearScene()
		{
			foreach (GameObject g in objects.ToList()) g.DestroyNow();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
		}

		static IEnumerable<MonoBehaviour> Behaviours(bool started) => objects.Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.started == started).ToList();

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Behaviours(true))
				if (b && b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
		}

		/// <summary>Calls a message by name, private ones too, with the value when the method takes one.</summary>
		internal static void Call(MonoBehaviour b, string message, object value = null)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}
}

// Stand-in for the Unity engine: time, input, saved settings, level loading, and the host's calls
// (Engine.Run and Engine.Reset) that stand for the engine's frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1, deltaTime, time, fixedDeltaTime = 0.02f, maximumDeltaTime = 0.3333333f;
	}

	public static class Input
	{
		/// <summary>No keyboard here.</summary>
		public static float GetAxis(string axisName) { return 0; }
	}

	/// <summary>Kept in memory.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static void SetInt(string key, int value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { int v; return values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void Save() { }
	}

	/// <summary>A device build. Loading a level keeps its name in loadedLevels and runs the scene builder the host registered for it.</summary>
	public static class Application
	{
		public static readonly bool isEditor = false, isWebPlayer = false;
		public static readonly string persistentDataPath = Path.Combine(Path.GetTempPath(), "persistent");
		public static readonly List<string> loadedLevels = new List<string>(), screenshots = new List<string>();
		public static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();

		/// <summary>Nothing is rendered; the file name asked for is kept.</summary>
		public static void CaptureScreenshot(string filename) { screenshots.Add(filename); }
		public static void LoadLevel(string name) { Load(name); }
		public static void LoadLevelAdditive(string name) { Load(name); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return new AsyncOperation(name); }

		internal static void Load(string name)
		{
			loadedLevels.Add(name);
			Action build;
			if (sceneBuilders.TryGetValue(name, out build)) build();
		}
	}

	/// <summary>Loaded up to 0.9; the level comes in when allowSceneActivation is set true.</summary>
	public class AsyncOperation
	{
		readonly string _level;
		bool _allow = true;
		public float progress = 0.9f;
		public bool isDone;
		internal AsyncOperation(string level) { _level = level; }

		public bool allowSceneActivation
		{
			get { return _allow; }
			set
			{
				_allow = value;
				if (!value || isDone) return;
				isDone = true;
				progress = 1;
				Application.Load(_level);
			}
		}
	}

	public static class Engine
	{
		public const float frameTime = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int frame;
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

		/// <summary>Empties the scene and puts time, levels and saved settings back.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
			objects.Clear();
			Time.timeScale = 1;
			Time.time = Time.deltaTime = 0;
			Time.fixedDeltaTime = 0.02f;
			frame = 0;
			Application.loadedLevels.Clear();
			Application.screenshots.Clear();
			Application.sceneBuilders.Clear();
			PlayerPrefs.values.Clear();
			RenderSettings.skybox = null;
		}

		/// <summary>Runs frames of frameTime real seconds: Start, FixedUpdate, Update, coroutines, LateUpdate.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / frameTime); i++)
			{
				frame++;
				Time.deltaTime = frameTime * Time.timeScale;
				Time.time += Time.deltaTime;
				foreach (MonoBehaviour b in Live()) if (!b._started) { b._started = true; Call(b, "Start", null); }
				if (Time.timeScale > 0) foreach (MonoBehaviour b in Live()) Call(b, "FixedUpdate", null);
				foreach (MonoBehaviour b in Live()) Call(b, "Update", null);
				foreach (MonoBehaviour b in Behaviours(false))
					foreach (Coroutine c in b._coroutines.ToArray())
						if (!c.done && c.frame < frame && Time.time >= c.resumeAt && b.gameObject.activeInHierarchy) b.Step(c);
				foreach (MonoBehaviour b in Live()) Call(b, "LateUpdate", null);
			}
		}

		static IEnumerable<MonoBehaviour> Live() { return Behaviours(true); }

		static MonoBehaviour[] Behaviours(bool enabledOnly)
		{
			return Object.FindObjectsOfType<MonoBehaviour>().Where(b => !enabledOnly || b.enabled).ToArray();
		}

		/// <summary>Calls a method by name, public or not, with one argument when it takes one; errors are logged, as Unity does.</summary>
		internal static object Call(Component target, string methodName, object value)
		{
			if (!target || (target is MonoBehaviour && !target.gameObject.activeInHierarchy && methodName != "Awake")) return null;
			string key = target.GetType().FullName + "." + methodName;
			MethodInfo method;
			if (!_methods.TryGetValue(key, out method))
			{
				for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == methodName);
				_methods[key] = method;
			}
			if (method == null) return null;
			try { return method.Invoke(target, method.GetParameters().Length == 1 ? new object[] { value } : null); }
			catch (TargetInvocationException e) { Log(e.InnerException); return null; }
		}

		internal static void Log(Exception e) { Console.Error.WriteLine(e); }
	}
}

// Stand-in for Unity's player loop: frames, lifecycle messages, coroutines, destroys, levels; the host (example/, tests) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building;
		internal static List<GameObject> built = new List<GameObject>();
		internal static SortedDictionary<int, KeyValuePair<string, Action>> levels = new SortedDictionary<int, KeyValuePair<string, Action>>();
		internal static List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		internal static int loadedLevel = -1;
		static bool anyLevelLoaded;
		static float fixedAccum;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Where printed lines go: Debug.Log, OpenURL, screenshots, stand-ins' hits.</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>Exceptions thrown by the game's messages, logged as Unity logs them.</summary>
		public static List<string> Errors = new List<string>();
		/// <summary>GUI.Label texts drawn in the last frame.</summary>
		public static List<string> GuiLabels = new List<string>();
		/// <summary>The device's storage: persistentDataPath and dataPath lie under it.</summary>
		public static string DataFolder = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "GameData");

		public static void Print(string line) { Output?.Invoke(line); }

		/// <summary>Fresh engine: every object destroyed, no levels, time, input and screen reset, PlayerPrefs read again.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToArray()) MarkDestroyed(go);
			objects.Clear(); toDestroy.Clear(); coroutines.Clear(); built.Clear(); levels.Clear(); pendingLoads.Clear(); Errors.Clear(); GuiLabels.Clear();
			building = false; loadedLevel = -1; anyLevelLoaded = false; fixedAccum = 0;
			Time.Reset(); Input.Reset(); Screen.SetResolution(1920, 1080, true);
			Shader.ints.Clear(); Shader.vectorArrays.Clear(); QualitySettings.level = 5; AudioListener.volume = 1f;
			PlayerPrefs.Load();
		}

		/// <summary>Loads a level at once: roots not kept are destroyed, the builder runs, then Awake/OnEnable and OnLevelWasLoaded.</summary>
		public static void LoadLevelNow(int id)
		{
			foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) DestroyNow(go);
			loadedLevel = id;
			Time.levelLoadTime = Time.time;
			building = true; built.Clear();
			try { levels[id].Value(); }
			finally { building = false; }
			foreach (var go in built.ToArray())
				if (go.activeInHierarchy)
					foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) if (!mb.awoken) Wake(mb);
			built.Clear();
			if (anyLevelLoaded)
				foreach (var mb in Behaviours()) Send(mb, "OnLevelWasLoaded", id);
			anyLevelLoaded = true;
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static void Frame()
		{
			Input.NextFrame();
			Time.frameCount++;
			// Every frame lasts exactly 1/60 s of scaled time in this stub, unlike Unity, where
			// deltaTime follows the real time between frames.
			Time.deltaTime = Time.maximumDelta * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			fixedAccum += Time.deltaTime;
			while (fixedAccum >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccum -= Time.fixedDeltaTime;
				Time.inFixed = true;
				try
				{
					foreach (var mb in Behaviours()) if (mb.started) Send(mb, "FixedUpdate");
					Physics.Step(Time.fixedDeltaTime);
				}
				finally { Time.inFixed = false; }
				RunStarts();
			}
			foreach (var mb in Behaviours()) if (mb.started) Send(mb, "Update");
			RunCoroutines();
			GuiLabels.Clear();
			// OnGUI runs once a frame here; Unity calls it at least twice a frame, for layout and
			// repaint, and again for each input event.
			foreach (var mb in Behaviours()) Send(mb, "OnGUI");
			foreach (var o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			foreach (var op in pendingLoads.ToArray())
			{
				pendingLoads.Remove(op);
				LoadLevelNow(op.level);
				op.isDone = true;
			}
		}

		/// <summary>OnApplicationQuit to every behaviour; PlayerPrefs are written as Unity does on quit.</summary>
		public static void Quit()
		{
			foreach (var go in objects.ToArray())
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) Send(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static IEnumerable<GameObject> AllGameObjects() { return objects.Where(g => !g.destroyed).ToArray(); }

		/// <summary>An object by name or "parent/child" path, inactive ones too when asked.</summary>
		public static GameObject Find(string path, bool includeInactive = true)
		{
			var parts = path.Split('/');
			foreach (var go in objects.ToArray())
			{
				if (go.destroyed || go.name != parts[parts.Length - 1] || (!includeInactive && !go.activeInHierarchy)) continue;
				Transform t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.parent;
					if (t == null || t.name != parts[i]) break;
				}
				if (i < 0) return go;
			}
			return null;
		}

		/// <summary>The awake behaviours of this moment, each checked again as it is reached, since a message may switch others off.</summary>
		static IEnumerable<MonoBehaviour> Behaviours()
		{
			var list = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.awoken).ToList();
			return list.Where(mb => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy);
		}

		static void RunStarts()
		{
			foreach (var mb in Behaviours())
				if (!mb.started)
				{
					mb.started = true;
					Send(mb, "Start");
				}
		}

		internal static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Send(mb, "Awake");
			if (mb && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
		}

		internal static void Activated(GameObject go)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!mb.awoken) Wake(mb);
				else if (mb.enabled) Send(mb, "OnEnable");
			}
			foreach (Transform c in go.transform) if (c.gameObject.activeSelf) Activated(c.gameObject);
		}

		internal static void Deactivated(GameObject go)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				foreach (var c in coroutines) if (c.owner == mb) c.done = true;
				if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
			}
			foreach (Transform c in go.transform) if (c.gameObject.activeSelf) Deactivated(c.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy) Deactivated(go);
				go.transform.parent?.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					foreach (var co in coroutines) if (co.owner == mb) co.done = true;
					if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (var c in go.components) c.destroyed = true;
			foreach (var t in go.transform.children.ToArray()) MarkDestroyed(t.gameObject);
		}

		internal static MethodInfo FindMethod(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var found)) return found;
			MethodInfo m = null;
			for (var k = t; k != null && m == null && k != typeof(MonoBehaviour); k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(t, name)] = m;
		}

		/// <summary>Calls a message on a behaviour by reflection, as Unity does; exceptions are logged, not thrown.</summary>
		internal static bool Send(MonoBehaviour mb, string name, object arg = null)
		{
			var m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			try
			{
				var r = m.Invoke(mb, ps.Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && name != "OnGUI") StartCoroutine(mb, e, null);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return true;
		}

		internal static void LogException(Exception e)
		{
			string line = e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Errors.Add(line);
			Print(line);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, methodName = name };
			c.routine = routine;
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void RunCoroutines()
		{
			foreach (var c in coroutines.ToArray())
				if (!c.done && c.owner) Step(c);
			coroutines.RemoveAll(c => c.done || !c.owner);
		}

		static void Step(Coroutine c)
		{
			// Only WaitForSeconds is waited on in this stub; any other yielded value, including a
			// Coroutine, resumes the routine on the next frame, whereas Unity waits for a yielded
			// Coroutine to finish.
			if (c.wait is WaitForSeconds w && Time.time < w.until) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); c.done = true; return; }
			if (!more) { c.done = true; return; }
			if (c.routine.Current is WaitForSeconds ws) ws.until = Time.time + ws.seconds;
			c.wait = c.routine.Current;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		internal int level;
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		internal const float maximumDelta = 1f / 60f;
		internal static bool inFixed;
		internal static float levelLoadTime, m_deltaTime;
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : m_deltaTime; } internal set { m_deltaTime = value; } }
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; internal set; }
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		internal static void Reset() { time = levelLoadTime = m_deltaTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		/// <summary>
		/// The fullscreen flag is ignored in this stub; Unity applies it along with the new size.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public enum RuntimePlatform { Android = 11 }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Always Android in this stub, whatever machine runs it, unlike Unity, which reports the
		/// platform it is running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int levelCount { get { return Engine.levels.Count; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.levels.TryGetValue(Engine.loadedLevel, out var l) ? l.Key : ""; } }
		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string dataPath { get { return Folder("data"); } }
		static string Folder(string sub) { var p = Path.Combine(Engine.DataFolder, sub); Directory.CreateDirectory(p); return p; }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation { level = index };
			Engine.pendingLoads.Add(op);
			return op;
		}
		/// <summary>
		/// Only prints the address here; Unity hands it to the device's browser or the app that
		/// handles it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("OpenURL: " + url); }

		/// <summary>Writes a blank placeholder PNG of the screen's size times superSize (nothing is rendered).</summary>
		public static void CaptureScreenshot(string path, int superSize = 1)
		{
			// As on a device, a relative file name lands in persistentDataPath.
			if (!Path.IsPathRooted(path)) path = Path.Combine(persistentDataPath, path);
			int w = Screen.width * Math.Max(1, superSize), h = Screen.height * Math.Max(1, superSize);
			Png.WriteBlank(path, w, h);
			Engine.Print("Screenshot " + w + "x" + h + ": " + path);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message?.ToString() ?? "Null"); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
		/// <summary>
		/// Draws nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	/// <summary>Immediate-mode GUI: labels are kept for the host's screen, nothing is drawn.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text) { Engine.GuiLabels.Add(text); }
	}

	/// <summary>Editor gizmos: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class Shader
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();
		internal static Dictionary<string, Vector4[]> vectorArrays = new Dictionary<string, Vector4[]>();
		public static void SetGlobalInt(string name, int value) { ints[name] = value; }
		public static int GetGlobalInt(string name) { return ints.TryGetValue(name, out var v) ? v : 0; }
		public static void SetGlobalVectorArray(string name, Vector4[] values) { vectorArrays[name] = (Vector4[])values.Clone(); }
		public static Vector4[] GetGlobalVectorArray(string name) { return vectorArrays.TryGetValue(name, out var v) ? v : null; }
	}

	public static class QualitySettings
	{
		internal static int level = 5;
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, names.Length - 1); }
	}

	/// <summary>Key-value settings kept in a file under persistentDataPath; Save (and quit) writes it.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (var line in File.ReadAllLines(FilePath))
			{
				var p = line.Split('\t');
				if (p.Length != 3) continue;
				string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
				var inv = System.Globalization.CultureInfo.InvariantCulture;
				values[k] = p[0] == "i" ? int.Parse(v, inv) : p[0] == "f" ? float.Parse(v, inv) : (object)v;
			}
		}

		public static void Save()
		{
			File.WriteAllLines(FilePath, values.Select(kv =>
				(kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
				Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The host's side of levels: one builder a level index, standing in for Unity's scene files.</summary>
	public static class SceneBuilders
	{
		public static void Register(int index, string name, System.Action build) { Engine.levels[index] = new System.Collections.Generic.KeyValuePair<string, System.Action>(name, build); }
	}
}

// Stand-in for the Unity player's frame loop: script messages (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, SendMessage, Instantiate, Destroy and scene loading.
// A console program (stubs/Player) calls Frame() and says what each scene holds.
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
		public const float FrameTime = 1f / 60f;
		// Where everything a person would see, or the outside would receive, is printed.
		public static TextWriter Out = Console.Out;
		public static bool BuildingPrefab;
		static bool building;
		public static int FrameCount;
		public static bool QuitRequested;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Action> later = new List<Action>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingScene, activeScene = "";
		internal static bool pendingAdditive;
		internal static AsyncOperation pendingOperation;

		class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

		public static void Print(string line) { Out.WriteLine(line); }
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		// Runs an outside callback at the start of the next frame, as plug-ins answer on the main thread.
		public static void Later(Action a) { later.Add(a); }

		// Forgets every object and state, for a fresh start in the same process (the tests use it).
		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); later.Clear();
			pendingScene = null; pendingOperation = null; activeScene = ""; QuitRequested = false;
			Time.time = 0; FrameCount = 0;
			Holoville.HOTween.HOTween.Clear();
			Physics.Clear();
			Input.Clear();
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(Component c)
		{
			if (building || c.gameObject.isPrefab || !(c is MonoBehaviour mb)) return;
			if (c.gameObject.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabledValue && !mb.destroyed) Call(mb, "OnEnable");
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToList())
				foreach (GameObject g in Tree(c.gameObject)) yield return g;
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (building || go.isPrefab) return;
			foreach (GameObject g in Tree(go))
			{
				if (g != go && !g.activeSelfValue) continue;
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (nowActive) Wake(mb);
					else if (mb.enabledValue)
					{
						Call(mb, "OnDisable");
						StopCoroutines(mb, null);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (building || b.gameObject.isPrefab || !(b is MonoBehaviour mb)) return;
			if (value) Wake(mb); else Call(mb, "OnDisable");
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
			MethodInfo best = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.GetParameters().Length > 1) continue;
					if (best == null || (m.GetParameters().Length == 1) == withArg) best = m;
				}
				if (best != null) break;
			}
			return methods[(type, name, withArg)] = best;
		}

		static void Report(Exception e, string where)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			Print("error: " + e.GetType().Name + ": " + e.Message + " (" + where + ")");
		}

		// Calls a script's message by name, as Unity does, and starts it as a coroutine when it returns one.
		static object Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, withArg);
			if (m == null) return null;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (result is IEnumerator e) StartCoroutine(mb, e, name);
				return m;
			}
			catch (Exception e) { Report(e, mb.GetType().Name + "." + name); return m; }
		}

		internal static void Message(MonoBehaviour mb, string name, object arg) { Call(mb, name, arg, true); }

		internal static void SendMessage(GameObject go, string name, object value, bool withArg)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed && Call(mb, name, value, withArg) != null) received = true;
			if (!received) Print("error: SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, method = name };
			co.stack.Push(routine);
			if (Step(co)) coroutines.Add(co);
			return co;
		}

		// Runs a coroutine to its next wait; false when it has ended.
		static bool Step(Coroutine co)
		{
			co.waitingOn = null;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e, co.owner.GetType().Name + " coroutine " + co.method); return false; }
				if (!more) { co.stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is WaitForSeconds w) { co.resumeAt = Time.time + w.seconds; co.waitingOn = w; return true; }
				if (cur is CustomYieldInstruction || cur is AsyncOperation || cur is WaitForEndOfFrame || cur is Coroutine) { co.waitingOn = cur; return true; }
				if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitingOn = FrameCount;
				return true;
			}
			co.stopped = true;
			return false;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waitingOn;
			// End-of-frame waits resume after LateUpdate and before the destroys, with no
			// rendering step in between, unlike Unity, which renders first.
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt - 1e-5f;
			if (w is CustomYieldInstruction c) return !c.keepWaiting;
			if (w is AsyncOperation a) return a.isDone;
			if (w is Coroutine other) return other.stopped;
			if (w is int frame) return FrameCount > frame;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.stopped || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.stopped = true; coroutines.Remove(co); continue; }
				if (Ready(co, endOfFrame) && !Step(co)) coroutines.Remove(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && (name == null || c.method == name)).ToList())
			{
				co.stopped = true;
				coroutines.Remove(co);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string name, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = name, at = Time.time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && i.method == name);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToList())
			{
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (Time.time < i.at - 1e-5f || !i.owner.gameObject.activeInHierarchy || !invokes.Contains(i)) continue;
				if (i.rate < 0) invokes.Remove(i); else i.at += Math.Max(i.rate, FrameTime);
				Call(i.owner, i.method);
			}
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			bool wasPrefab = BuildingPrefab;
			BuildingPrefab = false;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneTree(source, null, map);
			BuildingPrefab = wasPrefab;
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform))) Remap(c, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (!building)
				foreach (GameObject g in Tree(copy))
					if (g.activeInHierarchy)
						foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelfValue };
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				// MemberwiseClone copies every field, private and unserialized ones included, and
				// shares arrays, lists and other reference objects between the original and the
				// copy; Unity's Instantiate copies only serialized fields, each into its own copy.
				// Remap below replaces only references to Unity objects.
				Component copy = c.ShallowCopy();
				if (copy is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// As Unity does, references into the copied hierarchy are pointed at the copies.
		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out object m)) f.SetValue(c, m);
					else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						Array n = (Array)a.Clone();
						for (int i = 0; i < n.Length; i++)
							if (n.GetValue(i) is object e && map.TryGetValue(e, out object me)) n.SetValue(me, i);
						f.SetValue(c, n);
					}
					else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
					{
						IList n = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) n.Add(e != null && map.TryGetValue(e, out object me) ? me : e);
						f.SetValue(c, n);
					}
				}
			}
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy && !go.isPrefab)
					foreach (GameObject g in Tree(go))
						foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().Where(m => m.enabledValue).ToList())
							Call(mb, "OnDisable");
				foreach (GameObject g in Tree(go).ToList())
				{
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) if (mb.awoken) Call(mb, "OnDestroy");
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
				}
				go.transform.SetParent(null, false);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabledValue && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		public static void LoadScene(string name, bool additive, AsyncOperation operation)
		{
			if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			pendingScene = name;
			pendingAdditive = additive;
			pendingOperation = operation;
		}

		static void SwitchScene()
		{
			string name = pendingScene;
			AsyncOperation op = pendingOperation;
			pendingScene = null;
			pendingOperation = null;
			if (!pendingAdditive)
			{
				foreach (GameObject go in objects.Where(o => !o.destroyed && o.transform.parent == null && !o.persistent).ToList()) DestroyNow(go);
				activeScene = name;
			}
			objects.RemoveAll(o => o.destroyed);
			int first = objects.Count;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			Print("scene loaded: " + name);
			foreach (GameObject go in objects.Skip(first).ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
			if (op != null) op.isDone = true;
		}

		// Runs the first scene at once, as the player does on start.
		public static void Boot(string firstScene)
		{
			LoadScene(firstScene, false, null);
			SwitchScene();
		}

		static void Each(string message)
		{
			foreach (GameObject go in objects.ToList())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				{
					if (mb.destroyed || !mb.enabledValue || !go.activeInHierarchy) continue;
					if (message == "Start") { if (!mb.started) { mb.started = true; Call(mb, "Start"); } }
					else if (mb.started) Call(mb, message);
				}
			}
		}

		public static void Frame()
		{
			FrameCount++;
			// Time moves a fixed 1/60 second each frame whatever the wall clock does, where Unity
			// measures the real frame time.
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			foreach (Action a in later.ToList()) { later.Remove(a); a(); }
			Each("Start");
			// FixedUpdate runs exactly once per frame here, unlike Unity, where it runs once for
			// each fixed step that fits in the frame, which can be none or several.
			Each("FixedUpdate");
			Physics.Step();
			Each("Update");
			RunInvokes();
			RunCoroutines(false);
			Holoville.HOTween.HOTween.Update(FrameTime);
			Each("LateUpdate");
			RunCoroutines(true);
			Input.EndFrame();
			foreach (Object o in toDestroy.ToList()) DestroyNow(o);
			toDestroy.Clear();
			objects.RemoveAll(o => o.destroyed);
			if (pendingScene != null) SwitchScene();
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = Engine.FrameTime;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// This reads 0.9 until the load is done and 1 after it, where Unity reports progress
		/// rising from 0.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log: " + message); }
	}

	public enum SystemLanguage { English, French, Russian, Spanish, Portuguese, Unknown }

	public static class Application
	{
		// One of the two settings: the folder where saved data persists.
		public static string persistentDataPath
		{
			get { return Environment.GetEnvironmentVariable("PARKING_SAVE_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".parking-game"); }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				// Any language not listed gives English, so Unknown never comes back, where Unity
				// names many more languages and reports Unknown for the rest.
				switch (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "fr": return SystemLanguage.French;
					case "ru": return SystemLanguage.Russian;
					case "es": return SystemLanguage.Spanish;
					case "pt": return SystemLanguage.Portuguese;
					default: return SystemLanguage.English;
				}
			}
		}

		public static void OpenURL(string url) { Engine.Print("url opened: " + url); }
		public static void Quit() { Engine.Print("quit"); Engine.QuitRequested = true; }
		public static void LoadLevelAdditive(string name) { Engine.LoadScene(name, true, null); }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed sizes that never follow a real window or device, unlike Unity.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// The player says how to make each prefab that a path names.
		public static Func<string, Object> Prefabs;
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out Object o)) return o;
			bool was = Engine.BuildingPrefab;
			Engine.BuildingPrefab = true;
			try { o = Prefabs?.Invoke(path); }
			finally { Engine.BuildingPrefab = was; }
			if (o != null) loaded[path] = o;
			return o;
		}

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset))
			{
				// The file is read on every call and a new TextAsset is made each time, while
				// Unity returns the same loaded asset.
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				return File.Exists(file) ? (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) } : null;
			}
			return Load(path) as T;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName, false, null); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.LoadScene(sceneName, false, op);
			return op;
		}
	}
}

// Not part of Unity: the host's part of the player. It runs the frames (lifecycle, coroutines,
// Invoke, physics steps, Destroy, scene loads), holds the device (touches, mouse, keys, tilt,
// microphone, screen, platform) and the scenes the host registers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		internal class Invocation { public string method; public float due, rate; }

		internal static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<Action, float>> later = new List<KeyValuePair<Action, float>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static object pendingLevel;
		internal static bool inFixedUpdate;
		internal static float time, fixedTime, deltaTime, timeScale = 1, levelLoadTime;
		internal static int frameCount;

		/// <summary>What the game logged: Debug.Log, analytics, scenes, sounds, URLs.</summary>
		public static List<string> log = new List<string>();
		/// <summary>Exceptions the game's code threw; the player logs them and goes on, as Unity does.</summary>
		public static List<Exception> exceptions = new List<Exception>();
		public static bool echo = true;
		public static bool quit;
		public static string[] sceneList = new string[0];
		public static string[] layers = new string[32];

		// The device.
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage language = SystemLanguage.English;
		public static int screenWidth = 1024, screenHeight = 768;
		public static float dpi = 132;
		public static Vector3 acceleration = new Vector3(0, 0, -1);
		public static float[] microphone = new float[0]; // null: no microphone, or its use denied
		static readonly string devicePath = Path.Combine(Path.GetTempPath(), "player-data");
		public static string persistentDataPath = devicePath;
		internal static List<Touch> touches = new List<Touch>();
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		internal static bool[] mouseDown = new bool[3];
		internal static Vector3 mousePosition;
		static float lastTapEnd = -1;
		static Vector2 lastTapPosition;
		static int lastTapCount;

		static Player()
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "ProjectSettings");
			if (File.Exists(Path.Combine(dir, "Scenes.txt")))
				sceneList = File.ReadAllLines(Path.Combine(dir, "Scenes.txt")).Where(l => l.Trim() != "").ToArray();
			if (File.Exists(Path.Combine(dir, "Layers.txt")))
				foreach (string l in File.ReadAllLines(Path.Combine(dir, "Layers.txt")))
				{
					string[] p = l.Split(new[] { ' ' }, 2);
					if (p.Length == 2) layers[int.Parse(p[0])] = p[1].Trim();
				}
		}

		/// <summary>Registers what a scene holds: the builder runs after its Main Camera is made.</summary>
		public static void Scene(string name, Action build) { scenes[name] = build; }

		/// <summary>Clears every object, the time, the input and the log; prefs go to a new temp folder.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList())
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			objects.Clear(); coroutines.Clear(); destroys.Clear(); later.Clear(); scenes.Clear(); log.Clear(); exceptions.Clear();
			touches.Clear(); keysUp.Clear();
			mouseDown = new bool[3];
			pendingLevel = null; quit = false; lastTapEnd = -1;
			time = fixedTime = deltaTime = levelLoadTime = 0; frameCount = 0; timeScale = 1;
			platform = RuntimePlatform.Android; screenWidth = 1024; screenHeight = 768; dpi = 132;
			acceleration = new Vector3(0, 0, -1); microphone = new float[0];
			if (persistentDataPath != devicePath && Directory.Exists(persistentDataPath)) Directory.Delete(persistentDataPath, true);
			persistentDataPath = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
			Application.loadedLevelName = ""; Application.loadedLevel = 0;
			Application.openedURLs.Clear();
			foreach (Type t in typeof(Player).Assembly.GetTypes())
			{
				MethodInfo r = t.GetMethod("ResetStatics", BindingFlags.Static | BindingFlags.NonPublic);
				if (r != null && t != typeof(Player)) r.Invoke(null, null);
			}
		}

		internal static void Log(string line)
		{
			log.Add(line);
			if (echo) Console.WriteLine(line);
		}

		// Input, applied from the next frame on.
		public static void TouchBegin(int fingerId, Vector2 position) { SetTouch(fingerId, position, TouchPhase.Began); }
		public static void TouchMove(int fingerId, Vector2 position) { SetTouch(fingerId, position, TouchPhase.Moved); }
		public static void TouchEnd(int fingerId) { Touch t = touches.First(x => x.fingerId == fingerId); SetTouch(fingerId, t.position, TouchPhase.Ended); }
		static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			int i = touches.FindIndex(x => x.fingerId == fingerId);
			Touch t = i < 0 ? new Touch { fingerId = fingerId, position = position } : touches[i];
			t.deltaPosition = position - t.position;
			t.position = position;
			t.phase = phase;
			// Quick taps in one place count up; a touch that moves is no tap.
			if (phase == TouchPhase.Began) t.tapCount = time - lastTapEnd < 0.5f && (position - lastTapPosition).magnitude < 50 ? lastTapCount + 1 : 1;
			if (phase == TouchPhase.Moved) t.tapCount = 0;
			if (phase == TouchPhase.Ended) { lastTapEnd = time; lastTapPosition = position; lastTapCount = t.tapCount; }
			t.deltaTime = Time.deltaTime;
			if (i < 0) touches.Add(t); else touches[i] = t;
			// Unity mirrors the first touch to the mouse.
			if (touches[0].fingerId == fingerId)
			{
				mousePosition = position;
				if (phase == TouchPhase.Began) mouseDown[0] = true;
			}
		}
		/// <summary>A tap: the touch begins, a frame runs, it ends, a frame runs.</summary>
		public static void Tap(Vector2 position) { TouchBegin(0, position); Frame(); TouchEnd(0); Frame(); }
		/// <summary>A tap on a world point, through the main camera.</summary>
		public static void TapWorld(Vector3 world) { Tap(Camera.main.WorldToScreenPoint(world)); }
		/// <summary>A drag from one screen point to another over the given frames.</summary>
		public static void Drag(Vector2 from, Vector2 to, int frames)
		{
			TouchBegin(0, from); Frame();
			for (int i = 1; i <= frames; i++) { TouchMove(0, Vector2.Lerp(from, to, (float)i / frames)); Frame(); }
			TouchEnd(0); Frame();
		}
		/// <summary>A key is released, as the back key is.</summary>
		public static void KeyUp(KeyCode key) { keysUp.Add(key); }

		/// <summary>The device pauses or resumes the app: OnApplicationPause goes to every active object.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (GameObject go in objects.Where(g => g.activeInHierarchy).ToList()) Send(go, "OnApplicationPause", paused);
		}

		/// <summary>Runs frames for the given seconds of game time, 1/60 s a frame.</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds * 60);
			for (int i = 0; i < n && !quit; i++) Frame();
		}

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			frameCount++;
			deltaTime = timeScale / 60f;
			time += deltaTime;
			while (fixedTime + Time.fixedDeltaTime <= time)
			{
				fixedTime += Time.fixedDeltaTime;
				inFixedUpdate = true;
				Each("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				inFixedUpdate = false;
				Resume(c => c.m_Wait is WaitForFixedUpdate);
			}
			// Start runs after this frame's fixed steps, so a new behaviour's first FixedUpdate
			// comes a frame later than in Unity, where Start is called before the first
			// FixedUpdate.
			foreach (MonoBehaviour b in Behaviours())
				if (!b.m_Started && b.m_Enabled) { b.m_Started = true; Call(b, "Start", null); }
			Each("Update");
			RunInvokes();
			foreach (var a in later.Where(a => a.Value <= time).ToList()) { later.Remove(a); a.Key(); }
			Resume(Ready);
			Each("LateUpdate");
			Each("OnGUI");
			Resume(c => c.m_Wait is WaitForEndOfFrame);
			foreach (var d in destroys.Where(d => d.Value <= time).ToList()) { destroys.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel != null) LoadNow();
			for (int i = touches.Count - 1; i >= 0; i--)
			{
				Touch t = touches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { touches.RemoveAt(i); continue; }
				t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; touches[i] = t;
			}
			keysUp.Clear();
			mouseDown = new bool[3];
		}

		static bool Ready(Coroutine c)
		{
			if (c.m_Wait is WaitForSeconds) return time >= c.m_Until;
			if (c.m_Wait is Coroutine) return ((Coroutine)c.m_Wait).m_Done;
			if (c.m_Wait is WWW) return ((WWW)c.m_Wait).isDone;
			if (c.m_Wait is WaitForEndOfFrame || c.m_Wait is WaitForFixedUpdate) return false;
			return c.m_Frame < frameCount;
		}

		internal static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					var b = c as MonoBehaviour;
					if (b != null && Object.Alive(b)) yield return b;
				}
			}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_Enabled && b.m_Started && b.gameObject.activeInHierarchy && Object.Alive(b)) Call(b, message, null);
		}

		static void RunInvokes()
		{
			foreach (MonoBehaviour b in Behaviours().ToList())
				foreach (Invocation i in b.m_Invokes.ToList())
				{
					if (i.due > time || !b.m_Invokes.Contains(i)) continue;
					if (i.rate < 0) b.m_Invokes.Remove(i); else i.due += i.rate;
					MethodInfo m = FindMethod(b.GetType(), i.method);
					if (m == null) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + i.method + " couldn't be called.");
					else Call(b, m, null);
				}
		}

		// Coroutines.
		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Name = name };
			// On an inactive object the coroutine is handed back already finished and nothing is
			// logged, unlike Unity, which logs an error that the coroutine couldn't be started.
			if (routine == null || !owner.gameObject.activeInHierarchy) { c.m_Done = true; return c; }
			owner.m_Coroutines.Add(c);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(Coroutine c)
		{
			c.m_Done = true;
			coroutines.Remove(c);
			c.m_Owner.m_Coroutines.Remove(c);
		}

		// Only what waits when the stage begins resumes, each once: a wait yielded during it goes to the next one.
		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.m_Done) continue;
				if (!Object.Alive(c.m_Owner) || !c.m_Owner.gameObject.activeInHierarchy) { Stop(c); continue; }
				if (ready(c)) Advance(c);
			}
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more || c.m_Done) { Stop(c); return; }
			object w = c.m_Routine.Current;
			if (w is IEnumerator) w = Run(c.m_Owner, (IEnumerator)w, null);
			c.m_Wait = w;
			c.m_Frame = frameCount;
			if (w is WaitForSeconds) c.m_Until = time + ((WaitForSeconds)w).m_Seconds;
		}

		// Messages and lifecycle calls, to private methods too.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = Tuple.Create(type, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}

		internal static bool Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			Call(b, m, arg);
			return true;
		}

		internal static void Call(Behaviour b, string name, object arg)
		{
			var mb = b as MonoBehaviour;
			if (mb != null) Call(mb, name, arg);
		}

		internal static void Call(MonoBehaviour b, MethodInfo m, object arg)
		{
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b != null && Object.Alive(b)) any |= Call(b, name, arg);
			}
			return any;
		}

		internal static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.m_Children.ToArray())
				foreach (GameObject g in Subtree(t.gameObject)) yield return g;
		}

		internal static Type FindType(string name)
		{
			var types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).ToList();
			return types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
		}

		/// <summary>An outside service answers after the given seconds of game time.</summary>
		internal static void After(float seconds, Action answer) { later.Add(new KeyValuePair<Action, float>(answer, time + seconds)); }

		// Destroy.
		internal static void ScheduleDestroy(Object o, float at) { destroys.Add(new KeyValuePair<Object, float>(o, at)); }

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			var go = o as GameObject;
			var c = o as Component;
			if (go != null)
			{
				if (go.activeInHierarchy) foreach (GameObject g in Subtree(go).ToList()) if (g.activeInHierarchy) g.Deactivated();
				foreach (GameObject g in Subtree(go).ToList().AsEnumerable().Reverse())
				{
					foreach (Component k in g.m_Components.ToArray()) Gone(k);
					g.m_Destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
			}
			else if (c != null && !(c is Transform))
			{
				var b = c as Behaviour;
				if (b != null && b.m_Enabled && c.gameObject.activeInHierarchy) b.Disabled();
				Gone(c);
				c.gameObject.m_Components.Remove(c);
			}
			else o.m_Destroyed = true;
		}

		static void Gone(Component c)
		{
			var m = c as MonoBehaviour;
			if (m != null)
			{
				m.StopAllCoroutines();
				if (m.m_Awake) Call(m, "OnDestroy", null);
			}
			c.m_Destroyed = true;
		}

		// Scenes.
		internal static void LoadLevel(object level) { pendingLevel = level; }

		static void LoadNow()
		{
			object level = pendingLevel;
			pendingLevel = null;
			string name = level is int ? sceneList[(int)level] : (string)level;
			int index = Array.IndexOf(sceneList, name);
			if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject go in objects.Where(g => g.transform.m_Parent == null && !g.m_DontDestroy).ToList()) DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			levelLoadTime = time;
			Log("Scene: " + name);
			var kept = objects.ToList();
			// Every loaded scene gets this orthographic camera and an AudioListener before its
			// builder runs, unlike Unity, where a scene holds only the objects saved in it.
			var cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 0, -10);
			Camera camera = cam.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 5;
			cam.AddComponent<AudioListener>();
			Action build;
			if (scenes.TryGetValue(name, out build)) build();
			foreach (GameObject go in kept) if (Object.Alive(go)) Send(go, "OnLevelWasLoaded", index);
		}

		/// <summary>Loads a scene at once, as the player does for the first scene.</summary>
		public static void Load(string name) { pendingLevel = name; LoadNow(); }

		/// <summary>A prefab asset: outside the scene until Instantiate copies it.</summary>
		public static GameObject Prefab(string name, params Type[] components)
		{
			var go = new GameObject(name, true);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		/// <summary>Unity's serializer leaves no serialized string, array, list or plain class null.</summary>
		internal static void Serialized(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.DeclaringType.Assembly == typeof(Player).Assembly || f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false) || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		// Instantiate: copies the hierarchy and its components; references inside point at the copies.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) return original.CloneAsset();
			var map = new Dictionary<Object, Object>();
			GameObject root = Shell(src, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			root.name = src.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			foreach (GameObject g in Subtree(root).ToList()) objects.Add(g);
			foreach (GameObject g in Subtree(root).ToList()) if (g.activeInHierarchy) g.Activated();
			return map[original];
		}

		static GameObject Shell(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, true);
			go.m_Components.Clear();
			map[src] = go;
			go.layer = src.layer;
			go.tag = src.tag;
			go.m_ActiveSelf = src.m_ActiveSelf;
			foreach (Component c in src.m_Components)
			{
				var k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.m_GameObject = go;
				go.m_Components.Add(k);
				map[c] = k;
			}
			go.m_Transform = (Transform)map[src.transform];
			foreach (Transform child in src.transform.m_Children)
			{
				GameObject g = Shell(child.gameObject, map);
				g.m_Transform.m_Parent = go.m_Transform;
				go.m_Transform.m_Children.Add(g.m_Transform);
			}
			go.m_IsAsset = false;
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engine = from.GetType().Assembly == typeof(Player).Assembly;
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!engine && t.Assembly != typeof(Player).Assembly && (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) || !Serializable(f.FieldType))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			to.OnCloned(from);
		}

		// The kinds of field Unity's serializer keeps; the others start afresh in a copy.
		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o;
			if (v is Object) return map.TryGetValue((Object)v, out o) ? o : v;
			var a = v as Array;
			if (a != null)
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			var list = v as IList;
			if (list != null && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in list) copy.Add(Remap(x, map));
				return copy;
			}
			// An instance of a plain serializable class comes back as the same reference, so the
			// original and its copy share one object, unlike Unity, whose Instantiate gives the
			// copy its own instance.
			return v;
		}
	}
}

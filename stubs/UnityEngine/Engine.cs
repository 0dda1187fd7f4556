// Stand-in for Unity's player loop (not Unity's code): UnityStandIn.Engine runs frames on a simulated 60 fps clock and is what the host and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace UnityStandIn
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		const int MaxFillDepth = 4;

		static string persistentPath = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistent");
		public static string PersistentDataPath { get { return persistentPath; } set { persistentPath = value; PlayerPrefs.Reload(); } }
		public static string DataPath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityStandIn", "data");
		public static string TemporaryCachePath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityStandIn", "cache");
		public static string ResourcesPath { get; set; } = FindResources();
		public static string Version { get; set; } = "1.0";
		public static string Identifier { get; set; } = "com.standin.game";
		public static string ProductName { get; set; } = "Game";
		public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;
		public static bool QuitRequested { get; set; }
		public static bool LogToConsole { get; set; } = true;
		public static bool RethrowExceptions { get; set; }
		public static readonly string[] LayerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
		public static Func<string, Type[]> PrefabComponents { get; set; }
		public static readonly Dictionary<string, Type> AssetTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
		{
			{ "Textures/", typeof(Texture2D) }, { "Sounds/", typeof(AudioClip) }, { "Fonts/", typeof(Font) }, { "Materials/", typeof(Material) }
		};
		public static event Action Tick;
		public static event Action Resetting;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Inv> invokes = new List<Inv>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Type[]> prefabs = new Dictionary<string, Type[]>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static bool quitSent;
		static string pendingScene;
		static AsyncOperation pendingOp;
		internal static Scene ActiveScene;

		class Inv
		{
			public MonoBehaviour mb;
			public string name;
			public float due, rate;
			public bool dead;
		}

		public static string FindResources()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && Directory.Exists(Path.Combine(d.FullName, "stubs"))) return Path.Combine(d.FullName, "Resources");
			return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
		}

		// ---- host / test API ----

		public static GameObject[] Roots { get { return objects.FindAll(g => !g.destroyed && g.tf.parentTf == null).ToArray(); } }

		public static void PressKey(KeyCode key) { Input.pending.Add(key); }

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneNames.Add(name);
			scenes[name] = build;
		}

		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene not registered: " + name);
			pendingScene = null;
			pendingOp = null;
			LoadNow(name, null);
		}

		public static void RegisterPrefab(string resourcesPath, params Type[] components)
		{
			prefabs[resourcesPath.Replace('\\', '/').TrimStart('/')] = components ?? Type.EmptyTypes;
		}

		public static GameObject Placeholder(string name)
		{
			GameObject g = new GameObject(name, true);
			g.placeholder = true;
			return g;
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < n; i++) Step();
		}

		public static void Step()
		{
			Time.frames++;
			// Every step advances unscaled time by exactly FrameTime (1/60 s), whatever the wall
			// clock does. Unity measures deltaTime from real frame durations, so here Run(1f) is
			// always 60 frames and 1 s of time.
			Time.udt = FrameTime;
			Time.dt = FrameTime * Time.scale;
			Time.td += Time.dt;
			Time.utd += Time.udt;
			Time.t = (float)Time.td;
			Time.ut = (float)Time.utd;
			Input.NextFrame();
			RunStarts();
			// Behaviours switched on during this frame's Updates get theirs from the next frame on.
			foreach (MonoBehaviour mb in behaviours.FindAll(b => b.isOn && b.started)) if (mb.isOn && !mb.destroyed) Call(mb, "Update");
			RunInvokes();
			RunCoroutines(false);
			if (Tick != null)
			{
				try { Tick(); }
				catch (Exception e) { Report(e); }
			}
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.isOn && mb.started && !mb.destroyed) Call(mb, "LateUpdate");
			RunCoroutines(true);
			RunDestroys();
			behaviours.RemoveAll(b => b.destroyed);
			if (QuitRequested && !quitSent)
			{
				quitSent = true;
				foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed) Call(mb, "OnApplicationQuit");
				// Then, as the app closes, every live object gets OnDisable and OnDestroy, and no scene loads any more.
				foreach (GameObject g in Roots) DestroyTree(g);
				pendingScene = null;
				pendingOp = null;
			}
			if (pendingScene != null)
			{
				if (pendingOp != null && !pendingOp.allowSceneActivation) pendingOp.prog = 0.9f;
				else { string s = pendingScene; AsyncOperation op = pendingOp; pendingScene = null; pendingOp = null; LoadNow(s, op); }
			}
		}

		public static void Reset() { Reset(false); }

		public static void Reset(bool clearRegistrations)
		{
			foreach (GameObject g in Roots) DestroyTree(g);
			objects.Clear();
			Physics2D.colliders.Clear();
			behaviours.Clear();
			startQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			pendingOp = null;
			ActiveScene = new Scene();
			Time.t = Time.ut = Time.levelStart = 0f;
			Time.td = Time.utd = 0.0;
			Time.dt = Time.udt = FrameTime;
			Time.scale = 1f;
			Time.frames = 0;
			Time.fixedDeltaTime = 0.02f;
			Input.Clear();
			Random.Reset();
			PlayerPrefs.Reload();
			Resources.cache.Clear();
			assets.Clear();
			QuitRequested = quitSent = false;
			if (clearRegistrations)
			{
				scenes.Clear();
				sceneNames.Clear();
				prefabs.Clear();
				PrefabComponents = null;
			}
			if (Resetting != null) Resetting();
		}

		// Emulates Unity's deserialisation of a scene object's serialized fields: each empty one gets a blank
		// placeholder, as the scene content is not written.
		public static void FillSerialized(Component c)
		{
			if (c == null) return;
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.GetValue(c) != null) continue;
					object v = FillValue(c, f.FieldType, f.Name, 0);
					if (v != null) f.SetValue(c, v);
				}
		}

		public static void FillSerialized(GameObject root)
		{
			foreach (Component c in root.GetComponentsInChildren<Component>(true)) if (!(c is Transform)) FillSerialized(c);
		}

		public static T AddFilled<T>(GameObject go) where T : Component { return (T)AddComponent(go, typeof(T), true); }
		public static Component AddFilled(GameObject go, Type type) { return AddComponent(go, type, true); }

		// ---- internals: scenes ----

		internal static string SceneName(int index) { return index >= 0 && index < sceneNames.Count ? sceneNames[index] : null; }

		internal static AsyncOperation QueueScene(string name)
		{
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			pendingScene = name;
			pendingOp = new AsyncOperation();
			return pendingOp;
		}

		static void LoadNow(string name, AsyncOperation op)
		{
			foreach (GameObject g in Roots) if (!g.keep) DestroyTree(g);
			ActiveScene = new Scene { sceneName = name, index = sceneNames.IndexOf(name) };
			Time.levelStart = Time.t;
			try { scenes[name](); }
			catch (Exception e) { Report(e); }
			if (op != null) { op.done = true; op.prog = 1f; }
			SceneManager.RaiseLoaded(ActiveScene);
		}

		// ---- internals: lifecycle ----

		static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Debug.LogException(e);
			if (RethrowExceptions) ExceptionDispatchInfo.Capture(e).Throw();
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + "|" + name;
			MethodInfo[] r;
			if (methods.TryGetValue(key, out r)) return r;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) l.Add(m);
			r = l.ToArray();
			methods[key] = r;
			return r;
		}

		static MethodInfo Pick(Type type, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = Methods(type, name);
			if (hasValue)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length != 1) continue;
					Type pt = ps[0].ParameterType;
					if (value == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(value)) return m;
				}
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object value, bool startRoutine)
		{
			object r = null;
			try { r = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { value } : null); }
			catch (Exception e) { Report(e); return null; }
			IEnumerator e2 = r as IEnumerator;
			if (startRoutine && e2 != null && !mb.destroyed) StartCoroutine(mb, e2, m.Name);
			return r;
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Pick(mb.GetType(), name, null, false);
			if (m != null) Invoke(mb, m, null, true);
		}

		internal static object CallByName(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo m = Pick(mb.GetType(), name, value, hasValue);
			return m == null ? null : Invoke(mb, m, value, false);
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.destroyed || ReferenceEquals(mb.go, null) || !mb.go.inScene) return;
			bool active = mb.go.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed) return;
				active = mb.go.activeInHierarchy;
			}
			bool want = active && mb.on;
			if (want && !mb.isOn)
			{
				mb.isOn = true;
				if (!mb.started && !mb.startQueued) { mb.startQueued = true; startQueue.Add(mb); }
				Call(mb, "OnEnable");
			}
			else if (!want && mb.isOn)
			{
				mb.isOn = false;
				Call(mb, "OnDisable");
			}
			if (!mb.go.activeInHierarchy) StopCoroutines(mb, c => true);
		}

		internal static void RefreshTree(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Component c in g.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) Refresh(mb);
			}
			foreach (Transform t in g.tf.children.ToArray()) RefreshTree(t.go);
		}

		static void RunStarts()
		{
			for (int guard = 0; startQueue.Count > 0 && guard < 100; guard++)
			{
				MonoBehaviour[] q = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour mb in q)
				{
					mb.startQueued = false;
					if (mb.destroyed || mb.started || !mb.isOn) continue;
					mb.started = true;
					Call(mb, "Start");
				}
			}
		}

		internal static Component AddComponent(GameObject g, Type type, bool fill)
		{
			if (g.destroyed) return null;
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent failed: " + (type == null ? "null" : type.Name) + " cannot be added.");
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (rt != null && g.Find(rt) == null && !rt.IsAbstract) AddComponent(g, rt, fill);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.comps.Add(c);
			if (c is Collider2D && g.inScene) Physics2D.colliders.Add((Collider2D)c);
			if (fill) FillSerialized(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && g.inScene)
			{
				behaviours.Add(mb);
				Refresh(mb);
			}
			return c;
		}

		// ---- internals: placeholders and prefabs ----

		internal static GameObject MakePlaceholder(string name, Transform parent)
		{
			GameObject g = new GameObject(name, parent == null || parent.go.inScene);
			g.placeholder = true;
			if (parent != null)
			{
				g.fillDepth = parent.go.fillDepth + 1;
				g.tf.parentTf = parent;
				parent.children.Add(g.tf);
			}
			return g;
		}

		internal static Component PlaceholderComponent(GameObject g, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface) return null;
			if (type == typeof(Transform)) return g.tf;
			if (g.named && type.Assembly != typeof(Engine).Assembly) return null; // a prefab root the host named has only the game's components it named
			return AddComponent(g, type, true);
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
			if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) return true;
			return false;
		}

		static bool IsPlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && !t.IsGenericTypeDefinition
				&& (t.IsGenericType ? t.GetGenericTypeDefinition() != typeof(List<>) && t.GetGenericTypeDefinition() != typeof(Dictionary<,>) : true);
		}

		static object NewPlain(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object FillValue(Component owner, Type ft, string fieldName, int depth)
		{
			if (ft == typeof(string)) return "";
			if (ft.IsArray && ft.GetArrayRank() == 1) return Array.CreateInstance(ft.GetElementType(), 0);
			if (IsList(ft)) return Activator.CreateInstance(ft);
			if (IsPlainSerializable(ft))
			{
				if (depth > 6) return null;
				object o = NewPlain(ft);
				foreach (FieldInfo f in ft.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!IsSerialized(f) || f.GetValue(o) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
					object v = FillValue(owner, f.FieldType, f.Name, depth + 1);
					if (v != null) f.SetValue(o, v);
				}
				return o;
			}
			if (owner == null || !typeof(Object).IsAssignableFrom(ft)) return null;
			GameObject host = owner.go;
			if (ft == typeof(GameObject)) return host.fillDepth < MaxFillDepth ? MakePlaceholder(fieldName, host.tf) : null;
			if (typeof(Component).IsAssignableFrom(ft))
			{
				if (ft.IsAbstract || ft.IsInterface) return null;
				bool engineType = ft.Assembly == typeof(Engine).Assembly;
				if (!engineType)
				{
					if (!host.inScene) return null;
					foreach (GameObject g in objects)
						foreach (Component c in g.comps)
							if (c.GetType() == ft && !c.destroyed) return c;
				}
				if (host.fillDepth >= MaxFillDepth) return null;
				GameObject p = MakePlaceholder(fieldName, host.tf);
				return ft == typeof(Transform) ? p.tf : AddComponent(p, ft, true);
			}
			if (ft.IsAbstract || ft.GetConstructor(Type.EmptyTypes) == null) return null;
			Object asset = (Object)Activator.CreateInstance(ft);
			asset.name = fieldName;
			return asset;
		}

		internal static Type[] PrefabFor(string path)
		{
			Type[] types;
			if (prefabs.TryGetValue(path, out types)) return types;
			if (PrefabComponents != null)
			{
				types = PrefabComponents(path);
				if (types != null) return types;
			}
			string best = null;
			foreach (string k in prefabs.Keys)
				if (k.EndsWith("/") && path.StartsWith(k, StringComparison.OrdinalIgnoreCase) && (best == null || k.Length > best.Length)) best = k;
			return best == null ? null : prefabs[best];
		}

		internal static GameObject PrefabAsset(string path)
		{
			GameObject g;
			if (assets.TryGetValue(path, out g) && !g.destroyed) return g;
			int slash = path.LastIndexOf('/');
			g = new GameObject(slash >= 0 ? path.Substring(slash + 1) : path, false);
			g.placeholder = true;
			assets[path] = g;
			Type[] types = PrefabFor(path);
			if (types != null) foreach (Type t in types) if (g.Find(t) == null) AddComponent(g, t, true);
			g.named = types != null && types.Length > 0;
			return g;
		}

		// A child named after a registered prefab is one the code attaches itself (Rsc.Instance names it so): not made up.
		internal static bool IsPrefabName(string name)
		{
			foreach (string k in prefabs.Keys) if (k.EndsWith("/" + name, StringComparison.OrdinalIgnoreCase)) return true;
			return false;
		}

		internal static List<string> PrefabPathsUnder(string folder)
		{
			string f = (folder ?? "").Replace('\\', '/').Trim('/');
			f = f.Length == 0 ? "" : f + "/";
			List<string> l = new List<string>();
			foreach (string k in prefabs.Keys) if (!k.EndsWith("/") && k.StartsWith(f, StringComparison.OrdinalIgnoreCase)) l.Add(k);
			l.Sort(StringComparer.OrdinalIgnoreCase);
			return l;
		}

		// ---- internals: find / destroy ----

		internal static List<Object> FindLive(Type type, bool includeInactive)
		{
			List<Object> l = new List<Object>();
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || (!includeInactive && !g.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(g)) { l.Add(g); continue; }
				foreach (Component c in g.comps) if (type.IsInstanceOfType(c) && !c.destroyed) l.Add(c);
			}
			return l;
		}

		internal static void DestroyLater(Object o, float t)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.t + t));
		}

		static void RunDestroys()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(kv => kv.Value <= Time.t || kv.Key.destroyed);
				if (due.Count == 0) return;
				destroyQueue.RemoveAll(kv => kv.Value <= Time.t || kv.Key.destroyed);
				foreach (KeyValuePair<Object, float> kv in due) DestroyNow(kv.Key);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null) { DestroyTree(g); return; }
			Component c = o as Component;
			if (c == null) { o.destroyed = true; return; }
			if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed. Destroy the game object instead."); return; }
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
				StopCoroutines(mb, x => true);
				if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
			}
			c.destroyed = true;
			if (!ReferenceEquals(c.go, null)) c.go.comps.Remove(c);
		}

		static void Collect(GameObject g, List<GameObject> l)
		{
			l.Add(g);
			foreach (Transform t in g.tf.children.ToArray()) Collect(t.go, l);
		}

		static void DestroyTree(GameObject g)
		{
			if (g.destroyed) return;
			List<GameObject> all = new List<GameObject>();
			Collect(g, all);
			foreach (GameObject x in all)
				foreach (Component c in x.comps.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.isOn && !mb.destroyed) { mb.isOn = false; Call(mb, "OnDisable"); }
				}
			foreach (GameObject x in all)
				foreach (Component c in x.comps.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					StopCoroutines(mb, y => true);
					if (mb.awoken) Call(mb, "OnDestroy");
				}
			foreach (GameObject x in all)
			{
				foreach (Component c in x.comps) c.destroyed = true;
				x.destroyed = true;
			}
			Transform p = g.tf.parentTf;
			if (p != null) p.children.Remove(g.tf);
			objects.RemoveAll(x => x.destroyed);
		}

		// ---- internals: Instantiate ----

		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (src == null)
			{
				// This is a shallow member copy, so arrays, lists and other reference fields stay
				// shared between the copy and the original. Unity's Instantiate gives the new
				// object its own copy of the serialized data.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.instanceId = Object.NewId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> srcComps = new List<Component>();
			GameObject root = CloneTree(src, map, srcComps);
			foreach (Component sc in srcComps) CopyFields(sc, (Component)map[sc], map);
			root.name = src.name + "(Clone)";
			Transform rt = root.tf;
			if (parent != null)
			{
				rt.parentTf = parent;
				parent.children.Add(rt);
				if (worldStays) { rt.position = src.tf.position; rt.rotation = src.tf.rotation; }
			}
			else
			{
				rt.localPosition = src.tf.position;
				rt.localRotation = src.tf.rotation;
			}
			if (pos.HasValue) rt.position = pos.Value;
			if (rot.HasValue) rt.rotation = rot.Value;
			foreach (Component c in srcComps)
			{
				MonoBehaviour mb = map[c] as MonoBehaviour;
				if (mb != null) behaviours.Add(mb);
			}
			RefreshTree(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map, List<Component> srcComps)
		{
			GameObject d = new GameObject(s.name, true);
			d.selfActive = s.selfActive;
			d.tag = s.tag;
			d.layer = s.layer;
			d.isStatic = s.isStatic;
			d.placeholder = s.placeholder;
			d.named = s.named;
			d.fillDepth = s.fillDepth;
			d.tf.localPosition = s.tf.localPosition;
			d.tf.localRotation = s.tf.localRotation;
			d.tf.localScale = s.tf.localScale;
			map[s] = d;
			map[s.tf] = d.tf;
			foreach (Component c in s.comps)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = d;
				d.comps.Add(n);
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)n).on = b.on;
				map[c] = n;
				srcComps.Add(c);
				if (n is Collider2D) Physics2D.colliders.Add((Collider2D)n);
			}
			foreach (Transform t in s.tf.children)
			{
				if (t.destroyed) continue;
				GameObject cd = CloneTree(t.go, map, srcComps);
				cd.tf.parentTf = d.tf;
				d.tf.children.Add(cd.tf);
			}
			return d;
		}

		static bool Copyable(FieldInfo f, bool engineType)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Copyable(f, engineType)) continue;
					bool ok;
					object v = CopyValue(f.GetValue(src), map, 0, out ok);
					if (ok) f.SetValue(dst, v);
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth, out bool ok)
		{
			ok = true;
			if (v == null) return null;
			Object uo = v as Object;
			if (!ReferenceEquals(uo, null)) { Object m; return map.TryGetValue(uo, out m) ? m : uo; }
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (depth > 7) { ok = false; return null; }
			Array a = v as Array;
			if (a != null)
			{
				if (a.Rank != 1) { ok = false; return null; }
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e = CopyValue(a.GetValue(i), map, depth + 1, out ok);
					if (!ok) return null;
					na.SetValue(e, i);
				}
				return na;
			}
			if (IsList(t))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v)
				{
					object e = CopyValue(x, map, depth + 1, out ok);
					if (!ok) return null;
					nl.Add(e);
				}
				return nl;
			}
			if (IsPlainSerializable(t))
			{
				object n = NewPlain(t);
				CopyFields(v, n, map);
				return n;
			}
			ok = false;
			return null;
		}

		// ---- internals: messages ----

		static bool SendTo(GameObject g, string name, object value, bool hasValue)
		{
			bool found = false;
			foreach (Component c in g.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = Pick(mb.GetType(), name, value, hasValue);
				if (m == null) continue;
				found = true;
				Invoke(mb, m, value, true);
			}
			return found;
		}

		static void NoReceiver(string name, SendMessageOptions options, bool found)
		{
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void SendMessage(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
		{
			NoReceiver(name, options, SendTo(g, name, value, hasValue));
		}

		internal static void Broadcast(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(g, all);
			bool found = false;
			foreach (GameObject x in all) if (x == g || x.activeInHierarchy) found |= SendTo(x, name, value, hasValue);
			NoReceiver(name, options, found);
		}

		internal static void Upwards(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool found = false;
			for (Transform t = g.tf; t != null; t = t.parentTf) found |= SendTo(t.go, name, value, hasValue);
			NoReceiver(name, options, found);
		}

		// ---- internals: Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			invokes.Add(new Inv { mb = mb, name = name, due = Time.t + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (Inv i in invokes) if (i.mb == (object)mb && (name == null || i.name == name)) i.dead = true;
		}

		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			foreach (Inv i in invokes) if (!i.dead && i.mb == (object)mb && (name == null || i.name == name)) return true;
			return false;
		}

		static void RunInvokes()
		{
			foreach (Inv i in invokes.ToArray())
			{
				for (int n = 0; n < 100 && !i.dead && i.due <= Time.t; n++)
				{
					if (i.mb.destroyed) { i.dead = true; break; }
					if (i.rate < 0f) i.dead = true;
					else i.due += i.rate > 0f ? i.rate : FrameTime;
					MethodInfo m = Pick(i.mb.GetType(), i.name, null, false);
					if (m == null) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
					else Invoke(i.mb, m, null, false);
				}
			}
			invokes.RemoveAll(i => i.dead);
		}

		// ---- internals: coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (mb.destroyed || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.go.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = mb, root = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)mb && !c.done && which(c)) c.done = true;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { co.done = true; Report(e); return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				co.resumeFrame = Time.frames + 1;
				co.resumeTime = 0f;
				co.endOfFrame = false;
				co.waitWhile = null;
				if (y is WaitForSeconds) co.resumeTime = Time.t + ((WaitForSeconds)y).seconds;
				else if (y is WaitForEndOfFrame) co.endOfFrame = true;
				else if (y is Coroutine) { Coroutine other = (Coroutine)y; co.waitWhile = () => !other.done; }
				else if (y is CustomYieldInstruction) { CustomYieldInstruction cy = (CustomYieldInstruction)y; co.waitWhile = () => cy.keepWaiting; }
				else if (y is AsyncOperation) { AsyncOperation op = (AsyncOperation)y; co.waitWhile = () => !op.isDone; }
				else if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				return;
			}
		}

		static void RunCoroutines(bool endOfFramePhase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				MonoBehaviour mb = co.owner;
				if (mb.destroyed || !mb.go.activeInHierarchy) { co.done = true; continue; }
				if (co.endOfFrame != endOfFramePhase) continue;
				if (!endOfFramePhase)
				{
					if (Time.frames < co.resumeFrame || Time.t < co.resumeTime) continue;
					if (co.waitWhile != null)
					{
						bool wait;
						try { wait = co.waitWhile(); }
						catch (Exception e) { co.done = true; Report(e); continue; }
						if (wait) continue;
					}
				}
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}
	}
}

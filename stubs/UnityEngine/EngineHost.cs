// A plain stand-in for the Unity engine's player loop and the host's hold on it (object lists, lifecycle, frames), not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host-facing side of the stand-in (not Unity API): scenes, assets, input, screen and frames.
	/// </summary>
	public static class EngineHost
	{
		public static TextWriter Output = Console.Out;
		public static string ResourcesDirectory = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string PlayerPrefsPath;

		public static int FrameCount { get { return Engine.frame; } }
		public static void Reset() { Engine.Reset(); }
		public static void SetSeed(int seed) { Random.seed = seed; }
		/// <summary>
		/// Scenes are builder callbacks registered by name, and Application.LoadLevel accepts these
		/// in place of Unity's build settings.
		/// </summary>
		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

		public static GameObject CreatePrefab(string resourcePath)
		{
			string name = resourcePath;
			int slash = name.LastIndexOf('/');
			if (slash >= 0)
				name = name.Substring(slash + 1);
			GameObject prefab = new GameObject(name, true);
			Engine.assets[resourcePath] = prefab;
			return prefab;
		}

		public static void RegisterAsset(string resourcePath, Object asset) { Engine.assets[resourcePath] = asset; }
		public static void SetLayerName(int layer, string name) { LayerMask.SetName(layer, name); }

		public static void SetScreenSize(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void SetMouseButton(int button, bool down) { Input.SetMouseButton(button, down); }
		public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }
		public static void Step() { Engine.Step(); }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * Engine.FrameRate);
			for (int i = 0; i < frames; i++)
				Engine.Step();
		}
	}

	/// <summary>
	/// The engine's own lists and the frame loop.
	/// </summary>
	internal static class Engine
	{
		internal const int FrameRate = 30;

		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();
		internal static readonly List<Animation> animations = new List<Animation>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Component> awaiting = new List<Component>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Component> deferredAwake = new List<Component>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		internal static int frame;
		internal static int deferDepth;
		internal static bool dirty;
		internal static long nextOrder;
		internal static GameObject constructing;

		internal static long NextOrder() { return ++nextOrder; }

		// ---- registration and lifecycle ----

		internal static void Register(GameObject go) { gameObjects.Add(go); }

		internal static void Register(Component c)
		{
			components.Add(c);
			if (c is MonoBehaviour)
				behaviours.Add((MonoBehaviour)c);
			else if (c is Collider)
				colliders.Add((Collider)c);
			else if (c is Rigidbody)
				rigidbodies.Add((Rigidbody)c);
			else if (c is Animation)
				animations.Add((Animation)c);
			else if (c is Camera)
				cameras.Add((Camera)c);
			if (!(c is Transform))
				awaiting.Add(c);
			else
				c.awoken = true;
		}

		internal static void RequestAwake(Component c)
		{
			if (c.awoken || c.destroyed)
				return;
			if (deferDepth > 0)
			{
				if (!c.awakeQueued)
				{
					c.awakeQueued = true;
					deferredAwake.Add(c);
				}
				return;
			}
			AwakeNow(c);
		}

		static void AwakeNow(Component c)
		{
			if (c.awoken || c.destroyed || c.gameObject == null || !c.gameObject.activeInHierarchy)
				return;
			c.awoken = true;
			c.EngineAwake();
		}

		internal static void BeginDefer() { deferDepth++; }

		internal static void EndDefer()
		{
			deferDepth--;
			if (deferDepth > 0)
				return;
			deferDepth = 0;
			while (deferredAwake.Count > 0)
			{
				Component[] list = deferredAwake.ToArray();
				deferredAwake.Clear();
				foreach (Component c in list)
				{
					c.awakeQueued = false;
					AwakeNow(c);
				}
			}
		}

		/// <summary>Awake for every not yet awoken component under an object that may just have become active.</summary>
		internal static void OnActivated(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			List<Component> list = new List<Component>();
			CollectUnawoken(go, list);
			foreach (Component c in list)
				RequestAwake(c);
		}

		static void CollectUnawoken(GameObject go, List<Component> list)
		{
			if (!go.activeSelf)
				return;
			foreach (Component c in go.components)
				if (!c.awoken)
					list.Add(c);
			foreach (Transform child in go.transform.children)
				CollectUnawoken(child.gameObject, list);
		}

		// ---- destruction ----

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed)
				return;
			if (o is GameObject)
				DestroyGameObject((GameObject)o, true);
			else if (o is Transform)
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
			else if (o is Component)
			{
				Component c = (Component)o;
				c.destroyed = true;
				if (c.gameObject != null)
					c.gameObject.components.Remove(c);
			}
			else
				o.destroyed = true;
			dirty = true;
		}

		static void DestroyGameObject(GameObject go, bool detach)
		{
			if (go.destroyed)
				return;
			foreach (Transform child in go.transform.children.ToArray())
				DestroyGameObject(child.gameObject, false);
			// Only flags are set, and no OnDisable or OnDestroy is called on the scripts here,
			// while Unity sends OnDestroy to each destroyed script.
			for (int i = go.components.Count - 1; i >= 0; i--)
				go.components[i].destroyed = true;
			go.destroyed = true;
			if (detach && go.transform.parentTransform != null)
				go.transform.parentTransform.children.Remove(go.transform);
			dirty = true;
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list)
					DestroyNow(o);
			}
		}

		static void Compact()
		{
			if (!dirty)
				return;
			dirty = false;
			gameObjects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
			behaviours.RemoveAll(c => c.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			rigidbodies.RemoveAll(c => c.destroyed);
			animations.RemoveAll(c => c.destroyed);
			cameras.RemoveAll(c => c.destroyed);
			Scheduler.Compact();
		}

		// ---- frame ----

		internal static void Step()
		{
			frame++;
			Time.Advance();
			Input.BeginFrame();
			if (Time.deltaTime > 0)
				PhysicsWorld.Step(Time.deltaTime);
			SweepAwake();
			RunStarts();
			// No LateUpdate pass follows in Step, while Unity calls LateUpdate after every Update.
			RunUpdates();
			Scheduler.RunInvokes();
			Scheduler.RunCoroutines(false);
			Animation.AdvanceAll(Time.deltaTime);
			// OnGUI runs once a step here, while Unity calls it several times a frame, once per
			// GUI event such as layout and repaint.
			RunOnGUI();
			Scheduler.RunCoroutines(true);
			ProcessDestroys();
			Application.ProcessLoads();
			awaiting.RemoveAll(c => c.awoken || c.destroyed);
			Compact();
			Input.EndFrame();
		}

		static void SweepAwake()
		{
			if (awaiting.Count == 0)
				return;
			foreach (Component c in awaiting.ToArray())
				if (!c.awoken && !c.destroyed && c.gameObject != null && c.gameObject.activeInHierarchy)
					RequestAwake(c);
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started || !mb.awoken || !Runs(mb))
					continue;
				mb.started = true;
				ScriptInfo info = ScriptInfo.Get(mb.GetType());
				if (info.start == null)
					continue;
				object result = Call(mb, info.start, null);
				if (result is IEnumerator)
					mb.StartCoroutine((IEnumerator)result);
			}
		}

		static void RunUpdates()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && ScriptInfo.Get(mb.GetType()).update != null && Runs(mb))
					Call(mb, ScriptInfo.Get(mb.GetType()).update, null);
		}

		static void RunOnGUI()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && ScriptInfo.Get(mb.GetType()).onGUI != null && Runs(mb))
					Call(mb, ScriptInfo.Get(mb.GetType()).onGUI, null);
		}

		// ---- calling scripts ----

		internal static object Call(object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				LogException(e);
				return null;
			}
		}

		internal static void LogException(Exception e)
		{
			string where = "?";
			try
			{
				// the throwing method; when the throw is inside the runtime or this stand-in, the script method that called it
				StackTrace trace = new StackTrace(e, false);
				MethodBase found = null;
				for (int i = 0; i < trace.FrameCount; i++)
				{
					MethodBase m = trace.GetFrame(i).GetMethod();
					if (m == null || m.DeclaringType == null)
						continue;
					if (found == null)
						found = m;
					string assembly = m.DeclaringType.Assembly.GetName().Name;
					if (m.DeclaringType.Assembly != typeof(Engine).Assembly && !assembly.StartsWith("System") && assembly != "mscorlib" && !assembly.StartsWith("Microsoft"))
					{
						found = m;
						break;
					}
				}
				if (found != null)
					where = Describe(found);
			}
			catch (Exception)
			{
			}
			Debug.LogError(e.GetType().Name + ": " + e.Message + " (at " + where + ")");
		}

		static string Describe(MethodBase m)
		{
			Type t = m.DeclaringType;
			string method = m.Name;
			// compiler-made iterator/lambda classes: <Name>d__3.MoveNext -> Outer.Name
			while (t != null && t.Name.StartsWith("<") && t.DeclaringType != null)
			{
				int end = t.Name.IndexOf('>');
				if (end > 1)
					method = t.Name.Substring(1, end - 1);
				t = t.DeclaringType;
			}
			if (method.StartsWith("<"))
			{
				int end = method.IndexOf('>');
				if (end > 1)
					method = method.Substring(1, end - 1);
			}
			return (t != null ? t.Name : "?") + "." + method;
		}

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options, bool upwards)
		{
			if (go is null || go.destroyed)
				return;
			bool received = false;
			bool active = go.activeInHierarchy;
			for (Transform t = go.transform; t != null; t = upwards ? t.parentTransform : null)
			{
				GameObject g = t.gameObject;
				if (!g.activeInHierarchy)
					break;
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb is null || mb.destroyed)
						continue;
					if (Deliver(mb, methodName, value, hasValue))
						received = true;
				}
				if (!upwards)
					break;
			}
			if (!received && active && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Calls a method by name on one behaviour; a parameterless one is called even when a value is given.</summary>
		internal static bool Deliver(MonoBehaviour mb, string methodName, object value, bool hasValue)
		{
			MethodInfo none = null;
			MethodInfo one = null;
			foreach (MethodInfo m in ScriptInfo.Get(mb.GetType()).Methods(methodName))
			{
				if (m.GetParameters().Length == 0)
					none = none ?? m;
				else
					one = one ?? m;
			}
			if (one != null && (hasValue || none == null))
			{
				Type p = one.GetParameters()[0].ParameterType;
				object arg = value;
				if (arg == null && p.IsValueType)
					arg = Activator.CreateInstance(p);
				else if (arg != null && !p.IsInstanceOfType(arg))
				{
					try
					{
						arg = Convert.ChangeType(arg, p, System.Globalization.CultureInfo.InvariantCulture);
					}
					catch (Exception)
					{
						if (none == null)
							Debug.LogError("Failed to call function " + methodName + " of class " + mb.GetType().Name + ": the argument does not fit.");
						else
							Call(mb, none, null);
						return true;
					}
				}
				Call(mb, one, new object[] { arg });
				return true;
			}
			if (none == null)
				return false;
			Call(mb, none, null);
			return true;
		}

		// ---- reset ----

		internal static void Reset()
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			foreach (Component c in components)
				c.destroyed = true;
			foreach (Object o in assets.Values)
				if (!(o is null))
					o.destroyed = true;
			gameObjects.Clear();
			components.Clear();
			behaviours.Clear();
			colliders.Clear();
			rigidbodies.Clear();
			animations.Clear();
			cameras.Clear();
			awaiting.Clear();
			pendingDestroy.Clear();
			deferredAwake.Clear();
			scenes.Clear();
			assets.Clear();
			frame = 0;
			deferDepth = 0;
			dirty = false;
			constructing = null;
			Scheduler.Reset();
			PhysicsWorld.Reset();
			Input.Reset();
			Time.Reset();
			Screen.Reset();
			LayerMask.Reset();
			PlayerPrefs.Reset();
			Application.Reset();
			Resources.Reset();
			Shader.Reset();
		}
	}

	/// <summary>Reflection looked up once per script type.</summary>
	internal sealed class ScriptInfo
	{
		static readonly Dictionary<Type, ScriptInfo> cache = new Dictionary<Type, ScriptInfo>();

		internal readonly Type type;
		internal readonly MethodInfo awake;
		internal readonly MethodInfo start;
		internal readonly MethodInfo update;
		internal readonly MethodInfo onGUI;
		readonly Dictionary<string, MethodInfo[]> byName = new Dictionary<string, MethodInfo[]>();

		ScriptInfo(Type type)
		{
			this.type = type;
			awake = Parameterless("Awake");
			start = Parameterless("Start");
			update = Parameterless("Update");
			onGUI = Parameterless("OnGUI");
		}

		internal static ScriptInfo Get(Type type)
		{
			ScriptInfo info;
			if (!cache.TryGetValue(type, out info))
			{
				info = new ScriptInfo(type);
				cache[type] = info;
			}
			return info;
		}

		MethodInfo Parameterless(string name)
		{
			foreach (MethodInfo m in Methods(name))
				if (m.GetParameters().Length == 0)
					return m;
			return null;
		}

		/// <summary>Instance methods of that name (any visibility, inherited), most derived first.</summary>
		internal MethodInfo[] Methods(string name)
		{
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
						continue;
					bool overridden = false;
					foreach (MethodInfo seen in list)
						if (seen.GetBaseDefinition() == m.GetBaseDefinition() && m.IsVirtual)
							overridden = true;
					if (!overridden)
						list.Add(m);
				}
			}
			found = list.ToArray();
			byName[name] = found;
			return found;
		}
	}
}

// A plain stand-in for Unity's GameObject (components, tags, layers, activity, messages, finding), not the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool isAssetRoot;
		internal bool dontDestroyOnLoad;
		bool selfActive = true;
		string tagName = "Untagged";
		int layerIndex;

		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			objectName = name ?? "";
			isAssetRoot = asset;
			Engine.Register(this);
			transformComponent = (Transform)AddComponentOfType(typeof(Transform));
		}

		public Transform transform { get { return transformComponent; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		/// <summary>
		/// Any string is stored as the tag, and null becomes "Untagged". Nothing here checks it
		/// against a tag list, unlike Unity, which throws when the tag is not defined.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
		/// <summary>
		/// Any int is stored, including values outside 0 to 31, which Unity rejects with an error.
		/// </summary>
		public int layer { get { return layerIndex; } set { layerIndex = value; } }
		public bool activeSelf { get { return selfActive; } }

		/// <summary>Active along the parent chain, ignoring whether it is an asset.</summary>
		internal bool ActiveChain
		{
			get
			{
				for (Transform t = transformComponent; t != null; t = t.parentTransform)
					if (!t.gameObject.selfActive)
						return false;
				return true;
			}
		}

		internal bool IsAsset
		{
			get
			{
				Transform t = transformComponent;
				while (t.parentTransform != null)
					t = t.parentTransform;
				return t.gameObject.isAssetRoot;
			}
		}

		public bool activeInHierarchy { get { return !destroyed && ActiveChain && !IsAsset; } }

		public void SetActive(bool value)
		{
			if (selfActive == value)
				return;
			selfActive = value;
			if (value)
				Engine.OnActivated(this);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponentOfType(typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type type = FindComponentType(className);
			if (type == null)
			{
				Debug.LogError("AddComponent: no component class named '" + className + "' exists.");
				return null;
			}
			return AddComponentOfType(type);
		}

		static Type FindComponentType(string className)
		{
			Type found;
			if (typesByName.TryGetValue(className, out found))
				return found;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t == null || t.Name != className || t.IsAbstract || !typeof(Component).IsAssignableFrom(t))
						continue;
					if (found == null || typeof(MonoBehaviour).IsAssignableFrom(t))
						found = t;
				}
			}
			if (found != null)
				typesByName[className] = found;
			return found;
		}

		internal Component AddComponentOfType(Type type)
		{
			if (destroyed)
				return null;
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("Cannot add component of type " + type.Name + " (it is abstract or not a component).");
				return null;
			}
			if (type == typeof(Transform) && transformComponent != null)
				return null;
			Component c;
			GameObject saved = Engine.constructing;
			Engine.constructing = this;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				Engine.LogException(e.InnerException ?? e);
				return null;
			}
			finally
			{
				Engine.constructing = saved;
			}
			c.owner = this;
			c.order = Engine.NextOrder();
			components.Add(c);
			Engine.Register(c);
			if (c is MonoBehaviour)
				Cloner.ApplyDefaults(c, 0);
			Engine.RequestAwake(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return (T)c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return FindInChildren<T>(this);
		}

		static T FindInChildren<T>(GameObject go) where T : Component
		{
			if (go.ActiveChain)
			{
				T own = go.GetComponent<T>();
				if (own != null)
					return own;
			}
			foreach (Transform child in go.transform.children)
			{
				T found = FindInChildren<T>(child.gameObject);
				if (found != null)
					return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			CollectInChildren(this, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, List<T> list) where T : Component
		{
			if (!go.ActiveChain)
				return;
			foreach (Component c in go.components)
				if (c is T && !c.destroyed)
					list.Add((T)c);
			foreach (Transform child in go.transform.children)
				CollectInChildren(child.gameObject, list);
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver, false);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver, false);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, true, options, false);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, null, false, options, false);
		}

		public void SendMessageUpwards(string methodName)
		{
			Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver, true);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver, true);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, true, options, true);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, null, false, options, true);
		}

		// ---- finding ----

		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			bool rooted = name.StartsWith("/");
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.gameObjects.ToArray())
			{
				if (go.destroyed || go.objectName != path[path.Length - 1] || !go.activeInHierarchy)
					continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--)
				{
					t = t.parentTransform;
					match = t != null && t.gameObject.objectName == path[i];
				}
				if (match && rooted && t.parentTransform != null)
					match = false;
				if (match)
					return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that no object carries gives an empty array here. Unity throws when the tag is not
		/// defined in its tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.gameObjects)
				if (!go.destroyed && go.tagName == tag && go.activeInHierarchy)
					list.Add(go);
			return list.ToArray();
		}
	}
}

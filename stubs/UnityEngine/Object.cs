// A plain stand-in for Unity's UnityEngine.Object (identity, destruction, finding, instantiation), not the engine.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal string objectName = "";

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value ?? ""; }
		static bool Alive(Object o) { return !(o is null) && !o.destroyed; }

		static bool Compare(Object a, Object b)
		{
			bool aNull = a is null;
			bool bNull = b is null;
			if (aNull && bNull)
				return true;
			if (bNull)
				return !Alive(a);
			if (aNull)
				return !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object x, Object y) { return Compare(x, y); }
		public static bool operator !=(Object x, Object y) { return !Compare(x, y); }
		public static implicit operator bool(Object exists) { return Alive(exists); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o is null && other != null)
				return false;
			return Compare(this, o);
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj)
		{
			if (!Alive(obj))
				return;
			if (!Engine.pendingDestroy.Contains(obj))
				Engine.pendingDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go is null && target is Component)
				go = ((Component)target).gameObject;
			if (!Alive(go))
				return;
			// This stub flags the root of the object's hierarchy, so a child object or a component
			// on one is kept as well. Unity applies DontDestroyOnLoad only to root GameObjects and
			// logs a warning for others.
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				foreach (GameObject go in Engine.gameObjects)
					if (!go.destroyed && go.activeInHierarchy)
						found.Add(go);
			}
			if (type != typeof(GameObject))
			{
				foreach (Component c in Engine.components)
					if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject != null && c.gameObject.activeInHierarchy)
						found.Add(c);
			}
			Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
			for (int i = 0; i < found.Count; i++)
				result[i] = found[i];
			return result;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		/// <summary>Copy of a non-scene object (material, texture...).</summary>
		internal virtual Object CloneObject()
		{
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}
	}

	public sealed class HideInInspector : Attribute
	{
	}
}

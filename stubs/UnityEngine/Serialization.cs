// A plain stand-in for Unity's serialization as scripts see it (field defaults, Instantiate copies), not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		/// <summary>
		/// Nested [Serializable] classes are followed at most 7 levels deep in this stub, while
		/// Unity's serializer allows 10.
		/// </summary>
		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly object Skip = new object();

		// ---- which fields and types are serialized ----

		static bool HasSerializeField(FieldInfo f)
		{
			foreach (CustomAttributeData a in f.CustomAttributes)
				if (a.AttributeType.Name == "SerializeField" || a.AttributeType.Name == "SerializeFieldAttribute")
					return true;
			return false;
		}

		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!f.IsPublic && !HasSerializeField(f))
						continue;
					if (!IsSerializable(f.FieldType, 0))
						continue;
					list.Add(f);
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static bool IsSerializable(Type t, int depth)
		{
			if (typeof(Object).IsAssignableFrom(t) || t == typeof(string) || t.IsPrimitive || t.IsEnum)
				return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsByRef)
				return false;
			// Any struct that is not generic counts here, with or without [Serializable]; Unity
			// serializes a user-defined struct only when it carries that attribute.
			if (t.IsValueType)
				return !t.IsGenericType || t.IsEnum;
			if (depth > 0)
				return IsSerializableClass(t);
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), 1);
			if (IsList(t))
				return IsSerializable(t.GetGenericArguments()[0], 1);
			return IsSerializableClass(t);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsSerializableClass(Type t)
		{
			if (!t.IsClass || t.IsAbstract || t.IsGenericType || t.IsArray || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
				return false;
			if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.")))
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object NewInstance(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		// ---- defaults when a script is created ----

		/// <summary>Null serialized fields get "", an empty array or list, or a new [Serializable] instance.</summary>
		internal static void ApplyDefaults(object target, int depth)
		{
			if (depth > MaxDepth)
				return;
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				Type t = f.FieldType;
				object value = f.GetValue(target);
				if (value == null)
				{
					if (t == typeof(string))
						f.SetValue(target, "");
					else if (t.IsArray)
						f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
					else if (IsList(t))
						f.SetValue(target, Activator.CreateInstance(t));
					else if (IsSerializableClass(t) && depth < MaxDepth)
					{
						object instance = NewInstance(t);
						f.SetValue(target, instance);
						ApplyDefaults(instance, depth + 1);
					}
				}
				else if (!t.IsValueType && IsSerializableClass(value.GetType()))
					ApplyDefaults(value, depth + 1);
			}
		}

		// ---- copying ----

		internal static void CopyFields(object original, object copy, Dictionary<Object, Object> map)
		{
			CopyFields(original, copy, map, 0);
		}

		static void CopyFields(object original, object copy, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(original.GetType()))
			{
				object value = CopyValue(f.GetValue(original), map, depth);
				if (value != Skip)
					f.SetValue(copy, value);
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string)
				return value;
			if (t.IsArray)
			{
				Array source = (Array)value;
				Array result = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object element = CopyValue(source.GetValue(i), map, depth + 1);
					result.SetValue(element == Skip ? null : element, i);
				}
				return result;
			}
			if (IsList(t))
			{
				IList source = (IList)value;
				IList result = (IList)Activator.CreateInstance(t);
				foreach (object item in source)
				{
					object element = CopyValue(item, map, depth + 1);
					result.Add(element == Skip ? null : element);
				}
				return result;
			}
			if (IsSerializableClass(t))
			{
				if (depth >= MaxDepth)
					return null;
				// The copy is built from the value's runtime type, so a subclass instance stays a
				// subclass; Unity serializes such a field by its declared type, so a clone gets an
				// instance of the base class.
				object result = NewInstance(t);
				CopyFields(value, result, map, depth + 1);
				return result;
			}
			return Skip;
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is null || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceRoot = original as GameObject;
			if (sourceRoot is null && original is Component)
				sourceRoot = ((Component)original).gameObject;
			if (sourceRoot is null)
			{
				Object copy = original.CloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copyRoot;
			Engine.BeginDefer();
			try
			{
				copyRoot = CopyTree(sourceRoot, null, map, pairs);
				copyRoot.name = sourceRoot.name + "(Clone)";
				Transform st = sourceRoot.transform;
				Transform ct = copyRoot.transform;
				ct.localPosition = position.HasValue ? position.Value : st.position;
				ct.localEulerAngles = rotation.HasValue ? rotation.Value.eulerAngles : st.eulerAngles;
				ct.localScale = st.localScale;
				foreach (KeyValuePair<Component, Component> pair in pairs)
				{
					pair.Value.CopyFrom(pair.Key, map);
					if (pair.Value is MonoBehaviour)
						ApplyDefaults(pair.Value, 0);
				}
			}
			finally
			{
				Engine.EndDefer();
			}
			if (original is GameObject)
				return copyRoot;
			Object result;
			return map.TryGetValue(original, out result) ? result : null;
		}

		static GameObject CopyTree(GameObject source, Transform parentCopy, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (!source.activeSelf)
				copy.SetActive(false);
			map[source] = copy;
			if (parentCopy != null)
				copy.transform.AttachCopy(parentCopy);
			copy.transform.CopyLocal(source.transform);
			foreach (Component c in source.components.ToArray())
			{
				if (c.destroyed)
					continue;
				if (c is Transform)
				{
					map[c] = copy.transform;
					continue;
				}
				Component cc = copy.AddComponentOfType(c.GetType());
				if (cc is null)
					continue;
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in source.transform.children.ToArray())
				if (!child.gameObject.destroyed)
					CopyTree(child.gameObject, copy.transform, map, pairs);
			return copy;
		}
	}
}

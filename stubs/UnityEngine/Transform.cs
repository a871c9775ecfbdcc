// A plain stand-in for Unity's Transform (hierarchy, position, euler angles, scale; rotation does not move children), not the engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Vector3 localEuler = Vector3.zero;
		Vector3 localScl = Vector3.one;

		internal static float NormalizeAngle(float a)
		{
			a %= 360f;
			if (a < 0)
				a += 360f;
			if (a == 0 || a >= 360f)
				a = 0;
			return a;
		}

		internal static Vector3 NormalizeEuler(Vector3 e)
		{
			return new Vector3(NormalizeAngle(e.x), NormalizeAngle(e.y), NormalizeAngle(e.z));
		}

		static float SafeDiv(float a, float b) { return b == 0 ? 0 : a / b; }
		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		void SetParent(Transform value)
		{
			if (value is null || value.destroyed)
				value = null;
			if (ReferenceEquals(value, parentTransform))
				return;
			for (Transform t = value; t != null; t = t.parentTransform)
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot make '" + name + "' a child of itself or of its own child.");
					return;
				}
			Vector3 worldPos = position;
			Vector3 worldEuler = eulerAngles;
			Vector3 worldScale = lossyScale;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
			if (value == null)
			{
				localScl = worldScale;
				localEuler = worldEuler;
				localPos = worldPos;
			}
			else
			{
				Vector3 ps = value.lossyScale;
				localScl = new Vector3(SafeDiv(worldScale.x, ps.x), SafeDiv(worldScale.y, ps.y), SafeDiv(worldScale.z, ps.z));
				localEuler = worldEuler - value.eulerAngles;
				position = worldPos;
			}
			if (gameObject != null && !gameObject.destroyed)
				Engine.OnActivated(gameObject);
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
					return localPos;
				Vector3 p = parentTransform.position;
				Vector3 s = parentTransform.lossyScale;
				return new Vector3(p.x + s.x * localPos.x, p.y + s.y * localPos.y, p.z + s.z * localPos.z);
			}
			set
			{
				if (parentTransform == null)
				{
					localPos = value;
					return;
				}
				Vector3 p = parentTransform.position;
				Vector3 s = parentTransform.lossyScale;
				localPos = new Vector3(SafeDiv(value.x - p.x, s.x), SafeDiv(value.y - p.y, s.y), SafeDiv(value.z - p.z, s.z));
			}
		}

		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		/// <summary>
		/// lossyScale is internal in this stub, while Unity exposes it as a public read-only
		/// property.
		/// </summary>
		internal Vector3 lossyScale
		{
			get
			{
				if (parentTransform == null)
					return localScl;
				Vector3 s = parentTransform.lossyScale;
				return new Vector3(s.x * localScl.x, s.y * localScl.y, s.z * localScl.z);
			}
		}

		public Vector3 localEulerAngles { get { return NormalizeEuler(localEuler); } set { localEuler = value; } }

		Vector3 RawEuler
		{
			// World euler angles here are the parent's and the local ones added axis by axis;
			// Unity composes the two rotations, which agrees with this only for turns about one
			// shared axis.
			get { return parentTransform == null ? localEuler : parentTransform.RawEuler + localEuler; }
		}

		public Vector3 eulerAngles { get { return NormalizeEuler(RawEuler); } set { localEuler = parentTransform == null ? value : value - parentTransform.RawEuler; } }
		public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null)
					t = t.parentTransform;
				return t;
			}
		}

		public Transform Find(string name)
		{
			if (name == null)
				return null;
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.gameObject.objectName == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void LookAt(Transform target)
		{
			if (target is null)
				return;
			Vector3 d = target.position - position;
			float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z);
			if (flat == 0 && d.y == 0)
				return;
			float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
			float pitch = -Mathf.Atan2(d.y, flat) * Mathf.Rad2Deg;
			eulerAngles = new Vector3(pitch, yaw, 0);
		}

		/// <summary>
		/// Unity's Translate(x, y, z) moves along the object's own axes by default; this stub adds
		/// the offset in world space.
		/// </summary>
		public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }

		internal void CopyLocal(Transform original)
		{
			localPos = original.localPos;
			localEuler = original.localEuler;
			localScl = original.localScl;
		}

		internal void AttachCopy(Transform parentCopy)
		{
			parentTransform = parentCopy;
			parentCopy.children.Add(this);
		}
	}
}

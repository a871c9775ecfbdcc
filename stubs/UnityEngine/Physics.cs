// A plain stand-in for Unity's physics (box/sphere colliders as world boxes, falling rigidbodies, trigger messages), not the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum RigidbodyInterpolation
	{
		None = 0,
		Interpolate = 1,
		Extrapolate = 2
	}

	public static class Physics
	{
		static readonly Vector3 defaultGravity = new Vector3(0, -9.81f, 0);
		static Vector3 gravityValue = defaultGravity;
		internal static readonly bool[,] ignored = new bool[32, 32];

		public static Vector3 gravity { get { return gravityValue; } set { gravityValue = value; } }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (layer1 < 0 || layer1 >= 32 || layer2 < 0 || layer2 >= 32)
			{
				Debug.LogError("Layer numbers must be between 0 and 31");
				return;
			}
			ignored[layer1, layer2] = ignore;
			ignored[layer2, layer1] = ignore;
		}

		internal static bool Ignores(int layer1, int layer2)
		{
			return layer1 >= 0 && layer1 < 32 && layer2 >= 0 && layer2 < 32 && ignored[layer1, layer2];
		}

		internal static void Reset()
		{
			gravityValue = defaultGravity;
			Array.Clear(ignored, 0, ignored.Length);
		}
	}

	public class Collider : Component
	{
		bool isEnabled = true;
		bool trigger;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger { get { return trigger; } set { trigger = value; } }
		public Bounds bounds { get { return ComputeBounds(); } }
		internal virtual Bounds ComputeBounds() { return new Bounds(transform.position, Vector3.zero); }

		/// <summary>The Rigidbody on this object or the nearest ancestor.</summary>
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentTransform)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		internal bool Live { get { return !destroyed && isEnabled && gameObject != null && gameObject.activeInHierarchy; } }

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			Collider c = (Collider)original;
			isEnabled = c.isEnabled;
			trigger = c.trigger;
		}

		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	public class BoxCollider : Collider
	{
		Vector3 centerValue = Vector3.zero;
		Vector3 sizeValue = Vector3.one;

		public Vector3 center { get { return centerValue; } set { centerValue = value; } }
		public Vector3 size { get { return sizeValue; } set { sizeValue = value; } }

		/// <summary>
		/// This stub applies only lossyScale and position, so the box is never rotated and the
		/// center offset is scaled but not rotated. Unity's bounds enclose the collider under its
		/// full rotation, so a box turned 45 degrees about Y keeps its unrotated extents here but
		/// gets wider bounds in Unity.
		/// </summary>
		internal override Bounds ComputeBounds()
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + new Vector3(s.x * centerValue.x, s.y * centerValue.y, s.z * centerValue.z);
			return new Bounds(c, Abs(new Vector3(s.x * sizeValue.x, s.y * sizeValue.y, s.z * sizeValue.z)));
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFrom(original, map);
			centerValue = ((BoxCollider)original).centerValue;
			sizeValue = ((BoxCollider)original).sizeValue;
		}
	}

	public class SphereCollider : Collider
	{
		Vector3 centerValue = Vector3.zero;
		float radiusValue = 0.5f;

		public Vector3 center { get { return centerValue; } set { centerValue = value; } }
		public float radius { get { return radiusValue; } set { radiusValue = value; } }

		internal override Bounds ComputeBounds()
		{
			Vector3 s = transform.lossyScale;
			Vector3 a = Abs(s);
			float r = Math.Abs(radiusValue) * Math.Max(a.x, Math.Max(a.y, a.z));
			// As with the box, this stub scales the center offset but does not rotate it, while
			// Unity moves it by the full transform. Scaling the radius by the largest absolute
			// scale axis matches Unity.
			Vector3 c = transform.position + new Vector3(s.x * centerValue.x, s.y * centerValue.y, s.z * centerValue.z);
			return new Bounds(c, new Vector3(r * 2, r * 2, r * 2));
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFrom(original, map);
			centerValue = ((SphereCollider)original).centerValue;
			radiusValue = ((SphereCollider)original).radiusValue;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public RigidbodyConstraints constraints { get; set; }
		/// <summary>
		/// Interpolation, angularDrag and mass are only stored in this stub, and PhysicsWorld never
		/// reads them. Unity uses interpolation to smooth rendered motion between steps and uses
		/// mass when bodies collide.
		/// </summary>
		public RigidbodyInterpolation interpolation { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			Rigidbody r = (Rigidbody)original;
			velocity = r.velocity;
			mass = r.mass;
			drag = r.drag;
			angularDrag = r.angularDrag;
			constraints = r.constraints;
			interpolation = r.interpolation;
			isKinematic = r.isKinematic;
			useGravity = r.useGravity;
		}
	}

	/// <summary>The per-frame simulation: falling, pushing out, trigger pairs.</summary>
	internal static class PhysicsWorld
	{
		sealed class Pair
		{
			internal Collider a;
			internal Collider b;
		}

		const float Skin = 1e-4f;
		static Dictionary<(long, long), Pair> current = new Dictionary<(long, long), Pair>();

		internal static void Reset()
		{
			current.Clear();
			Physics.Reset();
		}

		/// <summary>
		/// This stub simulates only gravity, drag, axis-aligned push-out of the moving body and
		/// trigger messages. Unlike Unity, there is no rotation, no response in the other body and
		/// no OnCollisionEnter, OnCollisionStay or OnCollisionExit messages.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Collider> live = new List<Collider>();
			foreach (Collider c in Engine.colliders)
				if (c.Live)
					live.Add(c);
			Dictionary<Collider, Rigidbody> bodyOf = new Dictionary<Collider, Rigidbody>(ReferenceEqualityComparer.Instance);
			foreach (Collider c in live)
				bodyOf[c] = c.attachedRigidbody;

			foreach (Rigidbody rb in Engine.rigidbodies.ToArray())
			{
				if (rb.destroyed || rb.isKinematic || rb.gameObject == null || !rb.gameObject.activeInHierarchy)
					continue;
				Move(rb, dt, live, bodyOf);
			}
			Triggers(live, bodyOf);
		}

		static void Move(Rigidbody rb, float dt, List<Collider> live, Dictionary<Collider, Rigidbody> bodyOf)
		{
			RigidbodyConstraints k = rb.constraints;
			bool[] frozen = new bool[]
			{
				(k & RigidbodyConstraints.FreezePositionX) != 0,
				(k & RigidbodyConstraints.FreezePositionY) != 0,
				(k & RigidbodyConstraints.FreezePositionZ) != 0
			};
			Vector3 v = rb.velocity;
			if (rb.useGravity)
				v += Physics.gravity * dt;
			if (rb.drag > 0)
				v *= Math.Max(0f, 1f - rb.drag * dt);
			if (frozen[0])
				v.x = 0;
			if (frozen[1])
				v.y = 0;
			if (frozen[2])
				v.z = 0;
			Transform t = rb.transform;
			t.position = t.position + v * dt;

			List<Collider> own = new List<Collider>();
			foreach (Collider c in live)
				if (!c.isTrigger && ReferenceEquals(bodyOf[c], rb))
					own.Add(c);
			for (int pass = 0; pass < 4 && own.Count > 0; pass++)
			{
				bool pushed = false;
				foreach (Collider a in own)
				{
					foreach (Collider b in live)
					{
						if (b.isTrigger || ReferenceEquals(bodyOf[b], rb) || ReferenceEquals(b.gameObject, a.gameObject))
							continue;
						if (Physics.Ignores(a.gameObject.layer, b.gameObject.layer))
							continue;
						Bounds ba = a.bounds;
						Bounds bb = b.bounds;
						Vector3 amin = ba.min, amax = ba.max, bmin = bb.min, bmax = bb.max;
						float[] up = { bmax.x - amin.x, bmax.y - amin.y, bmax.z - amin.z };
						float[] down = { amax.x - bmin.x, amax.y - bmin.y, amax.z - bmin.z };
						bool overlap = true;
						for (int i = 0; i < 3; i++)
							if (up[i] <= Skin || down[i] <= Skin)
								overlap = false;
						if (!overlap)
							continue;
						int axis = -1;
						float amount = 0;
						for (int i = 0; i < 3; i++)
						{
							if (frozen[i])
								continue;
							float m = up[i] < down[i] ? up[i] : -down[i];
							if (axis < 0 || Math.Abs(m) < Math.Abs(amount))
							{
								axis = i;
								amount = m;
							}
						}
						if (axis < 0)
							continue;
						Vector3 push = Vector3.zero;
						if (axis == 0)
							push.x = amount;
						else if (axis == 1)
							push.y = amount;
						else
							push.z = amount;
						t.position = t.position + push;
						float along = axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
						if (along * amount < 0)
						{
							if (axis == 0)
								v.x = 0;
							else if (axis == 1)
								v.y = 0;
							else
								v.z = 0;
						}
						pushed = true;
					}
				}
				if (!pushed)
					break;
			}
			rb.velocity = v;
		}

		static void Triggers(List<Collider> live, Dictionary<Collider, Rigidbody> bodyOf)
		{
			Dictionary<(long, long), Pair> next = new Dictionary<(long, long), Pair>();
			// only pairs with a body on at least one side and a trigger on at least one side matter
			int n = live.Count;
			Bounds[] bounds = new Bounds[n];
			bool anyTrigger = false;
			for (int i = 0; i < n; i++)
			{
				bounds[i] = live[i].bounds;
				anyTrigger |= live[i].isTrigger;
			}
			for (int i = 0; i < n && anyTrigger; i++)
			{
				Collider a = live[i];
				Rigidbody ra = bodyOf[a];
				if (ra == null)
					continue;
				for (int j = 0; j < n; j++)
				{
					Collider b = live[j];
					Rigidbody rbb = bodyOf[b];
					if (j == i || (!a.isTrigger && !b.isTrigger) || (rbb != null && j < i) || ReferenceEquals(ra, rbb))
						continue;
					if (Physics.Ignores(a.gameObject.layer, b.gameObject.layer) || !bounds[i].Intersects(bounds[j]))
						continue;
					Collider first = a.order < b.order ? a : b;
					Collider second = ReferenceEquals(first, a) ? b : a;
					next[(first.order, second.order)] = new Pair { a = first, b = second };
				}
			}
			List<Pair> exits = new List<Pair>();
			// as Unity 4, a pair whose collider was destroyed, disabled or deactivated gets no exit
			foreach (KeyValuePair<(long, long), Pair> old in current)
				if (!next.ContainsKey(old.Key) && live.Contains(old.Value.a) && live.Contains(old.Value.b))
					exits.Add(old.Value);
			Dictionary<(long, long), Pair> previous = current;
			current = next;
			foreach (KeyValuePair<(long, long), Pair> pair in next)
			{
				string message = previous.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(pair.Value.a, pair.Value.b, message);
				Send(pair.Value.b, pair.Value.a, message);
			}
			foreach (Pair pair in exits)
			{
				Send(pair.a, pair.b, "OnTriggerExit");
				Send(pair.b, pair.a, "OnTriggerExit");
			}
		}

		/// <summary>Sends a trigger message to every behaviour of the collider's object and of its Rigidbody's object.</summary>
		static void Send(Collider to, Collider other, string message)
		{
			if (to.destroyed || to.gameObject == null || to.gameObject.destroyed)
				return;
			SendTo(to.gameObject, other, message);
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && !ReferenceEquals(rb.gameObject, to.gameObject))
				SendTo(rb.gameObject, other, message);
		}

		static void SendTo(GameObject go, Collider other, string message)
		{
			if (go.destroyed || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb is null || mb.destroyed)
					continue;
				foreach (MethodInfo m in ScriptInfo.Get(mb.GetType()).Methods(message))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(typeof(Collider)) || ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(other))
					{
						Engine.Call(mb, m, new object[] { other });
						break;
					}
					if (ps.Length == 0)
					{
						Engine.Call(mb, m, null);
						break;
					}
				}
			}
		}
	}
}

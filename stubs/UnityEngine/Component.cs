// A plain stand-in for Unity's Component and Behaviour (shortcuts, look-ups, messages), not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		internal long order;
		internal bool awoken;
		internal bool awakeQueued;

		/// <summary>
		/// Ownership comes from whatever object is being built at that moment, while Unity gives a
		/// component its object only through AddComponent.
		/// </summary>
		public Component() { owner = Engine.constructing; }
		internal override string GetName() { return owner is null ? objectName : owner.objectName; }

		internal override void SetName(string value)
		{
			if (owner is null)
				objectName = value ?? "";
			else
				owner.name = value;
		}

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner is null ? null : owner.transformComponent; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : Component
		{
			return owner is null ? null : owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return owner is null ? null : owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return owner is null ? new T[0] : owner.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName)
		{
			Engine.SendMessage(owner, methodName, null, false, SendMessageOptions.RequireReceiver, false);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.SendMessage(owner, methodName, value, true, SendMessageOptions.RequireReceiver, false);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(owner, methodName, value, true, options, false);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.SendMessage(owner, methodName, null, false, options, false);
		}

		public void SendMessageUpwards(string methodName)
		{
			Engine.SendMessage(owner, methodName, null, false, SendMessageOptions.RequireReceiver, true);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			Engine.SendMessage(owner, methodName, value, true, SendMessageOptions.RequireReceiver, true);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(owner, methodName, value, true, options, true);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			Engine.SendMessage(owner, methodName, null, false, options, true);
		}

		/// <summary>Called once when the component first wakes up on an active scene object.</summary>
		internal virtual void EngineAwake()
		{
		}

		/// <summary>Copies the state of the same kind of component (Instantiate); map holds original-to-copy pairs.</summary>
		internal virtual void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		internal override void CopyFrom(Component original, Dictionary<Object, Object> map) { isEnabled = ((Behaviour)original).isEnabled; }
	}
}

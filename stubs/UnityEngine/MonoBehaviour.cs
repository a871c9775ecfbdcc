// A plain stand-in for Unity's MonoBehaviour with its invokes and coroutines, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		bool guiLayout = true;

		public bool useGUILayout { get { return guiLayout; } set { guiLayout = value; } }
		public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time); }
		public bool IsInvoking(string methodName) { return Scheduler.IsInvoking(this, methodName); }
		public void CancelInvoke() { Scheduler.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null || destroyed)
				return null;
			if (gameObject == null || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Scheduler.Start(this, routine);
		}

		internal override void EngineAwake()
		{
			ScriptInfo info = ScriptInfo.Get(GetType());
			if (info.awake != null)
				Engine.Call(this, info.awake, null);
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFrom(original, map);
			guiLayout = ((MonoBehaviour)original).guiLayout;
			Cloner.CopyFields(original, this, map);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal double waitUntil;
		internal bool done;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame
	{
		public WaitForEndOfFrame()
		{
		}
	}

	public class AsyncOperation
	{
		internal bool done;

		internal AsyncOperation()
		{
		}

		public bool isDone { get { return done; } }
		/// <summary>
		/// In this stub progress is only ever 0 or 1 and jumps when done is set, unlike Unity,
		/// where progress rises through values in between while the operation runs.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
	}

	/// <summary>Invokes and coroutines of all behaviours.</summary>
	internal static class Scheduler
	{
		sealed class PendingInvoke
		{
			internal MonoBehaviour target;
			internal string method;
			internal double due;
			internal long seq;
		}

		const double Epsilon = 1e-5;
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static long invokeSeq;
		static bool inEndOfFrame;

		internal static void Reset()
		{
			invokes.Clear();
			coroutines.Clear();
			invokeSeq = 0;
			inEndOfFrame = false;
		}

		internal static void Compact()
		{
			invokes.RemoveAll(i => i.target.destroyed);
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour target, string method, float delay)
		{
			if (target.destroyed)
				return;
			invokes.Add(new PendingInvoke { target = target, method = method, due = Time.exactTime + delay, seq = ++invokeSeq });
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			foreach (PendingInvoke i in invokes)
				if (ReferenceEquals(i.target, target) && i.method == method)
					return true;
			return false;
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));
		}

		internal static void RunInvokes()
		{
			if (invokes.Count == 0)
				return;
			double now = Time.exactTime + Epsilon;
			List<PendingInvoke> due = invokes.FindAll(i => i.due <= now);
			if (due.Count == 0)
				return;
			due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
			foreach (PendingInvoke i in due)
			{
				if (!invokes.Remove(i))
					continue; // cancelled meanwhile
				if (i.target.destroyed)
					continue;
				MethodInfo m = null;
				foreach (MethodInfo candidate in ScriptInfo.Get(i.target.GetType()).Methods(i.method))
					if (candidate.GetParameters().Length == 0)
					{
						m = candidate;
						break;
					}
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
					continue;
				}
				Engine.Call(i.target, m, null);
			}
		}

		// ---- coroutines ----

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (true)
			{
				if (co.owner.destroyed)
				{
					co.done = true;
					return;
				}
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Engine.LogException(e);
					co.done = true;
					return;
				}
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						co.done = true;
						co.wait = null;
						return;
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					co.stack.Push((IEnumerator)yielded);
					continue;
				}
				co.wait = yielded;
				co.waitFrame = Engine.frame;
				if (yielded is WaitForEndOfFrame && inEndOfFrame)
					co.waitFrame = Engine.frame + 1;
				if (yielded is WaitForSeconds)
					co.waitUntil = Time.exactTime + ((WaitForSeconds)yielded).seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame)
				return endOfFrame && Engine.frame >= co.waitFrame;
			if (endOfFrame)
				return false;
			if (w is WaitForSeconds)
				return Engine.frame > co.waitFrame && Time.exactTime + Epsilon >= co.waitUntil;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).done && Engine.frame > co.waitFrame;
			if (w is Coroutine)
				return ((Coroutine)w).done;
			return Engine.frame > co.waitFrame;
		}

		internal static void RunCoroutines(bool endOfFrame)
		{
			if (coroutines.Count == 0)
				return;
			inEndOfFrame = endOfFrame;
			try
			{
				foreach (Coroutine co in coroutines.ToArray())
				{
					if (co.done)
						continue;
					if (co.owner.destroyed)
					{
						co.done = true;
						continue;
					}
					if (Ready(co, endOfFrame))
						Advance(co);
				}
			}
			finally
			{
				inEndOfFrame = false;
			}
			coroutines.RemoveAll(c => c.done);
		}
	}
}

// Stand-in for Unity's Component, Behaviour and MonoBehaviour: not the real engine; a plain
// stand-in for running the game's scripts off the engine. Coroutines, Invoke and SendMessage
// work as in Unity; the frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		/// <summary>
		/// A message that no behaviour on the object has is skipped silently in this stub, while
		/// Unity's SendMessage, whose default is RequireReceiver, logs an error.
		/// </summary>
		public void SendMessage(string methodName) { go.SendMessage(methodName, null); }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set { if (value != enabledValue) { enabledValue = value; Engine.EnabledChanged(this); } }
		}
		public bool isActiveAndEnabled { get { return enabledValue && go != null && go.activeInHierarchy; } }
	}

	public sealed class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int steppedFrame = -1;
		internal double wakeAt;
		internal Coroutine waitFor;
		internal Coroutine(IEnumerator routine) { stack.Push(routine); }

		// Runs the routine to its next yield, as Unity does at StartCoroutine and each time it is due.
		internal void Step()
		{
			steppedFrame = Engine.frameCount; waitFor = null; wakeAt = 0;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Engine.Error(e); done = true; return; }
				if (!more) { stack.Pop(); if (stack.Count == 0) done = true; continue; }
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) wakeAt = Engine.now + ((WaitForSeconds)y).seconds - 1e-6;
				else if (y is Coroutine) waitFor = (Coroutine)y;
				return;
			}
		}

		internal bool Due { get { return !done && steppedFrame != Engine.frameCount && Engine.now >= wakeAt && (waitFor == null || waitFor.done); } }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Console.Error.WriteLine("[Error] Coroutine couldn't be started because the game object '" + go.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(routine);
			coroutines.Add(c);
			c.Step();
			if (c.done) coroutines.Remove(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, at = Engine.now + Math.Max(time, 0f) - 1e-6, rate = repeatRate });
		}
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == (object)this && i.method == methodName); }
	}
}

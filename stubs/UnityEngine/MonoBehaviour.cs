// Stand-in for the Unity engine (UnityEngine.dll): scripts and coroutines. A coroutine runs to its
// first yield at once, then resumes after Update of a later frame, when what it waits for is done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine, null);
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			Coroutine coroutine = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
			coroutine.methodName = methodName;
			return coroutine;
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate : YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		/// <summary>
		/// The progress here is made up from the frame count, unlike Unity, where it reports real
		/// loading. It climbs to 0.9 over four frames and is 1 only once done; two frames after
		/// creation, for example, it is 0.9 * 0.5 = 0.45.
		/// </summary>
		public float progress { get { return done ? 1f : 0.9f * Mathf.Clamp01((Time.frameCount - startFrame) / 4f); } }
		public bool isDone { get { return done; } }
		internal int startFrame = Time.frameCount;
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal string methodName;
		object waitingFor;
		float resumeTime;
		int resumeFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		internal bool Ready()
		{
			if (Time.frameCount < resumeFrame) return false;
			if (waitingFor is WaitForSeconds) return Time.time >= resumeTime - 0.0001f;
			if (waitingFor is Coroutine c) return c.done;
			if (waitingFor is AsyncOperation op) return op.isDone;
			if (waitingFor is WWW www) return www.isDone;
			// WaitForFixedUpdate, WaitForEndOfFrame and any other value reach this line, so they
			// resume in the next frame. Unity resumes them after the physics step, or at the end
			// of the same frame.
			return true;
		}

		internal void Step()
		{
			if (done) return;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more)
			{
				Stop();
				foreach (Coroutine waiter in waiters) if (!waiter.done && !waiter.owner.destroyed) waiter.Step();
				return;
			}
			waitingFor = routine.Current;
			resumeFrame = Time.frameCount + 1;
			if (waitingFor is WaitForSeconds wait) resumeTime = Time.time + wait.seconds;
			if (waitingFor is Coroutine child && !child.done) child.waiters.Add(this);
		}
		/// <summary>Coroutines waiting on this one resume as soon as it ends, in the same frame.</summary>
		readonly List<Coroutine> waiters = new List<Coroutine>();
	}
}

// Stand-in for the Unity engine's coroutine and yield instruction types (Coroutine, WaitForSeconds, WaitUntil, AsyncOperation ...).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		double m_until = -1;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				// The wait counts on Time.s_unscaledTime and ends within EngineHost.TimeEpsilon of
				// the target. Unity's class counts on real time since startup.
				if (m_until < 0) m_until = Time.s_unscaledTime + waitTime;
				if (Time.s_unscaledTime + EngineHost.TimeEpsilon < m_until) return true;
				m_until = -1;
				return false;
			}
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_predicate;
		public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return !m_predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_predicate;
		public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return m_predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal float m_progress;
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_done ? 1f : m_progress; } }
		public int priority { get; set; }
		/// <summary>
		/// Complete ignores this flag. In Unity, false holds a scene load at progress 0.9 until the
		/// flag is set true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		/// <summary>
		/// Handlers added after Complete are never called here, unlike Unity, which invokes a
		/// handler registered on a finished operation at once.
		/// </summary>
		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			m_done = true;
			m_progress = 1f;
			completed?.Invoke(this);
		}
	}

	// A running coroutine: a stack of enumerators (nested IEnumerators run inside) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		internal readonly string m_methodName;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal bool m_endOfFrame;
		int m_minFrame;
		double m_resumeAt = double.NegativeInfinity;
		Coroutine m_waitCoroutine;
		AsyncOperation m_waitOperation;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
		{
			m_owner = owner;
			m_root = root;
			m_methodName = methodName;
			m_stack.Push(root);
		}

		internal bool Ready
		{
			get
			{
				if (m_done || Time.frameCount < m_minFrame) return false;
				if (Time.s_time + EngineHost.TimeEpsilon < m_resumeAt) return false;
				if (m_waitCoroutine != null && !m_waitCoroutine.m_done) return false;
				if (m_waitOperation != null && !m_waitOperation.isDone) return false;
				return true;
			}
		}

		internal void Stop() { m_done = true; m_stack.Clear(); }

		internal void Step()
		{
			m_endOfFrame = false;
			m_resumeAt = double.NegativeInfinity;
			m_waitCoroutine = null;
			m_waitOperation = null;
			while (!m_done)
			{
				if (m_stack.Count == 0) { m_done = true; return; }
				IEnumerator e = m_stack.Peek();
				bool moved;
				try { moved = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex, m_owner); Stop(); return; }
				if (m_done) return;
				if (!moved) { m_stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { m_stack.Push(nested); continue; }
				m_minFrame = Time.frameCount + 1;
				if (y is WaitForSeconds w) m_resumeAt = Time.s_time + w.m_Seconds;
				else if (y is WaitForEndOfFrame) { m_endOfFrame = true; m_minFrame = EngineHost.InEndOfFrame ? Time.frameCount + 1 : Time.frameCount; }
				else if (y is Coroutine c) m_waitCoroutine = c;
				else if (y is AsyncOperation op) m_waitOperation = op;
				return;
			}
		}
	}
}

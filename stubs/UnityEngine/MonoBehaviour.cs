// Stand-in for the Unity engine's MonoBehaviour: the script base with coroutines and Invoke; the host drives its lifecycle.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_enableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = EngineHost.CallByName(this, methodName, value) as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Begin(routine, methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (routine == null) throw new System.NullReferenceException("routine is null");
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine, methodName);
			EngineHost.AddCoroutine(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, c => c.m_root == routine); }
		public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.m_methodName == methodName); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvokes(this, methodName); }
		public bool IsInvoking() { return EngineHost.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }
	}
}

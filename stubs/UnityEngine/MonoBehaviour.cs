// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts. The engine loop (EngineHost) sends the messages;
// here are coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledState;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine); }

		// In Unity this stops only coroutines started by their name, and none is started so here.
		public void StopCoroutine(string methodName) { }

		public void StopAllCoroutines() { EngineHost.StopRoutines(this); }

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
	}
}

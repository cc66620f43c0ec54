// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts. The engine loop (EngineHost) sends the messages;
// here are coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledState;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine); }

		// Started by the name of the script's coroutine method, so that StopCoroutine(name) can stop it.
		public Coroutine StartCoroutine(string methodName)
		{
			Coroutine c = StartCoroutine((IEnumerator)EngineHost.Methods(GetType(), methodName)[0].Invoke(this, null));
			if (c != null)
				c.name = methodName;
			return c;
		}

		// Stops only coroutines started by that name, as in Unity.
		public void StopCoroutine(string methodName) { EngineHost.StopRoutines(this, methodName); }

		public void StopAllCoroutines() { EngineHost.StopRoutines(this); }

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
	}
}

// Stand-in for Unity's yield instructions: what a coroutine may wait on (EngineHost resumes it when the wait is over).
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool keepWaiting { get { return false; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal object wait;
		internal int waitFrame, stamp;
		internal double waitUntil;

		internal override bool keepWaiting { get { return !done; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		internal override bool keepWaiting { get { return !isDone; } }
	}
}

/*
 * Runs an enumerator as a coroutine on a MonoBehaviour host so that outside code can start, pause,
 * resume and stop it. Start launches CallWrapper, tagged with the current value of a counter. The
 * wrapper advances the inner enumerator once per step and idles while paused. It exits when the
 * state becomes Stopped, when a newer Start has moved the counter on, or when the enumerator runs
 * out.
 */
using UnityEngine;

using System.Collections;

namespace UnityEngine.Cloud.Analytics
{
    internal class CoroutineHandler
    {
        internal enum CoroutineState
        {
            Stopped,
            Running,
            Paused,
        }

        private MonoBehaviour m_CoroutineHost;
        private IEnumerator m_Coroutine;
        private CoroutineState m_State;
        /// <summary>
        /// Generation counter raised by each fresh Start; a wrapper keeps running only while its
        /// captured value still matches.
        /// </summary>
        private int m_Wrapper;

        public CoroutineHandler(IEnumerator c, MonoBehaviour coroutineHost)
        {
            m_Coroutine = c;
            m_CoroutineHost = coroutineHost;
        }

        public void Start()
        {
            Logger.Log(LogType.Log, "<<<< Handler Start >>>>");
            // Only a stopped handler starts a new wrapper. A paused one just resumes, which avoids
            // running two loops over the same enumerator; a wrapper left over from a stop ends at its
            // next step, since only the newest one runs.
            if (m_State == CoroutineState.Stopped)
            {
                m_State = CoroutineState.Running;
                m_Wrapper++;
                m_CoroutineHost.StartCoroutine(CallWrapper());
            }
            else
            {
                m_State = CoroutineState.Running;
            }
        }

        public void Pause()
        {
            Logger.Log(LogType.Log, "<<<< Handler Pause >>>>");
            if (m_State == CoroutineState.Running)
            {
                m_State = CoroutineState.Paused;
            }
        }

        public void Stop()
        {
            Logger.Log(LogType.Log, "<<<< Handler Stop >>>>");
            m_State = CoroutineState.Stopped;
        }

        public CoroutineState state
        {
            get
            {
                return m_State;
            }
        }

        IEnumerator CallWrapper()
        {
            int wrapper = m_Wrapper;
            // StartCoroutine runs the wrapper up to its first yield at once, so this yield puts
            // the first MoveNext of the inner enumerator on a later frame.
            yield return null;

            IEnumerator coroutine = m_Coroutine;
            while (m_State != CoroutineState.Stopped && wrapper == m_Wrapper)
            {
                if (m_State == CoroutineState.Paused)
                {
                    yield return null;
                }
                else if (coroutine != null && coroutine.MoveNext())
                {
                    // Passing the inner enumerator's yielded value on lets Unity honour it, so a
                    // yielded wait instruction delays this wrapper too.
                    yield return coroutine.Current;
                }
                else
                {
                    // A null or finished enumerator marks the handler Stopped, so the next Start
                    // creates a new wrapper instead of only flipping the state.
                    m_State = CoroutineState.Stopped;
                }
            }
        }
    }
}

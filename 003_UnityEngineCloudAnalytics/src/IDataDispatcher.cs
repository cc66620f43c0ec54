/*
 * Contract for a dispatcher that takes a session config and data producer, then starts, pauses,
 * resumes and stops.
 */
using UnityEngine;

using UnityEngine.Cloud.Analytics;

namespace UnityEngine.Cloud.Analytics
{
    internal interface IDataDispatcher
    {
        void Initialize(ISessionConfig sessionConfig, IDataProducer dataProducer);
        void Start();
        void Stop();
        void Pause();
        void Resume();
    }
}

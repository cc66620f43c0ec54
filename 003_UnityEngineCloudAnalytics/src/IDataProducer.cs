/*
 * Contract for a source of batched event data that reports counts, hands out text blocks and is
 * told when each block is consumed.
 */
using UnityEngine;


namespace UnityEngine.Cloud.Analytics
{
    internal interface IDataProducer
    {
        int GetTotalNumbOfEvents();
        bool ShouldWaitForGroupedData();
        /// <summary>
        /// The counts returned through the out parameters match the parameters of
        /// OnDataBlockConsumed, so a caller can report back exactly what it took.
        /// </summary>
        string GetDataBlock(int requestedNumbOfEvents, out int numbOfEvents, out int numbOfHighPriority);
        void OnDataBlockConsumed(int numbOfEvents, int numbOfHighPriority);
    }
}

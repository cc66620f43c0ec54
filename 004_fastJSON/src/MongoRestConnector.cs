/*
 * Declares an empty sealed MonoBehaviour with no members of its own.
 */
using UnityEngine;

public sealed class MongoRestConnector : MonoBehaviour
{
}

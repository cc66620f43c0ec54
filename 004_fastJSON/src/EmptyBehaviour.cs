using UnityEngine;

/// <summary>
/// Does nothing itself; hosts coroutines on an object of its own.
/// </summary>
public class EmptyBehaviour : MonoBehaviour {
}

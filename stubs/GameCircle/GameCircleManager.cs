// Stand-in for Amazon GameCircle's GameCircleManager, the plug-in's callback component; the stand-in's calls answer
// without it.
using UnityEngine;

public class GameCircleManager : MonoBehaviour
{
}

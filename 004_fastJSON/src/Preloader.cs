/*
 * A Unity component whose Awake callback does no work.
 */
using UnityEngine;

public class Preloader : MonoBehaviour
{
	void Awake()
	{
	}
}

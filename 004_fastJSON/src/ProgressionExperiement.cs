/*
 * Leaves the object active at Start only if experimentProgressionOrder equals valueForActive.
 */
using System;

using UnityEngine;
using Object = UnityEngine.Object;

public class ProgressionExperiement : MonoBehaviour {

	public int valueForActive;
	
	void Start () 
	{
        this.gameObject.SetActive(PlayerData.i.experimentProgressionOrder == valueForActive);
	}

}

/*
 * Base ad network component that reports ready once a subclass sets initialized.
 */
using UnityEngine;

public class AdNetwork : MonoBehaviour, IAdNetwork {

	protected bool initialized = false;

	public virtual bool IsReady(){
		return initialized;
	}
}

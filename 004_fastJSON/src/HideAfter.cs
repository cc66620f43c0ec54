/*
 * Deactivates its GameObject delay seconds after Awake, then optionally destroys this component
 * and/or the GameObject.
 */
using System;
using UnityEngine;

public class HideAfter : MonoBehaviour
{
	public float delay;

	private float timer;

	public bool deleteComponent;

	public bool deleteGameObject;

	private void Awake()
	{
		// Delay is read only here, so changing it later has no effect.
		this.timer = this.delay;
	}

	private void Update()
	{
		this.timer -= Time.deltaTime;
		if (this.timer <= 0f)
		{
			base.gameObject.SetActive(false);
			if (this.deleteComponent)
			{
				UnityEngine.Object.Destroy(this);
			}
			if (this.deleteGameObject)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}
}

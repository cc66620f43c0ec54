/*
 * Counts down from deleteAfter once Init copies it into timer, then detaches the object from its
 * parent and hands it to the object pool, optionally destroying this component.
 */
using System;
using UnityEngine;

public class ExpireObject : MonoBehaviour
{
	public float deleteAfter;

	public float timer;

	public bool deleteComponent;

	public void Init()
	{
		this.timer = this.deleteAfter;
	}

	private void Update()
	{
		this.timer -= Time.deltaTime;
		if (this.timer <= 0f)
		{
			if (base.transform.parent != null)
			{
				base.transform.parent = null;
			}
			ObjectPool.instance.PoolObject(base.gameObject);
			if (this.deleteComponent)
			{
				UnityEngine.Object.Destroy(this);
			}
		}
	}

	public void ExpireNow()
	{
		this.timer = 0f;
	}
}

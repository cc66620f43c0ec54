using UnityEngine;

/// <summary>
/// A pooled coin: pops out at start (or flies to end), then flies to the coin display, where its
/// value is credited.
/// </summary>
public class CoinPickup : MonoBehaviour
{
	int value;
	Vector3 from;
	Vector3 to;
	float animTime;
	float timer;
	bool flyingToDisplay;

	public void Init(int value, Vector3 start, float animTime)
	{
		Init(value, start, start, animTime);
	}

	public void Init(int value, Vector3 start, Vector3 end, float animTime)
	{
		this.value = value;
		this.animTime = animTime;
		from = start;
		to = end;
		timer = 0f;
		flyingToDisplay = false;
		transform.position = start;
	}

	void Update()
	{
		timer += Time.deltaTime;
		float t = animTime > 0f ? Mathf.Min(1f, timer / animTime) : 1f;
		transform.position = Vector3.Lerp(from, to, t);
		if (t < 1f)
			return;

		if (!flyingToDisplay)
		{
			flyingToDisplay = true;
			from = to;
			to = ScoreUIManager.GetCoinDisplayPosition();
			to.z = from.z;
			timer = 0f;
			return;
		}

		PlayerData.i.AddCash(value, false);
		SolvaRaAudioManager.PlayCoinSound();
		ObjectPool.instance.PoolObject(gameObject);
	}
}

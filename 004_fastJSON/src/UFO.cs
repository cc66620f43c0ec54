using UnityEngine;

/// <summary>
/// The UFO power: called in, it flies from its parking place off screen to the middle, can be
/// dragged around for stayTime seconds and then flies back. Its child "beam" is a trigger tagged
/// "ufo" (cars react to it themselves).
/// </summary>
public class UFO : MonoBehaviour
{
	public static UFO i;

	// impulse per unit of distance that pulls wrecks to the beam centre
	public const float MAGNET_POWER = 0.1f;

	public float stayTime = 10f;
	public float speed = 8f;

	Transform beam;
	Vector3 parkPosition;
	Vector3 target;
	float timeLeft;
	bool onScreen;

	void Awake()
	{
		i = this;
		parkPosition = transform.position;
		target = parkPosition;
		beam = transform.Find("beam");
	}

	public void CallIn()
	{
		onScreen = true;
		timeLeft = stayTime;
		target = new Vector3(0f, 0f, parkPosition.z);
		SolvaRaAudioManager.PlayUFOFlying();
	}

	public void MoveToLocation(Vector3 position)
	{
		if (timeLeft > 0f)
			target = new Vector3(position.x, position.y, parkPosition.z);
	}

	public bool StillOnScreen()
	{
		return onScreen;
	}

	void Update()
	{
		if (!onScreen || SceneGameManager.simulationPaused)
			return;

		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0f)
			target = parkPosition;

		Vector3 toTarget = target - transform.position;
		float step = speed * Time.deltaTime;
		transform.position = toTarget.magnitude <= step ? target : transform.position + toTarget.normalized * step;

		if (timeLeft <= 0f && transform.position == parkPosition)
			onScreen = false;
	}

	public static Vector3 GetBodyCenter()
	{
		return i.transform.position;
	}

	public static Vector3 GetBeamCenter()
	{
		return i.beam != null ? i.beam.position : i.transform.position;
	}
}

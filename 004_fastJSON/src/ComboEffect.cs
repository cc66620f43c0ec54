using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts events (explosions, saves) that follow each other within comboTime. When a streak of at
/// least minEvents lapses, onComboCompleted gets its level: 1 at minEvents, +1 per further event.
/// Found by its object's name.
/// </summary>
public class ComboEffect : MonoBehaviour
{
	public delegate void ComboCompletedDelegate(int level);

	static Dictionary<string, ComboEffect> combos = new Dictionary<string, ComboEffect>();

	public float comboTime = 1.5f;
	public int minEvents = 3;
	public ComboCompletedDelegate onComboCompleted;
	public int eventCount;

	float timer;

	void Awake()
	{
		combos[name] = this;
	}

	void OnDestroy()
	{
		ComboEffect c;
		if (combos.TryGetValue(name, out c) && c == this)
			combos.Remove(name);
	}

	public static ComboEffect GetByName(string comboName)
	{
		ComboEffect c;
		combos.TryGetValue(comboName, out c);
		return c;
	}

	public void OnComboEvent()
	{
		eventCount++;
		timer = comboTime;
	}

	void Update()
	{
		if (eventCount == 0 || SceneGameManager.simulationPaused)
			return;

		timer -= Time.deltaTime;
		if (timer > 0f)
			return;

		int level = eventCount - minEvents + 1;
		eventCount = 0;
		if (level > 0 && onComboCompleted != null)
			onComboCompleted(level);
	}

	public Vector3 GetPosition()
	{
		return transform.position;
	}
}

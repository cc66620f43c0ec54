using UnityEngine;

/// <summary>
/// A light on a road segment: while red, cars at the fork before it take another branch.
/// </summary>
public class TrafficLightData : MonoBehaviour
{
	public enum State {
		Red,
		Green
	}

	public RoadSegment segment;
	public State state = State.Green;

	void Awake()
	{
		if (segment != null)
			segment.trafficLight = this;
	}

	void Start()
	{
		UpdateSprite();
	}

	public RoadSegment GetSegment()
	{
		return segment;
	}

	// frame 0 is red, 1 green
	public void UpdateSprite()
	{
		PackedSprite sprite = GetComponent<PackedSprite>();
		if (sprite != null)
			sprite.SetFrame(0, (int)state);
	}
}

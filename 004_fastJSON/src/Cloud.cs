/*
 * Drifts a cloud to the left at a random 20 to 39 units per second, from a random start position
 * and scale. Once it passes x -800 it jumps 1700 to 1799 units to the right and comes back in.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {

	Transform _transform;
	public Cloud() {}

	const float SCREEN_WIDTH_HALF = 800f;
	float _speed;

	void Start()
	{
		_transform = transform;

		_speed = - Random.Range(20, 40);
		_transform.localPosition = new Vector3(Random.Range(-SCREEN_WIDTH_HALF, SCREEN_WIDTH_HALF), Random.Range(-200, 384), 0);
		_transform.localScale = _transform.localScale * Random.Range(0.4f, 0.8f);
	}

	void Update () {

		_transform.localPosition += new Vector3(_speed * Time.deltaTime, 0, 0);

		if (_transform.localPosition.x < -SCREEN_WIDTH_HALF) {
			_transform.localPosition += new Vector3( SCREEN_WIDTH_HALF*2 + Random.Range(100,200), 0, 0);
		}
	}
}

/*
 * Identifies a challenge by world and index. GetChallenge looks it up fresh each time, while the
 * field starts as ChallengeMaster.fakeChallenge.
 */
using UnityEngine;

public class SceneDataSpecification : MonoBehaviour {
	
	public Challenge challenge;
	
	public int index;
	public int world;
	
	void Awake () {
		challenge = ChallengeMaster.fakeChallenge;
	}
	
	void Start () {
		
	}
	
	void Update () {
	
	}
	
	public Challenge GetChallenge(){
		return ChallengeMaster.GetChallengesByWorld(world)[index];
	}
}

/*
 * Cow obstacle that is marked crashed at Start, so the base movement and speed code leave it
 * still. It cannot be followed or injected, and it explodes when it touches anything not tagged
 * cows or on its 21st tap. The base trigger hooks are overridden to do nothing.
 */
using UnityEngine;

public class Cow: BaseVehicle {
	int tapCount;
	
	public override void Init(RoadSegment segment, CarSpec data) {
        base.Init(segment, data);
	}

    void Start()
    {
        crashed = true;

        canBeFollowed = false;
    }

	public override bool CanInject() {
		return false;
	}

	void OnCollisionEnter(Collision theCollision) {
		if(theCollision.collider.tag == "cows") return;
		Debug.Log (gameObject.name + "toto: " + theCollision.gameObject.name);
		Explode();
	}

	void Explode() {
		Explosion.CreateExplosion(transform.position, 1f, 1f, 1f, gameObject.GetInstanceID());
		gameObject.SetActive(false);
	}

	public override void OnUFOBeamEnter() {
        
	}

	public override void OnUFOBeamExit() {
        
	}
	
	protected override void OnSpecialCharacter() {
		
	}

	protected override void OnCloseCall(Collider collider) {
		
	}

	protected override void AddSkidMarks() {
		
	}

    public override void Tap()
    {
        tapCount++;
		if(tapCount > 20) Explode();
    }
}

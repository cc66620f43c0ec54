/*
 * A special car type that plays a looping sound while it exists and ignores added damage and
 * position checks. It reads its tuning values from owned upgrade data. StaticGameInit must run
 * before Init or GetDiscount, because both index the shared specialValues array. Show queues an
 * injection, and StaticUpdate retries it on each call until the car factory accepts it.
 */
using UnityEngine;
public class Demonmobile : Car {
	public float explosionDelay = 1f;
	public float randomExplosionTimer;
	private static float[] specialValues;
	public Demonmobile(){
	}
	private static bool toBeShown = false;
	public override void Init (RoadSegment segment, CarData data){
		base.Init (segment, data);
		SolvaRaAudioManager.Play (SolvaRaAudioManager.ins.devilSong, 0.5f, true, true, false);
		randomExplosionTimer = explosionDelay;
		// The first upgrade value sizes the selection gizmo; the fallback array sets it to 1.
		this.selectGizmo.Show(Demonmobile.specialValues[0]);
		this.ChangeBodyLayer(LayerMask.NameToLayer("Creeps Body"));
	}
	public override void BeingDeleted ()
	{
		base.BeingDeleted ();
		SolvaRaAudioManager.Stop (SolvaRaAudioManager.ins.devilSong); 
	}
	public static void Show(){
		Demonmobile.toBeShown = true;
	}
	public static void StaticGameInit(){
		Demonmobile.specialValues = PowerData.GetOwnedPowerFromProgressionBySubId("upgrade-devil");
		if (Demonmobile.specialValues == null) {
			Demonmobile.specialValues = new float[] {
				1f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			};
		}
		Debug.Log (string.Concat(new object[]{
			"Devil Powers: ",
			Demonmobile.specialValues[0],
			" - ",
			Demonmobile.specialValues[1],
			" - ",
			Demonmobile.specialValues[2],
			" - ",
			Demonmobile.specialValues[3]
		}));
	}
	public static void StaticUpdate(){
		if (Demonmobile.toBeShown && CarFactory.injectCar (CarType.Demon, null)) {
			Demonmobile.toBeShown = false;
		}
	}
	public static void Reset(){
		Demonmobile.toBeShown = false;
	}
	protected override void AddDamage (float damageToAdd){
	}
	protected override void NotInExpectedPosition (){
	}
	/// <summary>
	/// The second upgrade value is truncated to an int, so it is 0 when the fallback array is in
	/// use.
	/// </summary>
	public static int GetDiscount(){
		return (int)Demonmobile.specialValues[1];
	}
}

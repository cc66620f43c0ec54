/*
 * Finds cars whose definitions report readyToCollect, collects each one and plays a reveal scene
 * for it. The static entry points go through the instance stored in Awake, so this component must
 * already be awake in a loaded scene. A reveal loads the CarReveal scene additively and polls each
 * frame until a NewCarAnimation exists. It then waits for that animation's isDone flag, moves to
 * the collector club if the animation asks, and destroys the animation object. showingCar stays
 * true for that whole span.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarUnlockManager : MonoBehaviour
{
	static CarUnlockManager ins;
	
	public static bool showingCar;
	
	void Awake()
	{
		ins = this;
		showingCar = false;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public static bool AnyCarUnlock()
	{
		IEnumerable<CarDefinition> allCars = CarDefinitionMaster.allCars;

		foreach (CarDefinition carDef in allCars)
		{
			if (carDef.readyToCollect)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public static IEnumerator  CheckForUnlocks(ISceneRoot currentRoot)
	{
		IEnumerable<CarDefinition> allCars = CarDefinitionMaster.allCars;
		
		// Ready cars are gathered into a list first and handed over whole. The coroutine returns
		// only after every car in the list has been shown.
		List<CarDefinition> willUnlock = new List<CarDefinition>();
		foreach (CarDefinition carDef in allCars)
		{
			if (carDef.readyToCollect)
			{
				Debug.Log("Car ready to collect: "+carDef.data.carId);
				willUnlock.Add(carDef);
			}
		}
		
		yield return ins.StartCoroutine( ins.ShowCollectedCars(willUnlock, currentRoot) );
	}
	
	public static void ForceUnlock(CarDefinition carDef, ISceneRoot currentRoot)
	{
		carDef.Collect();
		ins.StartCoroutine( ins.ShowCar(carDef, currentRoot));
	}
	
	IEnumerator ShowCollectedCars(List<CarDefinition> toCollect, ISceneRoot currentRoot)
	{
		foreach (CarDefinition car in toCollect)
		{
			car.Collect();			
			// Yielding on each ShowCar keeps the reveals one at a time. Without the yield, every
			// CarReveal scene would load at once.
			yield return StartCoroutine( ShowCar(car, currentRoot) );			
		}
	}

	IEnumerator ShowCar(CarDefinition car, ISceneRoot currentRoot)
	{
		Application.LoadLevelAdditive("CarReveal");
		showingCar = true;
		
		NewCarAnimation carAnimation;
		do
		{
			 // The first yield gives the additively loaded scene a frame to appear. SetVehicle
			 // runs on the same frame the animation is first found.
			 yield return null;
			carAnimation = GameObject.FindObjectOfType<NewCarAnimation>();
			if (carAnimation != null)
				carAnimation.SetVehicle(car, car.data.spriteName, car.data.localizedCarName, car.GetUnlockReason(), car.data.localizedDescription, car.data.spriteScale);
		}
		while(carAnimation == null);
		
		
		while(!carAnimation.isDone)
		{
			yield return null;
		}

		if(carAnimation.toClub)	
			SceneTransitions.ToCollectorClub(currentRoot, car);
		
		if (carAnimation != null)
			Destroy(carAnimation.gameObject);
		
		showingCar = false;
	}
}

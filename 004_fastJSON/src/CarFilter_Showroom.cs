using UnityEngine;

public class CarFilter_Showroom : CarFilter
{
	/// <summary>
	/// Showroom cars are taken without the collected check.
	/// </summary>
	public CarFilter_Showroom()
	{
		//don't filter due to availability - we always want caches of showroom cars
		//to have them available for spawning in case the user does want to unlock them
		cars = CarDefinitionMaster.GetCarDefInShowroom();
	}
	
	public override string ToString()
	{
		return "[Showroom : " + CarsToString() + "]";
	}
}

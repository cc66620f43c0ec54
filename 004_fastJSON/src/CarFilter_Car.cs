/*
 * Filter holding at most one car by id. The car is kept if it is collected or if force is set. An
 * unknown id logs an error and leaves the list empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarFilter_Car : CarFilter
{
	string carId;

	public CarFilter_Car(string carId, bool force)
	{
		this.carId = carId;

		cars = new List<CarDefinition>();
		CarDefinition car = CarDefinitionMaster.GetCarDefById(carId);

		if(car == null)
			Debug.LogError("Invalid carId: " + carId);
		
		if(car != null)
		{
			if(car.pd.collected || force)
				cars.Add(car);
		}
	}

	public override string ToString()
	{
		return "[Car " + carId + ": " + CarsToString() + "]";
	}
}

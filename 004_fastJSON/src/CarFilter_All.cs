/*
 * Filter holding every collected car whose injection type is Random.
 */
using System.Linq;
using UnityEngine;

public class CarFilter_All : CarFilter
{
	public CarFilter_All()
	{
		cars = CarDefinitionMaster.allCarsList
			.Where(it => it.pd.collected && it.data.injectionType == InjectionType.Random).ToList();
	}

	public override string ToString()
	{
		return "[All : " + CarsToString() + "]";
	}
}

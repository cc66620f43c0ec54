/*
 * Filter holding collected cars that carry the given tag and whose injection type is Random.
 */
using System.Linq;
using UnityEngine;

public class CarFilter_Tag : CarFilter
{
	string tag;

	public CarFilter_Tag(string name)
	{
		this.tag = name;

		cars = CarDefinitionMaster.GetCarDefByTag(tag)
			.Where(it => it.pd.collected && it.data.injectionType == InjectionType.Random).ToList();
	}

	public override string ToString()
	{
		return "[Tag " + tag + ": " + CarsToString() + "]";
	}
}

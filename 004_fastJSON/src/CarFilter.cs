/*
 * Parses one filter entry of the form "type name [weight]" into a filter subclass, each of which
 * fills the shared cars list in its constructor, then stamps the parsed weight on it. Callers draw
 * a uniformly random car from that list, or get the "v-red" car when it is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public abstract class CarFilter
{
	public float weight;
	public List<CarDefinition> cars;

	protected CarFilter()
	{
	}

	public static CarFilter FromString(string subsetToParse)
	{
		var p = subsetToParse.Trim().Split(' ');
		if(p != null && p.Length >= 2)
		{
			string type = p[0];
			string name = p[1];

			float weight = 1;
			if(p.Length >= 3)
			{
				// If parsing fails, TryParse leaves weight at 0, not the default 1.
				float.TryParse(p[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out weight);
			}

			CarFilter ret = null;
			// These tests are not exclusive, so a later match would replace an earlier one.
			// "forcecar" does not start with "car", so it needs its own test. An unknown type
			// leaves ret null.
			if(type.StartsWith("tag"))
				ret = new CarFilter_Tag(name);

			if(type.StartsWith("car"))
				ret = new CarFilter_Car(name, false);

			if(type.StartsWith("forcecar"))
				ret = new CarFilter_Car(name, true);

			if(type.StartsWith("speed"))
				ret = new CarFilter_Speed(name);

			if(type.StartsWith("all"))
				ret = new CarFilter_All();

			if(type.StartsWith("showroom"))
				ret = new CarFilter_Showroom();

			if(ret != null)
				ret.weight = weight;

			return ret;
		}
		return null;
	}
	
	public string CarsToString()
	{
		return string.Join(", ", cars.Select(it => it.data.carId).ToArray());
	}

	public CarDefinition GetRandomCar()
	{
		if(cars == null || cars.Count == 0) return CarDefinitionMaster.GetCarDefById("v-red");
		return cars[UnityEngine.Random.Range(0, cars.Count)];
	}
}

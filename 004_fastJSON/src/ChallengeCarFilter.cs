using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Builds a weighted spawn list from a semicolon-separated filter string such as "tag police 2; car
/// v-red".
/// </summary>
public class ChallengeCarFilter
{
	private List<CarFilter> filters;
	public List<CarDefinition> availableCars;
	private CarDefinition assassinCar;

	public ChallengeCarFilter(string carsToUse, CarDefinition assassinCar = null)
	{
		this.assassinCar = assassinCar;

		filters = new List<CarFilter>();

		if(carsToUse == null) carsToUse = string.Empty;
		// Lowercased before parsing, so filter types and names are matched in lowercase only.
		carsToUse = carsToUse.ToLower();
		var p = carsToUse.Split(';');
		foreach(var subset in p)
		{
			// Skips empty entries produced by leading, trailing or doubled semicolons.
			if(subset == null || subset.Length <= 0) continue;

			CarFilter f = CarFilter.FromString(subset.Trim());
			if(f != null)
				filters.Add(f);
		}

		//NB: if no cars are added to the list then backup by adding a car filter for all cars
		//we don't even check for errors in parsing the list - this way hopefully a typo in the list
		//doesn't break the game
		if(filters.Count == 0)
		{
			UnityEngine.Debug.Log("No car filter specified, using default set of cars");
			filters.Add(CarFilter.FromString("all cars"));
		}

		//always add a car filter for cheap showroom cars which should be always available
		filters.Add(CarFilter.FromString("showroom cars 1"));

		//always add a car filter for all cars but with a very small chance
		CarFilter f1 = CarFilter.FromString("all cars");
		// Weight 0.1 gives each car one copy (0.1 * 10 = 1), versus ten copies for a weight of 1.
		f1.weight = 0.1f;
		filters.Add(f1);

		// Must run after all filters are added, since it flattens every filter into availableCars.
		BuildFinalCarList();

		if(AppSettings.TESTING)
		{
			UnityEngine.Debug.Log("Available Cars: " + CountAvailableCars() + " in " + filters.Count + " filters");
			UnityEngine.Debug.Log("Weighted car list: " + string.Join(", ", availableCars.Select(it => it.data.carId).ToArray()));

			foreach(CarFilter f in filters)
				UnityEngine.Debug.Log(f.ToString());
		}
	}

	private void BuildFinalCarList()
	{
		availableCars = new List<CarDefinition>();
		foreach(CarFilter filter in filters)
		{
			foreach(CarDefinition def in filter.cars)
			{
				//don't add the assassin car if we're doing an assassin challenge
				if(GameSetup.chal.type == ChallengeType.Assassin && def == assassinCar) continue;

				//don't add cars that don't want to be randomly spawned
				if(def.data.injectionType != InjectionType.Random) continue;

				//for each car, add a number of copies depending on the weight
				//then divide the list by global rare car percent chance
				float cnt = filter.weight * 10; //*10 to give some more room to tweak data
				if(def.data.usageRarity == UsageRarity.Rare)
					cnt = cnt * 1 / Globals.Data.rareCarChance;

				for(int i=0; i<cnt; i++)
					availableCars.Add(def);
			}
		}
	}

	public CarDefinition GetRandomCar()
	{
		return GetRandomCar(availableCars);
	}

	public static CarDefinition GetRandomCar(List<CarDefinition> cars)
	{
		// An empty or null list falls back to the "v-red" car rather than returning null.
		if(cars == null || cars.Count == 0) return CarDefinitionMaster.GetCarDefById("v-red");
		return cars[UnityEngine.Random.Range(0, cars.Count)];
	}

	/// <summary>
	/// Counts cars per filter before weighting and exclusions, so duplicates across filters are
	/// counted each time.
	/// </summary>
	public int CountAvailableCars()
	{
		int i=0;

		foreach(CarFilter f in filters)
			i += f.cars.Count; 

		return i;
	}
}

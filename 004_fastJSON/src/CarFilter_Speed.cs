/*
 * Filter holding collected, randomly injected cars of one speed class. The speed name is parsed
 * ignoring case, and an unknown name logs a warning and falls back to Normal.
 */
using System;
using System.Linq;

public class CarFilter_Speed : CarFilter
{
	SpeedType speedType;

	public CarFilter_Speed(string speed)
	{
		try
		{
			// The filter string was lowercased, so the name is matched ignoring case.
			speedType = (SpeedType)Enum.Parse(typeof(SpeedType), speed, true);
		}
		catch(Exception e)
		{
			UnityEngine.Debug.LogWarning("CarFilter_Speed - invalid speed name: " + speed + ". " + e.Message);
			speedType = SpeedType.Normal;
		}
		
		cars = CarDefinitionMaster.GetCarDefBySpeed(speedType)
			.Where(it => it.pd.collected && it.data.injectionType == InjectionType.Random).ToList();
	}

	public override string ToString()
	{
		return "[Speed " + speedType + ": " + CarsToString() + "]";
	}
}

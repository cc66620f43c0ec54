using System.Collections.Generic;

/// <summary>
/// The values of one power level, keyed by item id ("upgrade-police", "upgrade-police-2"…); what
/// each value means is up to the car that reads it.
/// </summary>
public class PowerData
{
	public string id;
	public float value1;
	public float value2;
	public float value3;
	public float value4;
	public float value5;
	public float value6;

	// Older tables read by Powers: row = upgrade level 0..5.
	// bomb {fuse time, radius factor}; stop {stopped time, acceleration time}; ufo {radius, duration}.
	public static float[,] bombData = new float[,] { { 3f, 1f }, { 3f, 1.2f }, { 2.5f, 1.4f }, { 2.5f, 1.6f }, { 2f, 1.8f }, { 2f, 2f } };
	public static float[,] stopData = new float[,] { { 2f, 1f }, { 2.5f, 1f }, { 3f, 1.2f }, { 3.5f, 1.2f }, { 4f, 1.5f }, { 5f, 1.5f } };
	public static float[,] ufoData = new float[,] { { 1f, 3f }, { 1.2f, 3.5f }, { 1.4f, 4f }, { 1.6f, 4.5f }, { 1.8f, 5f }, { 2f, 6f } };

	/// <summary>
	/// Older form: the values of the last owned level as an array, or null when none is owned.
	/// </summary>
	public static float[] GetOwnedPowerFromProgressionBySubId(string subId)
	{
		if (ItemMaster.GetLastOwnedItemInProgression(subId) == null) return null;
		PowerData p = PowerDataMaster.GetOwnedPowerFromProgressionBySubId(subId);
		return new float[] { p.value1, p.value2, p.value3, p.value4, p.value5, p.value6 };
	}
}

/// <summary>
/// Saved state of one car; a stall number above 0 means the car stands in the showroom.
/// </summary>
public class CarPlayerData
{
	public bool collected;
	public int collectedSequence;
	public int showroomStallNumber;
	public bool tutorialShown;

	public CarPlayerData()
	{
	}
}

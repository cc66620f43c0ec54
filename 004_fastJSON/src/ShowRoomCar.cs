using UnityEngine;

/// <summary>
/// One place for a car in the club: a parking spot (slot = the car's parking number) or a showroom
/// stall (slot = the stall number). carDef is null while the parked car is not collected or the
/// stall is empty; an empty stall is hidden.
/// </summary>
public class ShowRoomCar : MonoBehaviour {

	public enum Location
	{
		InShowRoom,
		Parking,
	}

	public Location location;
	public int slot;
	public UISprite sprite;

	[HideInInspector] public CarDefinition carDef;
	[HideInInspector] public CarSpec spec;

	public void UpdateModel()
	{
		carDef = null;
		spec = null;
		foreach(CarDefinition def in CarDefinitionMaster.allCars)
		{
			if(location == Location.Parking && def.data.parkingNumber == slot)
			{
				spec = def.data;
				if(def.pd.collected)
					carDef = def;
			}
			else if(location == Location.InShowRoom && def.pd.showroomStallNumber == slot)
			{
				spec = def.data;
				carDef = def;
			}
		}

		gameObject.SetActive(spec != null);
		if(spec == null)
			return;

		sprite.spriteName = spec.spriteName;
		// A car not collected yet shows as a dark silhouette.
		sprite.color = carDef != null ? Color.white : Color.black;
	}

	public Vector3 GetCenter()
	{
		return transform.position;
	}

	void OnClick()
	{
		ShowRoomManager.ins.OnCarTap(this);
	}
}

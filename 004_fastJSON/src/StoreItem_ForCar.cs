/// <summary>
/// A store entry selling a car: buying collects it; it can be bought before its unlock rule is met.
/// </summary>
public class StoreItem_ForCar : StoreItem
{
	public StoreItem_ForCar(StoreItemData data) : base(data)
	{
		car = CarDefinitionMaster.GetCarDefById(data.carId);
	}

	public override bool unlocked
	{
		get { return car != null; }
	}

	public override bool owned
	{
		get { return car != null && car.pd.collected; }
	}

	public override void AddToPlayer()
	{
		car.Collect();
	}

	public override bool IsValid()
	{
		return car != null;
	}
}

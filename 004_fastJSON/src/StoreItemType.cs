/// <summary>
/// The two store entry kinds; CAR entries load as StoreItem_ForCar.
/// </summary>
public enum StoreItemType
{
	RESOURCE,
	CAR
}

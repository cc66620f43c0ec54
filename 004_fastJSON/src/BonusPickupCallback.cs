/// <summary>
/// Callback that receives one BonusPickup.
/// </summary>
public delegate void BonusPickupCallback(BonusPickup pickup);

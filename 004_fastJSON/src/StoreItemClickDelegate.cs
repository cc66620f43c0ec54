/// <summary>
/// Callback with no arguments and no result, for store item clicks.
/// </summary>
public delegate void StoreItemClickDelegate();

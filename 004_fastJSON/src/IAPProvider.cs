/// <summary>
/// In-app purchase providers; Store is the only value listed here.
/// </summary>
public enum IAPProvider
{
	Store
}

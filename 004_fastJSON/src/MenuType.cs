/// <summary>
/// Two menu layouts, Single and Split, with implicit values 0 and 1.
/// </summary>
public enum MenuType
{
	Single,
	Split
}

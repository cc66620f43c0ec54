/// <summary>
/// Touch phases; NONE is 0, the default of an unset field.
/// </summary>
public enum TouchType
{
	NONE,
	DOWN,
	MOVE,
	UP,
}

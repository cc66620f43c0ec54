/// <summary>
/// Random cars come from the challenge's car filter; Triggered ones only from their own injector or events.
/// </summary>
public enum InjectionType
{
	Random,
	Triggered
}

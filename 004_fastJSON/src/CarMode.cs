/// <summary>
/// Values of CarSpec.mode: the challenge kinds a triggered car may appear in.
/// </summary>
public static class CarMode
{
	public const int both = 0;
	public const int save = 1;
	public const int crash = 2;
}

/// <summary>
/// General callback with no arguments and no result value.
/// </summary>
public delegate void VoidDelegate();

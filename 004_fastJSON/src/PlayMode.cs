/// <summary>
/// Older name of the play modes; CHALLENDGE is the challenge (world) mode, set as Mode.Normal.
/// </summary>
public static class PlayMode
{
	public const Mode CHALLENDGE = Mode.Normal;
}

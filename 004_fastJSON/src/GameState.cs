/// <summary>
/// In-game state values, the same ints as SceneGameManager's STATE_ constants.
/// </summary>
public class GameState
{
	public const int PLAYING = SceneGameManager.STATE_NORMAL_PLAY;
}

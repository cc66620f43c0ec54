using UnityEngine;

/// <summary>
/// Main menu (Menu2): title, mission pack list, then the paged challenges of one pack. The store
/// and the collector club open over it.
/// </summary>
public class MenuGameManager : MonoBehaviour, ISceneRoot {

	public enum MenuState
	{
		TITLE,
		MISSION_PACK,
		CHALLENGES,
	}

	/// <summary>
	/// Off-screen x in UI units, for slides in and out; wider than the widest screen at 768 high.
	/// </summary>
	public const float SCREEN_WIDTH = 1400f;

	public static MenuGameManager i;

	public GameObject sceneRootGO;
	public MenuHUD hud;
	public GameObject goTitle;
	public GameObject goMissionPacks;

	public MenuState state;

	private MissionPackTile[] missionPackTiles;

	void Awake()
	{
		i = this;
	}

	/// <summary>
	/// Back from a played challenge, the menu opens on that challenge's page.
	/// </summary>
	void Start()
	{
		missionPackTiles = FindObjectsOfType<MissionPackTile>();
		SolvaRaAudioManager.PlayBackgroundMusic();

		if(GameSetup.fromMenu && GameSetup.playMode == Mode.Normal && GameSetup.chal != null)
		{
			int world = GameSetup.chal.data.world;
			OnWorldSelected(world);
			if(state == MenuState.CHALLENGES)
				ChallengeTilesLoader.RestoreToGrid(ChallengeMaster.GetChallengesByWorld(world).IndexOf(GameSetup.chal) / ChallengeTilesLoader.NB_TILES_PER_PAGE);
		}
		else
			SetState(MenuState.TITLE);
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(DialogManager.IsDialogVisible())
				DialogManager.DismissDialog();
			else if(state != MenuState.TITLE)
				OnButtonBack();
		}
	}

	void SetState(MenuState s)
	{
		state = s;
		hud.UpdateState(s);
		goTitle.SetActive(s == MenuState.TITLE);
		goMissionPacks.SetActive(s == MenuState.MISSION_PACK);
		if(s != MenuState.CHALLENGES)
			ChallengeTilesLoader.HideGrid();
	}

	public void OnWorldSelected(int worldId)
	{
		if(!ChallengeMaster.IsWorldUnlocked(worldId) && !AppSettings.TESTING)
		{
			SolvaRaAudioManager.PlayBadSelected();
			return;
		}
		SolvaRaAudioManager.PlayButton();
		SetState(MenuState.CHALLENGES);
		ChallengeTilesLoader.LoadMissionTiles(worldId);
	}

	public static void SelectMissionTile(ChallengeTile tile, Challenge c)
	{
		SolvaRaAudioManager.PlayButton();
		SceneTransitions.StartGame(c);
	}

	/// <summary>
	/// The number shown on the world's mission pack tile.
	/// </summary>
	public static int GetMissionPackNumber(int worldId)
	{
		foreach(MissionPackTile tile in i.missionPackTiles)
		{
			if(tile.worldId == worldId)
				return tile.missionPackNumber;
		}
		return worldId + 1;
	}

	#region BUTTONS
	public void OnButtonPlay()
	{
		SolvaRaAudioManager.PlayButton();
		SetState(MenuState.MISSION_PACK);
	}

	public void OnButtonBack()
	{
		SolvaRaAudioManager.PlayButton();
		if(state == MenuState.CHALLENGES)
			SetState(MenuState.MISSION_PACK);
		else
			SetState(MenuState.TITLE);
	}

	public void OnButtonEndless()
	{
		SolvaRaAudioManager.PlayButton();
		SceneTransitions.ToUnlimitedMenu();
	}

	public void OnButtonStore()
	{
		SolvaRaAudioManager.PlayButton();
		SceneTransitions.ToStore(this);
	}

	public void OnButtonCollectorsClub()
	{
		SolvaRaAudioManager.PlayButton();
		SceneTransitions.ToCollectorClub(this);
	}

	public void OnButtonLeaderboard()
	{
		SolvaRaAudioManager.PlayButton();
		LeaderboardManager.ShowLeaderboards();
	}
	#endregion

	#region ISceneRoot
	public void OnLoaded()
	{
	}

	public void Hide()
	{
		sceneRootGO.SetActive(false);
	}

	public void Show()
	{
		sceneRootGO.SetActive(true);
		SolvaRaAudioManager.PlayBackgroundMusic();
	}
	#endregion
}

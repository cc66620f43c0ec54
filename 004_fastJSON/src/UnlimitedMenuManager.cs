using UnityEngine;

/// <summary>
/// The endless-mode map list: a tapped map gets the focus and its preview; Play starts it when
/// the map is unlocked.
/// </summary>
public class UnlimitedMenuManager : MonoBehaviour {

	public static UnlimitedMenuManager ins;

	public UISprite preview;
	public GameObject buttonPlay;

	private UnlimitedIconDef selected;

	void Awake()
	{
		ins = this;
	}

	void Start()
	{
		buttonPlay.SetActive(false);
		SolvaRaAudioManager.PlayBackgroundMusic();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(DialogManager.IsDialogVisible())
				DialogManager.DismissDialog();
			else
				OnButtonBack();
		}
	}

	public void OnSelectMap(UnlimitedIconDef icon)
	{
		if(selected != null)
			selected.OnUnfocus();
		selected = icon;
		icon.OnFocus();

		preview.spriteName = string.IsNullOrEmpty(icon.thumbSpriteName) ? icon.iconImage.spriteName : icon.thumbSpriteName;
		buttonPlay.SetActive(IsUnlocked(icon));
	}

	public void OnButtonPlay()
	{
		if(selected == null || !IsUnlocked(selected))
			return;
		SolvaRaAudioManager.PlayButton();
		SceneTransitions.StartUnlimitedGame(selected.level);
	}

	public void OnButtonBack()
	{
		SolvaRaAudioManager.PlayButton();
		SceneTransitions.GoBack();
	}

	/// <summary>
	/// Same test as the icon's own lock display.
	/// </summary>
	static bool IsUnlocked(UnlimitedIconDef icon)
	{
		return ChallengeMaster.GetFirstChallengeOnMap(icon.level, 90).mpd.forceUnlocked;
	}
}

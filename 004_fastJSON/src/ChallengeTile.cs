/*
 * One mission tile in the grid. Init must run first, because it finds the details, stars, lock and
 * thumb children by name. AssignChallenge stores the challenge, reactivates the tile and shows its
 * number. UpdateTile then draws it either as locked (lock shown, stars and number hidden, tinted
 * thumb) or as unlocked with the earned stars lit. Selecting an unlocked tile passes it to the
 * menu manager; selecting a locked one only plays a rejection sound.
 */
using UnityEngine;

public class ChallengeTile : MonoBehaviour {
	
	const string ZOOM_SELECTED_ANIM_SCALE = "zoom selected scale";
	const string ZOOM_SELECTED_ANIM_POS = "zoom selected transalate";
	const string FADE_SELECTED_ANIM = "fade selected";
	
	/// <summary>
	/// Thumbnail tint for locked tiles: full red with green and blue reduced to about 0.6.
	/// </summary>
	public static Color colorLocked = new Color(255f/255f , 154f/255f, 154f/255f, 1);
	public static Color colorUnlocked = Color.white;
	private static Color starDisabledColor = new Color( 0.5078125f, 0.5078125f, 0.5078125f );

	/// <summary>
	/// Reads through the assigned challenge, so it is only valid after AssignChallenge has run.
	/// </summary>
	public string missionId {get {return challenge.data.challengeId;}}

	public Challenge challenge;
	public UILabel number;
	public UISprite tile;

	private UISprite[] starsScore;
	private GameObject goLock, goStar;
	private Transform goStars, goDetails;
	private UISprite thumb;

	public float animTime = 0.5f;

	public enum State
	{
		Normal,
		Zoomed,
		Faded
	}

	
	void Awake () {
	}
	
	void Start () {
	}

	public void Init() {
		goDetails = transform.Find("details");
		goStars = goDetails.Find("stars");
		starsScore = new UISprite[3];
		starsScore[0] = goStars.Find("1star").GetComponent<UISprite>();
		starsScore[1] = goStars.Find("2star").GetComponent<UISprite>();
		starsScore[2] = goStars.Find("3star").GetComponent<UISprite>();

		goLock = goDetails.Find("lock").gameObject;

		thumb = transform.Find("thumb").GetComponent<UISprite>();
	}

	public void AssignChallenge(Challenge m, int challengeNumber)
	{
		challenge = m;

		if (!gameObject.activeInHierarchy) {
			gameObject.SetActive(true);
		}

		number.text = challengeNumber.ToString();

		UpdateTile ();
	}
	
	public void UpdateTile()
	{
		if (challenge.IsUnlocked())
		{
			goLock.SetActive(false);
			tile.color = Color.white;

			goStars.gameObject.SetActive(true);
			for( int i = 0; i < 3; ++i )
			{
				// Stars light up from the left. With 2 stars earned, indices 0 and 1 are white and
				// index 2 is grey.
				if (i >= challenge.mpd.starsEarned)
				{
					starsScore[i].color = starDisabledColor;
				}
				else
				{
					starsScore[i].color = Color.white;
				}
			}
			number.gameObject.SetActive(true);
			thumb.color = colorUnlocked;
		}
		else
		{
			goLock.gameObject.SetActive(true);

			goStars.gameObject.SetActive(false);

			number.gameObject.SetActive(false);
			thumb.color = colorLocked;
		}
	}

	/// <summary>
	/// Tints the tile frame only, leaving lock, stars and number as they are.
	/// </summary>
	public void UpdateLockStatusInZoomMode()
	{
		if (challenge.IsUnlocked())
		{
			tile.color = Color.white;
		}
		else
		{
			tile.color = Color.gray;
		}
	}

	public void OnTileSelected()
	{
		if (challenge.IsUnlocked())
		{
			MenuGameManager.SelectMissionTile(this, challenge);
		}
		else
		{
			SolvaRaAudioManager.PlayBadSelected();
		}
	}
}

/*
 * Drives the paged mission list for one world through a single static instance set in Awake. Awake
 * caches one screen position per grid slot, scaled to the aspect ratio, and builds ten navigation
 * dots. LoadMissionTiles splits the world's challenges into pages, prepares every panel and lays
 * out one dot per page. Two panels take turns as current and next: MoveList swaps them and
 * retargets the list camera, and Update refills the spare panel on the side the camera is heading.
 */
using UnityEngine;
using System.Collections.Generic;


public class ChallengeTilesLoader : MonoBehaviour {
	
	/// <summary>
	/// Dot spacing is 30 at aspect ratios up to 4:3 and 50 above that. Each dot gets a 'scale down'
	/// animation from full size to scaleSmallSize over 0.6 s, then starts shrunk and hidden.
	/// </summary>
	private void SetupDots() {
		if (AspectRatios.GetCalculatedRatio () <= 1.3333334f) {
			ins.dotWidth = 30;
		} else {
			ins.dotWidth = 50;
		}

		dots = new PredefAnimation[maxPanels];
		
		for( int i = 0; i < maxPanels; ++i )
		{
			GameObject goDot = Instantiate(prefabNavigationDot as GameObject) as GameObject;
			// Setting the parent keeps world scale, so the local scale is saved and put back to
			// match the prefab.
			Vector3 originalScale = goDot.transform.localScale;
			goDot.transform.parent = dotsParent.transform;

			goDot.transform.localScale = originalScale;
			PredefAnimation dotAnimations = goDot.GetComponent<PredefAnimation>();
			dotAnimations.AddScale("scale down", goDot, EZAnimation.ANIM_MODE.FromTo, new EZAnimation.Interpolator( EZAnimation.linear ) , goDot.transform.localScale, goDot.transform.localScale * scaleSmallSize, 0.6f, 0, null, null);
			goDot.transform.localScale *= scaleSmallSize;
			
			dots[i] = dotAnimations;
			
			goDot.gameObject.SetActive(false);
		}
	}

	const int maxPanels = 10;
	static ChallengeTilesLoader ins;
	public ChallengePanel [] challengePanels;
	public static int nbPanels;

	public GameObject prefabNavigationDot;
	private static PredefAnimation [] dots;
	public GameObject dotsParent;
	public float dotWidth = -1;
	public UIMissionListCamera listCamera;
	
	public int NB_LEVELS_PER_ROW = 5;
	public int NB_ROWS = 3;
	
	public int LEVEL_SPACING_X = 20;
	public int LEVEL_SPACING_Y = 20;
	public int TILE_WIDTH = 135;
	public int GRID_BORDER = 240;
	public int GRID_SPACING_TOP = 100;
	
	public static int NB_TILES_PER_PAGE;
	
	private static List<Challenge> worldChallenges;
	
	public static Vector3 listDistance = new Vector3 (1400, 0, 0);
	public static int currentPanelIndex;
	public ChallengePanel currentList, nextList;
	public static int moveDir;
	private static int cameraEventMask;
	public float scaleSmallSize = 0.5f;

	public Vector3 [] gridPositions;//holds all the positions on the grid as a cache

	public static UIMissionListCamera GetListCamera() {
		return ins.listCamera;
	}
	
	public static void LoadMissionTiles(int worldId)
	{
		NB_TILES_PER_PAGE = ins.NB_LEVELS_PER_ROW * ins.NB_ROWS;
		worldChallenges = ChallengeMaster.GetChallengesByWorld(worldId);
		// The page count rounds up. For example, 31 challenges at 15 per page give 3 pages.
		nbPanels = Mathf.CeilToInt( (1.0f * worldChallenges.Count / NB_TILES_PER_PAGE) );

		foreach (ChallengePanel clp in ins.challengePanels)
		{
			clp.GetTilesReady(worldId, worldChallenges,
			                  ins.gridPositions, ins.NB_LEVELS_PER_ROW, ins.NB_ROWS);
		}

		ins.currentList = ins.challengePanels[0];
		ins.nextList = ins.challengePanels[1];

		// Dot positions start at -leftMost/2. With 3 pages and width 50, leftMost is 150 and the
		// dots sit at x -75, -25 and 25.
		float leftMost = ins.dotWidth * (nbPanels);

		for (int i = 0; i < nbPanels; i++) {
			GameObject goDot = dots[i].gameObject;
			goDot.transform.localPosition = new Vector3(-leftMost/2 + i * ins.dotWidth, -350, -1);
		}

		for (int i=nbPanels;i<maxPanels;i++) {
			dots[i].gameObject.SetActive(false);
		}

		dots[0].Play("scale down", false, true);
		currentPanelIndex = 0;
		// The next panel starts one listDistance (1400 units) to the right of the current one.
		ins.nextList.transform.localPosition = ins.currentList.transform.localPosition + listDistance;
		RestoreToGrid(0);
		UpdatePanel();
	}

	public static void MoveList(int dir)
	{
		// A move is ignored when going back from the first page or forward from the last page.
		if (currentPanelIndex <= 0 && dir < 0)
			return;

		if (currentPanelIndex >= nbPanels - 1 && dir > 0)
			return;

		dots [currentPanelIndex].Play ("scale down", true);
		currentPanelIndex += dir;

		// Swapping makes the panel that was prefilled as next become current, so the page just
		// reached needs no refill here.
		ChallengePanel temp = ins.currentList;
		ins.currentList = ins.nextList;
		ins.nextList = temp;

		// Only the camera is retargeted, to page index × 1400 on x; the panels are not moved.
		ins.listCamera.tweenTarget = listDistance * currentPanelIndex;

		Debug.Log ("switcing to panel " + currentPanelIndex);
		dots [currentPanelIndex].Play ("scale down", false);
	}

	public static void RepositionList(Vector3 position)
	{
		ins.currentList.transform.localPosition = position;
		ins.nextList.transform.localPosition = ins.currentList.transform.localPosition + listDistance;
	}

	public static void UpdatePanel()
	{
		// For example, page 2 with a 5×3 grid starts at challenge 30.
		int startChallengeIndex = currentPanelIndex * (ins.NB_ROWS * ins.NB_LEVELS_PER_ROW);

		if (ins != null && ins.currentList != null) 
		{
			ins.currentList.UpdateTiles (startChallengeIndex);

			UpdateNextPanel (1);
		}
	}

	public static void UpdateNextPanel(int moveDir)
	{
		// From page 1, moveDir 1 fills the spare panel from challenge 30 and places it 1400 units
		// to the right; moveDir -1 fills it from challenge 0 and places it 1400 units to the left.
		int startChallengeIndex = (currentPanelIndex+moveDir) * (ins.NB_ROWS * ins.NB_LEVELS_PER_ROW);
		ins.nextList.UpdateTiles(startChallengeIndex);
		ins.nextList.transform.localPosition = ins.currentList.transform.localPosition + listDistance * moveDir;

	}

	public static ChallengeTile GetTile(string missionId)
	{
		// Searches only the current panel, returning null when no tile there holds the id.
		foreach (ChallengeTile tile in ins.currentList.tiles) {
			if (tile.missionId == missionId)
				return tile;
		}
		return null;
	}

	void Update ()
	{
		// switching when the camera passes the middle screen between movables
		// Switch to next -if any - when reached halfway point
		if (listCamera.transform.localPosition.x > listCamera.tweenTarget.x) {
			// When the camera is right of its target, the right-hand page must be visible. The
			// spare panel is refilled and moved right only while it sits on the left, so the
			// refill happens once per change of side rather than every frame.
			if (nextList.transform.localPosition.x < currentList.transform.localPosition.x) {
				UpdateNextPanel (1);
			}
		}

		// Switch to previous -if any - when reached halfway point
		if (listCamera.transform.localPosition.x < listCamera.tweenTarget.x) {
			// The mirror case: the camera is left of its target, so the spare panel moves to the
			// left when it is on the right.
			if (nextList.transform.localPosition.x > currentList.transform.localPosition.x) {
				UpdateNextPanel (-1);
			}
		}

	}

	public static void RestoreToGrid (int panel)
	{
		// Jumps without tweening. Setting both the camera target and its position to page × 1400
		// stops the camera from animating there, and the panels follow to the same spot.
		currentPanelIndex = panel;
		ins.listCamera.tweenTarget = panel * listDistance;
		ins.listCamera.transform.localPosition = panel * listDistance;//annoying-crappy-duplicate but essential for this trick
		RepositionList(panel * listDistance);

		ShowGrid ();
	
		// Every page dot gets the flag-true variant first, then only the current page's dot gets
		// the flag-false variant.
		for(int i = 0 ; i < nbPanels; ++i )
			dots[i].Play("scale down", true, true);

		dots[currentPanelIndex].Play("scale down", false, true);
	}

	public static void ShowGrid ()
	{
		ins.listCamera.gameObject.SetActive(true);

		for(int i = 0 ; i < nbPanels; ++i )
			dots[i].gameObject.SetActive(true);

		UpdatePanel();
	}

	public static void HideGrid()
	{
		ins.listCamera.gameObject.SetActive(false);

		for(int i = 0 ; i < nbPanels; ++i )
			dots[i].gameObject.SetActive(false);
	}



	void Awake() {
		// Cleared so that ShowGrid and HideGrid touch no dots before a world is loaded.
		nbPanels = 0;

		ins = this;

		// The grid width is 768 reference units minus the border, widened by the aspect ratio. For
		// example, a border of 240 and a ratio of 1.5 give wide 528 and fullwide 792.
		float wide = 768f - GRID_BORDER;

		float fullwide = AspectRatios.GetCalculatedRatio () * wide;

		gridPositions = new Vector3[NB_LEVELS_PER_ROW * NB_ROWS];

		for(int i = 0; i < NB_LEVELS_PER_ROW * NB_ROWS; i++)
		{
			// Slot i sits at column i % perRow and row i / perRow. With the defaults and fullwide
			// 792, x starts at -396+67 (TILE_WIDTH/2 is integer division) and steps by 178.4. The
			// y value starts at 264+100 and steps down by 125.6.
			Vector3 position = new Vector3(
				(-fullwide/2.0f + TILE_WIDTH/2 + (i % NB_LEVELS_PER_ROW) * ((fullwide / NB_LEVELS_PER_ROW) + LEVEL_SPACING_X)),
				(wide/2.0f - (i / NB_LEVELS_PER_ROW) * ((wide / NB_LEVELS_PER_ROW) + LEVEL_SPACING_Y) + GRID_SPACING_TOP),
				-10
				);

			gridPositions[i] = position;
		}

		SetupDots();
	}
}

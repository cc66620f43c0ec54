/*
 * One page of the mission grid. GetTilesReady must run first: it places the first
 * tilesPerRow*nbRows tiles on the cached grid positions, runs each tile's Init, and stores the
 * world's challenge list. UpdateTiles then fills the tiles from a starting challenge index, hides
 * tiles past either end of the list, and sets the page title and the angel or devil icon from the
 * world's first challenge.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengePanel : MonoBehaviour {

	public ChallengeTile[] tiles;
	public UILabel title;

	int nbTiles, worldId;
	List<Challenge> worldChallenges;

	public GameObject angel, devil;

	public void GetTilesReady(int worldId, List<Challenge> worldChallenges, Vector3[] gridPositions, int tilesPerRow, int nbRows)
	{

		nbTiles = tilesPerRow * nbRows;

		for (int i = 0; i < nbTiles; i++) {
			ChallengeTile tile = tiles[i];
			tile.transform.localPosition = gridPositions[i % nbTiles];
			tile.Init();
		}

		this.worldId = worldId;
		this.worldChallenges = worldChallenges;

	}

	public void UpdateTiles(int startChallengeIndex) {

		int maxIndex = worldChallenges.Count;
		for( int i = 0; i < nbTiles; ++i )
		{
			// Tile i shows challenge start+i under a 1-based number. For example, start 15 puts
			// challenge 15 on tile 0, labelled 16.
			if (startChallengeIndex + i >= 0 && startChallengeIndex + i < maxIndex)
			{
				tiles[i].AssignChallenge(worldChallenges[startChallengeIndex + i], (startChallengeIndex + i + 1));
			}
			else
			{
				tiles[i].gameObject.SetActive(false);
			}
		}

		title.text = StringExtensions.Format( I2.Loc.ScriptLocalization.Menu_MissionListTitle, MenuGameManager.GetMissionPackNumber(worldId) );

		devil.SetActive( worldChallenges[0].IsCrash() );
		angel.SetActive( worldChallenges[0].IsSave() );
	}

}

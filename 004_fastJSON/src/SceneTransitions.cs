/*
 * Handles scene navigation, and each route shows the loading screen before it starts an async
 * load. Full loads replace the current scene. The store and showroom load additively on top of it,
 * and the caller's scene root is hidden and pushed onto a stack. DismissAddedLevel then pops and
 * reshows the most recent root. Each ToStore or ToCollectorClub call therefore pairs with one
 * DismissAddedLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneTransitions
{
	/// <summary>
	/// Null roots are pushed as well. They are skipped when shown but still use up one pop.
	/// </summary>
	static Stack<ISceneRoot> roots = new Stack<ISceneRoot>();

	public static void StartGame(Challenge m)
	{
		LoadingScreen.Show();
		GameSetup.StartGame(m);
	}
	
	public static void StartUnlimitedGame(LevelData.Level level)
	{
		LoadingScreen.Show();
		GameSetup.StartInfiniteGame(Difficulty.Normal, ChallengeType.Crash, level);
	}
	
	public static void StartNextChallenge()
	{
		// When there is no next challenge, nothing happens and the loading screen is not shown.
		Challenge next = ChallengeMaster.GetNextChallenge(GameSetup.chal);
		if (next != null)
			StartGame(next);
	}

	public static void Restart()
	{
		LoadingScreen.Show();
		Application.LoadLevelAsync(Application.loadedLevelName);
	}

	public static void GoBack()
	{
		LoadingScreen.Show();
		// From Play, World mode returns to Menu2 and any other mode to UnlimitedMenu; every other
		// scene goes to Menu2.
		switch(Application.loadedLevelName)
		{
		case "Play":
			if(GameSetup.playMode == Challenge.PlayMode.World)
				Application.LoadLevelAsync("Menu2");
			else
				Application.LoadLevelAsync("UnlimitedMenu");
			break;
		case "UnlimitedMenu":
		default:
			Application.LoadLevelAsync("Menu2");
			break;
		}
	}

	public static void ToStore(ISceneRoot currentRoot, int tabToLoad = 2)
	{
		roots.Push(currentRoot);
		LoadingScreen.Show();
		if (currentRoot != null)
			currentRoot.Hide();
		StoreController.tabToLoad = tabToLoad;
		Application.LoadLevelAdditiveAsync("RestArea");
	}

	public static void ToCollectorClub(ISceneRoot currentRoot, CarDefinition carDef = null)
	{
		roots.Push(currentRoot);
		LoadingScreen.Show();
		if (currentRoot != null)
			currentRoot.Hide();
		ShowRoomManager.focusOnCarPage = carDef;
		Application.LoadLevelAdditiveAsync("ShowRoom");
	}
	
	public static void ToUnlimitedMenu()
	{
		LoadingScreen.Show();
		Application.LoadLevelAsync("UnlimitedMenu");
	}

	public static void UnblockInput()
	{
	}

	static Dictionary<string, int> mv;

	public static void DismissAddedLevel()
	{
		if(roots.Count > 0)
		{
			ISceneRoot prev = roots.Pop();
			if (prev != null)
				prev.Show();
		}
	}
}

public interface ISceneRoot
{
	void OnLoaded();
	void Hide();
	void Show();
}

/*
 * Resolves the current strength of the bomb, stop and UFO powers from which upgrade items the
 * player owns. Init builds three six-item lists by item id. Each getter scans its list and uses
 * the highest owned index as a row into a PowerData table. Init must run before any getter.
 */
using UnityEngine;
using System.Collections.Generic;

public class Powers {
	private static List<Item> bombUpgrades;
	private static List<Item> stopUpgrades;
	private static List<Item> ufoUpgrades;
	public Powers(){
	}
	
	/// <summary>
	/// The scan starts at level 0 and skips index 0, so ownership of the first item never matters,
	/// and a later owned index overwrites an earlier one. For example, owning items 1 and 3 gives
	/// level 3 and reads stopData[3, 0], while owning none reads row 0. Null entries from ids that
	/// were not found are skipped.
	/// </summary>
	public static float GetStoppedTime(){
		int level = 0;
		for (int i = 1; i < stopUpgrades.Count; i++) {
			if (stopUpgrades[i] != null && stopUpgrades [i].owned) {
				level = i;
			} 
		}
		return PowerData.stopData [level, 0];
	}
	/// <summary>
	/// Uses the same level scan as GetStoppedTime but reads column 1 of the stop table.
	/// </summary>
	public static float GetAccelerationTime(){
		int level = 0;
		for (int i = 1; i < stopUpgrades.Count; i++) {
			if (stopUpgrades[i] != null && stopUpgrades [i].owned) {
				level = i;
			} 
		}
		return PowerData.stopData [level, 1];
	}
	/// <summary>
	/// The bomb getters share one row: column 1 gives the radius factor and column 0 the fuse time.
	/// </summary>
	public static float GetBombRadiusFactor(){
		int level = 0;
		for (int i = 1; i < bombUpgrades.Count; i++) {
			if (bombUpgrades[i] != null && bombUpgrades [i].owned) {
				level = i;
			} 
		}
		return PowerData.bombData [level, 1];
	}
	public static float GetBombFuseTime(){
		int level = 0;
		for (int i = 1; i < bombUpgrades.Count; i++) {
			if (bombUpgrades[i] != null && bombUpgrades [i].owned) {
				level = i;
			} 
		}
		return PowerData.bombData [level, 0];
	}
	public static float GetUFORadius(){
		int level = 0;
		for (int i = 1; i < ufoUpgrades.Count; i++) {
			if (ufoUpgrades[i] != null && ufoUpgrades [i].owned) {
				level = i;
			} 
		}
		return PowerData.ufoData[level, 0];
	}
	public static float GetUFODuration(){
		int level = 0;
		for (int i = 1; i < ufoUpgrades.Count; i++) {
			if (ufoUpgrades[i] != null && ufoUpgrades [i].owned) {
				level = i;
			} 
		}
		return PowerData.ufoData[level, 1];
	}

	public static void Init(){
		bombUpgrades = new List<Item>();
		bombUpgrades.Add(ItemMaster.GetItemById("power-bomb"));
		bombUpgrades.Add(ItemMaster.GetItemById("power-bomb-1"));
		bombUpgrades.Add(ItemMaster.GetItemById("power-bomb-2"));
		bombUpgrades.Add(ItemMaster.GetItemById("power-bomb-3"));
		bombUpgrades.Add(ItemMaster.GetItemById("power-bomb-4"));
		bombUpgrades.Add(ItemMaster.GetItemById("power-bomb-5"));
		
		ufoUpgrades = new List<Item>();
		ufoUpgrades.Add(ItemMaster.GetItemById("power-ufo"));
		ufoUpgrades.Add(ItemMaster.GetItemById("power-ufo-1"));
		ufoUpgrades.Add(ItemMaster.GetItemById("power-ufo-2"));
		ufoUpgrades.Add(ItemMaster.GetItemById("power-ufo-3"));
		ufoUpgrades.Add(ItemMaster.GetItemById("power-ufo-4"));
		ufoUpgrades.Add(ItemMaster.GetItemById("power-ufo-5"));
		
		stopUpgrades = new List<Item>();
		stopUpgrades.Add(ItemMaster.GetItemById("power-stop"));
		stopUpgrades.Add(ItemMaster.GetItemById("power-stop-1"));
		stopUpgrades.Add(ItemMaster.GetItemById("power-stop-2"));
		stopUpgrades.Add(ItemMaster.GetItemById("power-stop-3"));
		stopUpgrades.Add(ItemMaster.GetItemById("power-stop-4"));
		stopUpgrades.Add(ItemMaster.GetItemById("power-stop-5"));
	}
}

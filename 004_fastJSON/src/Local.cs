/*
 * Maps integer UI text ids to fixed English strings.
 */
using System.Collections.Generic;
public class Local {
	public const int UI_ScoreDesc_SavedCars = 0;
	public const int UI_ScoreDesc_CarExplored = 2;
	public const int UI_ScoreDesc_SavedBuses = 1;
	public const int UI_ScoreDesc_TimeSurvived = 3;
	public const int UI_PowerUp_SlowMo = 4;
	public const int UI_PowerUp_SlowMo_Acc = 5;
	private static Dictionary<int, string> strings = new Dictionary<int, string>(){
		{0, "cars saved"},
		{2, "explosions"},
		{1, "buses saved"},
		{3, "time survived"},
		{4, "traffic stop"}
	};
	/// <summary>
	/// Reads the dictionary directly, so an id with no entry throws KeyNotFoundException.
	/// </summary>
	public static string s(int id){
		return strings[id];
	}
}

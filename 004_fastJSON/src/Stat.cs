/*
 * Tracks one float statistic in two counts, the current game's value and a running total. Increase
 * and decrease move both counts, and SetTotal moves only the total. Each of these three calls the
 * listeners with (current, total).
 */
using System;
using System.Collections.Generic;

public class Stat
{
	public delegate void ChangeLister(float current, float total);

	/// <summary>
	/// Indexed by (int)StatType; the names are also the keys of the saved totals.
	/// </summary>
	public static string[] nameLookup = Enum.GetNames(typeof(StatType));

	public float totalValue;
	float _currentGameValue;
	ChangeLister changeListeners;

	public float currentGameValue
	{
		get { return _currentGameValue; }
	}

	public static void init(Dictionary<string, Stat> stats)
	{
		foreach (string n in nameLookup)
			stats[n] = new Stat();
	}

	public void increase(float val)
	{
		_currentGameValue += val;
		totalValue += val;
		Notify();
	}

	public void decrease(float val)
	{
		_currentGameValue -= val;
		totalValue -= val;
		Notify();
	}

	public void SetTotal(float val)
	{
		totalValue = val;
		Notify();
	}

	/// <summary>
	/// Clears only the game value and notifies no one, so listeners see the reset at the next
	/// change.
	/// </summary>
	public void resetForNewGame()
	{
		_currentGameValue = 0;
	}

	public void addListener(ChangeLister callback)
	{
		changeListeners += callback;
	}

	public void removeListener(ChangeLister callback)
	{
		changeListeners -= callback;
	}

	void Notify()
	{
		if (changeListeners != null) changeListeners(_currentGameValue, totalValue);
	}
}

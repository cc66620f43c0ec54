/// <summary>
/// Deserialized settings for one challenge. Its three star thresholds g1 to g3 are exposed as the
/// goals array, and StarsEarned compares a score against that array.
/// </summary>
public class ChallengeData
{
	public const int MAX_STARS = 3;
	public LevelData.Level map;
	public string assassinCar = "v-moto";
	public ChallengeType type;
	private int[] _goals;

	public int g1;
	public int g2;
	public int g3;

	public string challengeId;

	public int seed;

	public int timer;
	public int carsOnRoadInitial;
	public int carsOnRoadMax = 99999;
	public float injectionTimer;
	public float multiCarInjectionChance;
	public float carsOnRoadIncreaseTimerNormal;

	public float assassinRatioStart;
	public float assassinRatioDecreaseTime;
	public float assassinRatioDecreaseBy;
	public float assassinRatioMin;

	public string useSpecificCars;
	public int world;
	public int order;
	public int bonusTarget;
	public int bonusIncrement;
	public float speedFactor = 1;
	public string events;
	public string name;
	public string roadsPrefabName;
	public string propsPrefab;

	/// <summary>
	/// Defaults are id "none" and seed -1. The copy constructor below copies only id, map, type and
	/// seed.
	/// </summary>
	public ChallengeData()
	{
		challengeId = "none";
		seed = -1;
	}

	public ChallengeData(string id, LevelData.Level map, ChallengeType type) : this()
	{
		challengeId = id;
		this.map = map;
		this.type = type;
	}

	public ChallengeData(string id) : this()
	{
		challengeId = id;
	}

	public ChallengeData(ChallengeData other)
	{
		challengeId = other.challengeId;
		map = other.map;
		type = other.type;
		seed = other.seed;
	}
	
	public int[] goals
	{
		get
		{
			// The array is built from g1, g2 and g3 on the first read and then cached, so later
			// changes to those fields are not seen unless goals is assigned again.
			if(_goals == null)
			{
				_goals = new int[3];
				_goals[0] = g1;
				_goals[1] = g2;
				_goals[2] = g3;
			}
			
			return _goals;
		}
		
		set
		{
			_goals = value;
		}
	}
	
	/// <summary>
	/// Counts how many ascending thresholds the score reaches. With goals 100, 200, 300, a score of
	/// 150 gives 1 and 300 gives 3. It returns -1 only if goals was set to null.
	/// </summary>
	public int StarsEarned(int score)
	{
		if(goals == null) return -1;

		if(score < goals[0]) return 0;
		if(score < goals[1]) return 1;
		if(score < goals[2]) return 2;
		return 3;
	}
}

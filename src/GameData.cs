/// <summary>
/// The missions and their levels, as data in code.
/// </summary>
public class GameData {

	/// <summary>
	/// One shared instance; GameManager reads mission 0 from it.
	/// </summary>
	public static readonly GameData Instance = new GameData ();

	/// <summary>
	/// One mission with five levels, indexed 0 to 4; GameManager caps unlocking at this count.
	/// </summary>
	Mission[] missions = {
		new Mission ("Operation Modular City", "Terrorists hold the city blocks. Clear the streets one level at a time.",
			new Level ("Eliminate the terrorists patrolling the city.", 500),
			new Level ("Clear the terrorists guarding the market.", 750),
			new Level ("Take back the city square.", 1000),
			new Level ("Hunt down the terrorists in the back streets.", 1250),
			new Level ("Defeat the last terrorist squad.", 1500))
	};

	public Mission getSelectedMission (int mission) {
		return missions [mission];
	}

	/// <summary>
	/// No bounds check: an index outside the arrays throws IndexOutOfRangeException.
	/// </summary>
	public Level getSelectedLevel (int mission, int level) {
		return missions [mission].levels [level];
	}
}

public class Mission {

	string name, description;
	public Level[] levels;

	public Mission (string name, string description, params Level[] levels) {
		this.name = name;
		this.description = description;
		this.levels = levels;
	}

	public string getName () {
		return name;
	}

	public string getDescription () {
		return description;
	}
}

public class Level {

	string objective;
	int reward;

	public Level (string objective, int reward) {
		this.objective = objective;
		this.reward = reward;
	}

	public string getObjective () {
		return objective;
	}

	public int getReward () {
		return reward;
	}
}

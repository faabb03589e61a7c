using UnityEngine;

namespace lansaLor {

	public enum GameState {
		Playing, Completed, Failed
	};

	/// <summary>
	/// Counts the kills of the level; when every terrorist it held at Start is dead, the level is
	/// completed, its reward paid and the next level unlocked.
	/// </summary>
	public class GameManager : MonoBehaviour {

		public static GameManager instance;
		public GameState gameState = GameState.Playing;

		int totalTerrorists, terroristKills;

		void Awake () {
			instance = this;
		}

		void Start () {
			totalTerrorists = FindObjectsOfType<TerroristAI> ().Length;
		}

		public void updateTerroristKills () {
			terroristKills++;
			if (terroristKills < totalTerrorists) {
				return;
			}
			gameState = GameState.Completed;
			int level = PlayerPrefs.GetInt ("SelectedLevel");
			PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + GameData.Instance.getSelectedLevel (0, level).getReward ());
			int totalLevels = PlayerPrefs.GetInt ("TotalLevels");
			if (level == totalLevels - 1) {
				PlayerPrefs.SetInt ("TotalLevels", Mathf.Min (totalLevels + 1, GameData.Instance.getSelectedMission (0).levels.Length));
			}
		}
	}
}

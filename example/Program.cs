/*
 * Runs a scripted play-through on the plain engine and prints what the screens show. It builds the
 * main menu, runs frames so its scripts start, watches a rewarded video and presses play. It then
 * builds the city with two enemies, fires four scripted shots over 15 s in half-second steps, and
 * prints the HUD whenever it changes. Last, it rebuilds the menu and counts the unlocked levels.
 */
using System;
using lansaLor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the scenes and runs the frames, printing what the screens show.
/// </summary>
public static class Program {

	public static void Main () {
		// A fixed seed gives UnityEngine.Random the same draws on every run.
		UnityEngine.Random.InitState (7);
		UIManager ui = Scenes.MainMenu ();
		Engine.Run (0.02f);
		Console.WriteLine ("Mission: " + ui.MissionTitleTxt.text + " - " + ui.MissionDescriptionTxt.text);
		Engine.Run (ui.levelDescription.Length * ui.typingSpeed + 0.1f);
		Console.WriteLine ("Objective: " + ui.DescriptionTxt.text + " | " + ui.LevelTxt.text + " | Reward: " + ui.RewardTxt.text);
		StoreUIManager store = UnityEngine.Object.FindObjectOfType<StoreUIManager> ();
		UnityEngine.Object.FindObjectOfType<VideoTasks> ().WatchVideo ();
		Console.WriteLine ("Cash: " + store.CashTxt.text);
		ui.PlayGame ();
		Console.WriteLine ("Scene: " + SceneManager.GetActiveScene ().name);

		GameManager game = Scenes.ModularCity ();
		TerroristAI walker = Scenes.Enemy (new Vector3 (0, 0, 20), TerroristAI.StartBehave.WALKER, TerroristAI.AlertBehave.WAYPOINTS);
		TerroristAI follower = Scenes.Enemy (new Vector3 (15, 0, 0), TerroristAI.StartBehave.IDLE, TerroristAI.AlertBehave.FOLLOWER);
		FPSPlayer player = UnityEngine.Object.FindObjectOfType<FPSPlayer> ();
		Text hitTxt = UnityEngine.Object.FindObjectOfType<HitAnalyser> ().HitTxt;
		(float time, TerroristAI target, float damage, string part)[] shots = {
			(1, follower, 40, "Body"), (8, follower, 100, "Head"), (9, walker, 40, "Body"), (13, walker, 100, "Head")
		};
		string shown = "";
		for (float time = 0; time <= 15; time += 0.5f) {
			foreach (var shot in shots) {
				// Exact float comparison works because 0.5 steps are exact in binary; a shot time
				// off that grid, or past 15, never fires.
				if (shot.time == time) {
					shot.target.ApplyDamage (shot.damage, (shot.target.transform.position - player.transform.position).normalized, shot.part);
				}
			}
			string screen = $"HP {player.hitPoints} | {game.gameState} | {hitTxt.text}";
			if (screen != shown) {
				Console.WriteLine ($"{time:0.0} s: {screen}");
				shown = screen;
			}
			Engine.Run (0.5f);
		}

		ui = Scenes.MainMenu ();
		Engine.Run (0.02f);
		int unlocked = ui.LevelButtons.FindAll (button => button.GetComponent<Image> ().color == Color.white).Count;
		Console.WriteLine ("Levels unlocked: " + unlocked + " | Cash: " + PlayerPrefs.GetInt ("Cash"));
	}
}

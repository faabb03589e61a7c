/*
 * Tests enemy movement, shooting, damage and the level outcome against the plain engine. xUnit
 * builds a new instance per test, and its constructor wipes the static PlayerPrefs, reseeds Random
 * and loads a fresh ModularCity, so no objects or saved values carry over. Enemies are added
 * before the first frame so that GameManager.Start counts them, and timing checks lean on the
 * fixed 0.02 s frame.
 */
using System.Collections.Generic;
using lansaLor;
using UnityEngine;
using Xunit;
using static TerroristAI.AlertBehave;
using static TerroristAI.StartBehave;

public class EnemyTests {

	GameManager game;
	FPSPlayer player;

	public EnemyTests () {
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt ("TotalLevels", 1);
		Random.InitState (1);
		game = Scenes.ModularCity ();
		player = Object.FindObjectOfType<FPSPlayer> ();
	}

	static TerroristAI Alerted (Vector3 position, TerroristAI.AlertBehave alertBehave) {
		TerroristAI enemy = Scenes.Enemy (position, IDLE, alertBehave);
		enemy.canAlertOther = true;
		return enemy;
	}

	/// <summary>
	/// Stops at 2000 frames, 40 s of game time, so a condition that never holds ends the loop and
	/// lets the asserts fail.
	/// </summary>
	static void RunUntil (System.Func<bool> done) {
		for (int frame = 0; frame < 2000 && !done (); frame++)
			Engine.Run (Time.deltaTime);
	}

	[Fact]
	public void WalkerWaitsThenPatrolsItsWaypointsInOrderWhileIdleStays () {
		TerroristAI walker = Scenes.Enemy (new Vector3 (0, 0, 20), WALKER, WAYPOINTS);
		TerroristAI idle = Scenes.Enemy (new Vector3 (20, 0, 0), IDLE, WAYPOINTS);
		Engine.Run (walker.StayTime - 0.1f);
		Assert.Equal (new Vector3 (0, 0, 20), walker.transform.position);
		List<int> visits = new List<int> ();
		for (int frame = 0; frame < 1500; frame++) {
			Engine.Run (Time.deltaTime);
			// Index of a waypoint within 0.6 units; repeats are dropped, so visits records the
			// order of arrivals.
			int near = walker._totalWaypoints.FindIndex (point => Vector3.Distance (point, walker.transform.position) < 0.6f);
			if (near >= 0 && (visits.Count == 0 || visits [^1] != near))
				visits.Add (near);
		}
		Assert.Equal (new[] { 1, 2, 0, 1 }, visits);
		Assert.Equal (new Vector3 (20, 0, 0), idle.transform.position);
	}

	[Fact]
	public void AlertedFollowerRunsToThePlayerThenStopsAndFires () {
		TerroristAI follower = Alerted (new Vector3 (20, 0, 0), FOLLOWER);
		Engine.Run (1);
		Assert.Equal (follower.runSpeed, follower.agent.speed);
		Assert.True (follower.transform.position.x < 17);
		RunUntil (() => player.hitPoints < 100);
		Assert.True (Vector3.Distance (follower.transform.position, player.transform.position) < follower.ShootingDistance);
		Assert.Equal (0, follower.agent.speed);
	}

	[Fact]
	public void AlertedWaypointsEnemyFiresForShootTimeThenMovesToTheNextWaypoint () {
		TerroristAI enemy = Alerted (new Vector3 (0, 0, 10), WAYPOINTS);
		Engine.Run (enemy.ShootTime - 0.1f);
		Assert.True (player.hitPoints < 100);
		Assert.Equal (new Vector3 (0, 0, 10), enemy.transform.position);
		Engine.Run (0.5f);
		Assert.Equal (enemy._totalWaypoints [1], enemy.agent.destination);
		Assert.NotEqual (new Vector3 (0, 0, 10), enemy.transform.position);
	}

	[Fact]
	public void ShotsHitThePlayerAtFireRateAndLeaveBulletEffects () {
		TerroristAI enemy = Alerted (new Vector3 (0, 0, 10), WAYPOINTS);
		Engine.Run (1.5f);
		// Each hit takes PlayerDamageApply off 100, so the points lost divided by it give the
		// number of hits.
		float shots = (100 - player.hitPoints) / enemy.PlayerDamageApply;
		Assert.Equal (4, shots);
		Assert.Equal (4, Object.FindObjectsOfType<destroyedTimer> ().Length);
	}

	[Fact]
	public void ColliderBetweenEnemyAndPlayerBlocksEveryShot () {
		Alerted (new Vector3 (0, 0, 10), WAYPOINTS);
		GameObject wall = new GameObject ("Wall");
		// The straight path from the enemy at z 10 to the player at the origin runs through this
		// unit sphere around z 5.
		wall.transform.position = new Vector3 (0, 1, 5);
		wall.AddComponent<Collider> ().radius = 1;
		Engine.Run (2);
		Assert.Equal (100, player.hitPoints);
		Assert.Empty (Object.FindObjectsOfType<destroyedTimer> ());
	}

	[Fact]
	public void HitLowersHealthAlertsAndPlaysAHitReaction () {
		TerroristAI enemy = Scenes.Enemy (new Vector3 (0, 0, 10), IDLE, WAYPOINTS);
		Engine.Run (0.1f);
		enemy.ApplyDamage (40, new Vector3 (0, 0, 1), "Body");
		Assert.Equal (60, enemy.Health);
		Assert.True (enemy.isAlerted);
		AnimatorStateInfo state = enemy.animator.GetCurrentAnimatorStateInfo (0);
		Assert.True (state.IsName ("Hitted_1") || state.IsName ("Hitted_2") || state.IsName ("Hitted_3"));
	}

	[Fact]
	public void KillingHeadHitLeavesARagdollAndRemovesTheEnemyAndLaterHitsChangeNothing () {
		TerroristAI enemy = Scenes.Enemy (new Vector3 (0, 0, 10), IDLE, WAYPOINTS);
		Scenes.Enemy (new Vector3 (10, 0, 0), IDLE, WAYPOINTS);
		Engine.Run (0.1f);
		Greyman.OffScreenIndicator indicator = Object.FindObjectOfType<Greyman.OffScreenIndicator> ();
		Assert.Equal (2, indicator.targets.Count);
		// Two killing hits: the second lands on a dead enemy, so Health must stay 0 and a single
		// body must remain.
		enemy.ApplyDamage (100, new Vector3 (0, 0, 1), "Head");
		enemy.ApplyDamage (100, new Vector3 (0, 0, 1), "Head");
		// One frame lets the queued Destroy of the enemy take effect.
		Engine.Run (0.02f);
		Assert.False (enemy);
		Assert.Equal (0, enemy.Health);
		TerroristDead body = Assert.Single (Object.FindObjectsOfType<TerroristDead> ());
		// Rigidbody mass defaults to 1, so an AddForce impulse gives a velocity equal to the
		// force.
		Assert.All (body.gameObject.GetComponentsInChildren<Rigidbody> (), rigidbody => Assert.Equal (new Vector3 (0, 0, 12.5f), rigidbody.velocity));
		Assert.Equal ("Head Shot +23", Object.FindObjectOfType<HitAnalyser> ().HitTxt.text);
		Assert.DoesNotContain (enemy.transform, indicator.targets);
		Assert.Equal (GameState.Playing, game.gameState);
	}

	/// <summary>
	/// The reward comes from the selected level; TotalLevels grows only when the selected level is
	/// the last unlocked one, and never past 5. Row (0, 1): 0 == 1 - 1, so 1 becomes 2 and 500 is
	/// paid. Row (0, 3): level 0 is not 2, so 3 stays. Row (4, 5): 4 == 4 and min(6, 5) keeps 5,
	/// paying 1500.
	/// </summary>
	[Theory]
	[InlineData (0, 1, 2, 500)]
	[InlineData (0, 3, 3, 500)]
	[InlineData (4, 5, 5, 1500)]
	public void LastKillCompletesTheLevelPaysItsRewardAndUnlocksTheNext (int selected, int unlocked, int unlockedAfter, int cash) {
		PlayerPrefs.SetInt ("SelectedLevel", selected);
		PlayerPrefs.SetInt ("TotalLevels", unlocked);
		TerroristAI first = Scenes.Enemy (new Vector3 (0, 0, 10), IDLE, WAYPOINTS);
		TerroristAI last = Scenes.Enemy (new Vector3 (10, 0, 0), IDLE, WAYPOINTS);
		// The first frames run GameManager.Start, which counts both enemies, so only the second
		// kill completes the level.
		Engine.Run (0.1f);
		first.ApplyDamage (100, Vector3.zero, "Head");
		last.ApplyDamage (100, Vector3.zero, "Head");
		Assert.Equal (GameState.Completed, game.gameState);
		Assert.Equal (cash, PlayerPrefs.GetInt ("Cash"));
		Assert.Equal (unlockedAfter, PlayerPrefs.GetInt ("TotalLevels"));
	}

	[Fact]
	public void PlayersDeathFailsTheLevelAndEnemiesStopFiring () {
		// Few hit points, so the enemy's fire kills the player well within RunUntil's limit.
		player.hitPoints = 5;
		TerroristAI enemy = Alerted (new Vector3 (0, 0, 10), WAYPOINTS);
		RunUntil (() => game.gameState == GameState.Failed);
		Engine.Run (2.1f);
		Assert.Empty (Object.FindObjectsOfType<destroyedTimer> ());
		Assert.False (enemy.isAlerted);
	}

	[Fact]
	public void FrozenEnemyStopsFiring () {
		TerroristAI enemy = Alerted (new Vector3 (0, 0, 10), WAYPOINTS);
		RunUntil (() => player.hitPoints < 100);
		enemy.setFreez (true);
		float hitPoints = player.hitPoints;
		Engine.Run (1);
		Assert.Equal (hitPoints, player.hitPoints);
	}
}

/*
 * Checks that bullet effects and ragdolls remove themselves on time. Log captures console output,
 * and tests run one at a time because the engine, scene and console are all static.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public static class Log {

	/// <summary>What the action writes to the console.</summary>
	public static string Of (System.Action action) {
		System.IO.StringWriter log = new System.IO.StringWriter ();
		System.IO.TextWriter console = System.Console.Out;
		System.Console.SetOut (log);
		action ();
		System.Console.SetOut (console);
		return log.ToString ();
	}
}

public class EffectTests {

	public EffectTests () {
		SceneManager.LoadScene ("Test");
	}

	[Fact]
	public void EffectIsGoneAfterItsTime () {
		GameObject effect = new GameObject ("BulletEffect");
		effect.AddComponent<destroyedTimer> ()._timeToDestroy = 2;
		Engine.Run (2);
		Assert.True (effect);
		Engine.Run (0.04f);
		Assert.False (effect);
	}

	[Fact]
	public void RagdollPlaysADeathSoundAndIsGoneAfterDeadTime () {
		TerroristAI enemy = Scenes.Enemy (Vector3.zero, TerroristAI.StartBehave.IDLE, TerroristAI.AlertBehave.WAYPOINTS);
		// Disabled so only the copied body runs scripts; Live skips disabled behaviours.
		enemy.enabled = false;
		// The copy is named DeadBody(Clone) and made active, which the log line checked below
		// depends on.
		GameObject body = Object.Instantiate (enemy.DeadBody, Vector3.zero, Quaternion.identity);
		Assert.Contains ("DeadBody(Clone) plays DeathSound", Log.Of (() => Engine.Run (0.02f)));
		Engine.Run (body.GetComponent<TerroristDead> ().deadTime - 0.04f);
		Assert.True (body);
		Engine.Run (0.04f);
		Assert.False (body);
	}
}

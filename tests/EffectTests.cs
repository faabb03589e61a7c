using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class EffectTests {

	[Fact]
	public void EffectIsGoneAfterItsTime () {
		SceneManager.LoadScene ("Test");
		GameObject effect = new GameObject ("BulletEffect");
		effect.AddComponent<destroyedTimer> ()._timeToDestroy = 2;
		Engine.Run (2);
		Assert.True (effect);
		Engine.Run (0.04f);
		Assert.False (effect);
	}
}

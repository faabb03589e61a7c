// Stand-in for the FPS kit's player controller: only the hit points and the damage that enemies apply.
using UnityEngine;

public class FPSPlayer : MonoBehaviour {

	public float hitPoints = 100;

	/// <summary>
	/// At 0 the player is dead and the level is lost; hits on a dead player are ignored.
	/// </summary>
	public void ApplyDamage (float damage, Transform attacker, bool isMeleeAttack)
	{
		if (hitPoints <= 0) {
			return;
		}
		hitPoints -= damage;
		if (hitPoints <= 0) {
			hitPoints = 0;
			lansaLor.GameManager.instance.gameState = lansaLor.GameState.Failed;
		}
	}
}

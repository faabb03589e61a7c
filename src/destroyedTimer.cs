/*
 * Destroys its GameObject _timeToDestroy seconds after it starts.
 */
using UnityEngine;

public class destroyedTimer : MonoBehaviour {
	public float _timeToDestroy = 2;
	void Start () {
		Destroy (this.gameObject, _timeToDestroy);
	}
}

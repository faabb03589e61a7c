/*
 * Plays a random death sound from this object's AudioSource as soon as it spawns, then destroys
 * the object after deadTime seconds.
 */
using UnityEngine;

public class TerroristDead : MonoBehaviour {

	AudioSource Audios;
	public AudioClip[] DeadSounds;

	public float deadTime=3;
	void Start () {
		Audios = GetComponent<AudioSource> ();
		Audios.PlayOneShot (DeadSounds [Random.Range (0, DeadSounds.Length)]);
		Destroy (this.gameObject, deadTime);
	}
}

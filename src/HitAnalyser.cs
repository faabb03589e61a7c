using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the last hit on the HUD.
/// </summary>
public class HitAnalyser : MonoBehaviour {

	public Text HitTxt;

	public void OnSetHit (string hitName, int points) {
		HitTxt.text = hitName + " +" + points;
	}
}

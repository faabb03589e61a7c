// Stand-in for the device's toast: the message is logged.
using UnityEngine;

public static class AndroidToast {

	public static void ShowToastNotification (string message)
	{
		Debug.Log ("Toast: " + message);
	}
}

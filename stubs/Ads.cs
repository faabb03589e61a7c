// Stand-in for the ads and services package (ad network, analytics, sharing, loading screen, dialogue box):
// a rewarded video "plays" with the result set in videoResult; the rest logs what it would show or send.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace lansaLor.Ads {

	public enum RewardType { Cash }

	public enum RewardedVideoResult { Finished, Skipped, Failed }

	public class AdsManager : MonoBehaviour {

		public static AdsManager Instance;
		public static Action<RewardType, RewardedVideoResult, int> rewardedVideoCallBack;

		public bool videoReady = true;
		public RewardedVideoResult videoResult = RewardedVideoResult.Finished;

		void Awake ()
		{
			Instance = this;
		}

		public bool isAvailable_Unity ()
		{
			return videoReady;
		}

		public void ShowUnityAds_RewardedVideo (RewardType type, int value)
		{
			rewardedVideoCallBack?.Invoke (type, videoResult, value);
		}

		public void showLoading (string scene)
		{
			SceneManager.LoadScene (scene);
		}

		public void setCanvasParent (GameObject canvas)
		{
			transform.SetParent (canvas.transform);
		}

		public void OnSettingScreen ()
		{
			Debug.Log ("Ad: interstitial");
		}

		public void UpdateAnalytics (string eventName)
		{
			Debug.Log ("Analytics: " + eventName);
		}

		public void Share ()
		{
			Debug.Log ("Share: " + Application.identifier);
		}

		public void ShowDialogueBox (string title, string message, string ok, string accept)
		{
			Debug.Log ("Dialogue: " + title + " " + message);
		}
	}
}

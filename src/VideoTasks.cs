/*
 * Offers a rewarded video ad and counts completed views in the AdsCounter pref. WatchVideo
 * subscribes videoCallBack to the static reward event and shows the ad. The callback unsubscribes
 * first. A finished view increments the counter, credits the store with 100 and shows a
 * confirmation; a failed or skipped view only shows a toast.
 */
using UnityEngine;
using lansaLor.Ads;
using UnityEngine.UI;

public class VideoTasks : MonoBehaviour {

	public GameObject watchVideoObj;
	public Button watchBtn;
	public Text rewardTxt;

	/// <summary>
	/// counterValue mirrors the AdsCounter pref.
	/// </summary>
	public int counterValue,currentTask;

	void Start () {
		if (!PlayerPrefs.HasKey ("AdsCounter")) {
			PlayerPrefs.SetInt ("AdsCounter", 0);
		}
		counterValue = PlayerPrefs.GetInt ("AdsCounter");
	}

	public void WatchVideo()
	{
		// The callback is subscribed once just before showing the ad (an earlier subscription that was
		// never called is dropped first) and removed on its first call, so each completed view pays only once.
		if (AdsManager.Instance.isAvailable_Unity ()) {
			AdsManager.rewardedVideoCallBack -= videoCallBack;
			AdsManager.rewardedVideoCallBack += videoCallBack;
			AdsManager.Instance.ShowUnityAds_RewardedVideo ( RewardType.Cash,100);
		} else {
			AndroidToast.ShowToastNotification ("Not available yet! Try again.");
		}
	}

	void videoCallBack(RewardType typeOfReward, RewardedVideoResult resultOfVideo, int valueOfReward)
	{
		AdsManager.rewardedVideoCallBack -= videoCallBack;
		if (resultOfVideo == RewardedVideoResult.Finished) {
			PlayerPrefs.SetInt ("AdsCounter", PlayerPrefs.GetInt ("AdsCounter") + 1);
			counterValue = PlayerPrefs.GetInt ("AdsCounter");
			if (FindObjectOfType<StoreUIManager> ()) {
				// The store receives a fixed 100, while the dialog shows valueOfReward; the two
				// agree because WatchVideo requests 100.
				FindObjectOfType<StoreUIManager> ().UpdateCash (100);
			}
			AdsManager.Instance.ShowDialogueBox ("Congrat!", "You have successfully watched video, you have recieved " + valueOfReward.ToString () + " $ reward.", "OK", "Accept");
			AdsManager.Instance.UpdateAnalytics ("Watched_Video");
		} else if (resultOfVideo == RewardedVideoResult.Failed) {
			AndroidToast.ShowToastNotification ("Video Failed");
		} else if (resultOfVideo == RewardedVideoResult.Skipped) {
			AndroidToast.ShowToastNotification ("Video Skipped");
		}
	}

}

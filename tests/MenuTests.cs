/*
 * Tests for the main menu scene, driving UIManager and StoreUIManager directly. The constructor
 * resets PlayerPrefs, loads the scene, finds the store manager and advances the engine briefly so
 * the scene settles before any assertion. Tests then advance simulated time with Engine.Run and
 * check CanvasGroup fade state, current menu names, typed text, saved PlayerPrefs values and log
 * lines captured by Log.Of.
 */
using System.Linq;
using lansaLor.Ads;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests {

	UIManager ui;
	StoreUIManager store;

	/// <summary>
	/// xUnit builds a new instance for every test, so this runs before each one and every test
	/// starts as a first launch with no cash and no saved level.
	/// </summary>
	public MenuTests () {
		PlayerPrefs.DeleteAll ();
		ui = Scenes.MainMenu ();
		store = Object.FindObjectOfType<StoreUIManager> ();
		Engine.Run (0.02f);
	}

	CanvasGroup Menu (string name) {
		// First throws if no menu GameObject has this name, so a typo fails the test instead of
		// returning null.
		return ui.Menues.First (menu => menu.gameObject.name == name);
	}

	[Fact]
	public void OpenMenuFadesInAndIsInteractableOnlyAtFullAlpha () {
		ui.OpenMenu ("Settings");
		// Partway through the fade, alpha must be strictly between empty and full, and input stays
		// blocked until it reaches full.
		Engine.Run (0.2f);
		Assert.InRange (Menu ("Settings").alpha, 0.1f, 0.9f);
		Assert.False (Menu ("Settings").interactable);
		Engine.Run (0.4f);
		Assert.Equal (1, Menu ("Settings").alpha);
		Assert.True (Menu ("Settings").interactable && Menu ("Settings").blocksRaycasts);
		Assert.Equal (0, Menu ("MainMenu").alpha);
		Assert.False (Menu ("MainMenu").interactable || Menu ("MainMenu").blocksRaycasts);
	}

	[Theory]
	[InlineData ("ExitMenu", "MainMenu")]
	[InlineData ("MainMenu", "ExitMenu")]
	[InlineData ("LevelSelection", "MainMenu")]
	[InlineData ("Settings", "MainMenu")]
	public void BackLeavesEachMenu (string from, string to) {
		ui.OpenMenu (from);
		ui.Back ();
		Assert.Equal (to, ui.currentMenu);
	}

	[Fact]
	public void BackInTheStoreStepsToCategoriesFirst () {
		ui.OpenMenu ("Store");
		store.OpenSubmenu ("Weapons");
		ui.Back ();
		Assert.Equal (("Store", "Categories"), (ui.currentMenu, store.currentSubmenu));
		// The sequence comparison requires exactly two submenus, with Categories fully visible and
		// the other hidden.
		Assert.Equal (new[] { 1f, 0f }, store.Submenues.Select (submenu => submenu.alpha));
		ui.Back ();
		Assert.Equal ("MainMenu", ui.currentMenu);
	}

	[Theory]
	[InlineData ("Settings", true)]
	[InlineData ("ExitMenu", true)]
	[InlineData ("LevelSelection", false)]
	public void SettingsAndExitMenuShowAnAd (string menu, bool showsAd) {
		// Log.Of returns the log text written while the action runs.
		Assert.Equal (showsAd, Log.Of (() => ui.OpenMenu (menu)).Contains ("Ad: interstitial"));
	}

	[Fact]
	public void FirstLaunchUnlocksOneLevelAndTypesItsObjective () {
		Assert.Equal (new[] { Color.white, Color.grey, Color.grey, Color.grey, Color.grey }, ui.LevelButtons.Select (button => button.GetComponent<Image> ().color));
		Assert.Equal (0, PlayerPrefs.GetInt ("SelectedLevel"));
		string objective = GameData.Instance.getSelectedLevel (0, 0).getObjective ();
		// After three typing intervals, four characters are expected, and the level and reward
		// text stay empty until typing ends.
		Engine.Run (ui.typingSpeed * 3);
		Assert.Equal (objective.Substring (0, 4), ui.DescriptionTxt.text);
		Assert.Equal ("", ui.LevelTxt.text + ui.RewardTxt.text);
		Assert.False (ui.GameStartPanel.activeSelf);
		Engine.Run (ui.typingSpeed * objective.Length);
		Assert.Equal ((objective, "Level: 1", "500"), (ui.DescriptionTxt.text, ui.LevelTxt.text, ui.RewardTxt.text));
		Assert.True (ui.GameStartPanel.activeSelf);
	}

	[Fact]
	public void LockedLevelSaysSoWithoutStartPanel () {
		ui.SelectLevel (2);
		// Thirty seconds outlasts any typing, so a missing start panel is not just a timing
		// effect.
		Engine.Run (30);
		Assert.Equal ("You have to complete the previous level", ui.DescriptionTxt.text);
		Assert.False (ui.GameStartPanel.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("SelectedLevel"));
	}

	[Fact]
	public void PlayGameLoadsModularCity () {
		ui.PlayGame ();
		Assert.Equal ("ModularCity", SceneManager.GetActiveScene ().name);
	}

	[Theory]
	[InlineData ("Share", "Share: com.example.shooter")]
	[InlineData ("MoreGames", "/developer?id=")]
	[InlineData ("Rateus", "/details?id=com.example.shooter")]
	[InlineData ("Privacy", "/privacy-policy/")]
	public void EachLinkButtonDoesItsOneThing (string button, string done) {
		string log = Log.Of (() => ui.OnButtonClick (button));
		Assert.Contains (done, log);
		// Exactly one non-empty log line shows the button did nothing besides its own action.
		Assert.Single (log.Trim ().Split ('\n'));
	}

	[Fact]
	public void FinishedVideoPays100CashOnceAndCountsOneView () {
		VideoTasks video = Object.FindObjectOfType<VideoTasks> ();
		video.WatchVideo ();
		// The null-conditional call pays only if WatchVideo registered a callback.
		AdsManager.rewardedVideoCallBack?.Invoke (RewardType.Cash, RewardedVideoResult.Finished, 100);
		Assert.Equal ((100, "100", 1), (PlayerPrefs.GetInt ("Cash"), store.CashTxt.text, video.counterValue));
	}

	[Theory]
	[InlineData (false, RewardedVideoResult.Finished, "Toast: Not available yet! Try again.")]
	[InlineData (true, RewardedVideoResult.Skipped, "Toast: Video Skipped")]
	[InlineData (true, RewardedVideoResult.Failed, "Toast: Video Failed")]
	public void VideoThatIsNotWatchedSaysSoAndPaysNothing (bool ready, RewardedVideoResult result, string toast) {
		// With the video not ready, even a Finished result must pay nothing and leave the view
		// counter at zero.
		AdsManager.Instance.videoReady = ready;
		AdsManager.Instance.videoResult = result;
		Assert.Contains (toast, Log.Of (() => Object.FindObjectOfType<VideoTasks> ().WatchVideo ()));
		Assert.Equal ((0, 0), (PlayerPrefs.GetInt ("Cash"), PlayerPrefs.GetInt ("AdsCounter")));
	}
}

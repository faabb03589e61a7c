/*
 * Builds in code the object trees that the scripts' public fields expect: the main menu with its
 * store, the city scene, and armed enemies. MainMenu and ModularCity each start by loading a
 * scene, which destroys every object, so references from an earlier build are dead afterwards;
 * Enemy loads nothing and adds to the current scene. AddComponent runs Awake at once, so fields
 * assigned after it are still unset during Awake and are in place only by Start on the first
 * frame.
 */
using System.Linq;
using Greyman;
using lansaLor;
using lansaLor.Ads;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes in code, as the editor would; art and sounds are blank placeholders.
/// </summary>
public static class Scenes {

	/// <summary>
	/// SetParent keeps the world position, so the new child stays at the world origin until it is
	/// placed.
	/// </summary>
	static GameObject Child (GameObject parent, string name) {
		GameObject child = new GameObject (name);
		child.transform.SetParent (parent.transform);
		return child;
	}

	static T Add<T> (GameObject parent, string name) where T : Component, new() {
		return Child (parent, name).AddComponent<T> ();
	}

	static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}

	public static UIManager MainMenu () {
		SceneManager.LoadScene ("MainMenu");
		// Made before the UI so AdsManager.Instance is already set by its Awake.
		new GameObject ("AdsManager").AddComponent<AdsManager> ();
		GameObject canvas = new GameObject ("Canvas");
		UIManager ui = Add<UIManager> (canvas, "UIManager");
		ui.canvasObjRef = canvas;
		// The order fixes the indices used below: 1 is LevelSelection and 4 is Store.
		ui.Menues = new[] { "MainMenu", "LevelSelection", "Settings", "ExitMenu", "Store" }.Select (name => Add<CanvasGroup> (canvas, name)).ToArray ();
		GameObject levelSelection = ui.Menues [1].gameObject;
		ui.MissionTitleTxt = Add<Text> (levelSelection, "MissionTitleTxt");
		ui.MissionDescriptionTxt = Add<Text> (levelSelection, "MissionDescriptionTxt");
		ui.DescriptionTxt = Add<Text> (levelSelection, "DescriptionTxt");
		ui.ObjectiveTxt = Add<Text> (levelSelection, "ObjectiveTxt");
		ui.LevelTxt = Add<Text> (levelSelection, "LevelTxt");
		ui.RewardTxt = Add<Text> (levelSelection, "RewardTxt");
		ui.GameStartPanel = Child (levelSelection, "GameStartPanel");
		ui.LevelParent = Child (levelSelection, "LevelParent");
		// Five buttons, one per level of GameData's mission; each Image starts white.
		for (int level = 1; level <= 5; level++) {
			Add<Button> (ui.LevelParent, "Level" + level).gameObject.AddComponent<Image> ();
		}
		ui.Locked = new Sprite ();
		ui.Unlocked = new Sprite ();
		StoreUIManager store = ui.Menues [4].gameObject.AddComponent<StoreUIManager> ();
		store.Submenues = new[] { "Categories", "Weapons" }.Select (name => Add<CanvasGroup> (store.gameObject, name)).ToArray ();
		store.CashTxt = Add<Text> (store.gameObject, "CashTxt");
		VideoTasks video = Add<VideoTasks> (store.gameObject, "VideoTasks");
		video.watchVideoObj = Child (video.gameObject, "WatchVideo");
		video.watchBtn = video.watchVideoObj.AddComponent<Button> ();
		video.rewardTxt = Add<Text> (video.watchVideoObj, "RewardTxt");
		return ui;
	}

	public static GameManager ModularCity () {
		SceneManager.LoadScene ("ModularCity");
		// GameManager.Start counts the TerroristAI objects on the first frame, so enemies must be
		// added before the engine runs.
		GameManager manager = new GameObject ("GameManager").AddComponent<GameManager> ();
		GameObject player = new GameObject ("Player");
		player.tag = "Player";
		player.AddComponent<FPSPlayer> ();
		// Gives the player a sphere of radius 0.5 for Physics.Raycast to hit.
		player.AddComponent<Collider> ();
		GameObject hud = new GameObject ("HUD");
		hud.AddComponent<HitAnalyser> ().HitTxt = Add<Text> (hud, "HitTxt");
		new GameObject ("OffScreenIndicator").AddComponent<OffScreenIndicator> ();
		return manager;
	}

	/// <summary>
	/// An enemy at position, its three waypoints 4 units around it, and its two prefabs.
	/// </summary>
	public static TerroristAI Enemy (Vector3 position, TerroristAI.StartBehave startBehave, TerroristAI.AlertBehave alertBehave) {
		GameObject root = new GameObject ("Terrorist");
		root.transform.position = position;
		TerroristAI enemy = root.AddComponent<TerroristAI> ();
		enemy._StartBehave = startBehave;
		enemy._AlertBehave = alertBehave;
		enemy.agent = root.AddComponent<NavMeshAgent> ();
		enemy.animator = root.AddComponent<Animator> ();
		root.AddComponent<AudioSource> ();
		enemy.FireSound = Clip ("FireSound");
		enemy.AlertDialogues = new[] { Clip ("AlertDialogue") };
		enemy.model = Child (root, "Model");
		enemy.gunModel = Child (enemy.model, "Gun");
		enemy.muzzle = Child (enemy.gunModel, "Muzzle");
		// Placed after parenting, since Child leaves it at the origin; it ends 1.5 units above the
		// enemy's position.
		enemy.muzzle.transform.position = position + new Vector3 (0, 1.5f, 0);
		GameObject wayPoints = new GameObject ("WayPoints");
		enemy.wayPoints = wayPoints.transform;
		// Under a separate root, so the points stay put as the enemy moves; for an enemy at (0, 0,
		// 20) they are (4, 0, 20), (4, 0, 24) and (0, 0, 24).
		foreach (Vector3 offset in new[] { new Vector3 (4, 0, 0), new Vector3 (4, 0, 4), new Vector3 (0, 0, 4) }) {
			Child (wayPoints, "WayPoint").transform.position = position + offset;
		}
		enemy.BulletEffect = new GameObject ("BulletEffect");
		enemy.BulletEffect.AddComponent<destroyedTimer> ();
		// Inactive, so FindObjectsOfType skips the template; Instantiate makes each copy active.
		enemy.BulletEffect.SetActive (false);
		enemy.DeadBody = new GameObject ("DeadBody");
		enemy.DeadBody.AddComponent<AudioSource> ();
		enemy.DeadBody.AddComponent<TerroristDead> ().DeadSounds = new[] { Clip ("DeathSound") };
		Add<Rigidbody> (enemy.DeadBody, "Spine");
		Add<Rigidbody> (enemy.DeadBody, "Head");
		enemy.DeadBody.SetActive (false);
		return enemy;
	}
}

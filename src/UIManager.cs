/*
 * Runs the main menu. OpenMenu hides every CanvasGroup except the named one, which Update fades in
 * before enabling input, and Back maps each menu to its parent. Level progress lives in
 * PlayerPrefs: TotalLevels counts unlocked levels and SelectedLevel is the level to play.
 * SelectLevel types out the level's objective, or a locked message, letter by letter in a
 * coroutine. The start panel shows only for unlocked levels.
 */
using UnityEngine;
using System.Collections;
using lansaLor.Ads;
using UnityEngine.UI;
using System.Collections.Generic;
using System;


public class UIManager : MonoBehaviour {
	public GameObject canvasObjRef;
    public CanvasGroup[] Menues;
    public string currentMenu = "MainMenu";
	bool canChange;
	CanvasGroup CurrentMenuCG;
	public float changeSpeed = 2;

    public Text DescriptionTxt;

    public string levelDescription = "Hello world!";
    public float typingSpeed = 0.5f;

    public Text LevelTxt,MissionTitleTxt,MissionDescriptionTxt;
    public GameObject GameStartPanel;

    public List<Button> LevelButtons = new List<Button>();
    public Text ObjectiveTxt, RewardTxt;
    private int currentLevel;

    public GameObject LevelParent;

    public Sprite Locked, Unlocked;


	void Start ()
    {
        Time.timeScale = 1;
        OpenMenu("MainMenu");

        // Default progress is one unlocked level, with level 0 selected.
        if (!PlayerPrefs.HasKey("TotalLevels"))
        {
            PlayerPrefs.SetInt("TotalLevels", 1);
        }
        if (!PlayerPrefs.HasKey("SelectedLevel"))
        {
            PlayerPrefs.SetInt("SelectedLevel", 0);
        }
        LevelButtons.Clear();
        for (int a=0;a<LevelParent.transform.childCount;a++)
        {
            LevelButtons.Add(LevelParent.transform.GetChild(a).gameObject.GetComponent<Button>());
        }
        MissionTitleTxt.text = GameData.Instance.getSelectedMission(0).getName();
        MissionDescriptionTxt.text = GameData.Instance.getSelectedMission(0).getDescription();
        UpdateLevelsUI();
        // Preselects the highest unlocked level; for example, TotalLevels 3 selects index 2.
        SelectLevel(PlayerPrefs.GetInt("TotalLevels")-1);
		if (AdsManager.Instance) {
			AdsManager.Instance.setCanvasParent (canvasObjRef);
		}
    }
    
    void UpdateLevelsUI()
    {
        for (int a=0;a<LevelButtons.Count;a++)
        {
            // Index 0 is level 1, so buttons below TotalLevels are tinted white and the rest grey.
            if(a < PlayerPrefs.GetInt("TotalLevels"))
            {
                LevelButtons[a].GetComponent<Image>().color = Color.white;
            } else
            {
                LevelButtons[a].GetComponent<Image>().color = Color.grey;
            }
        }
    }
    /// <summary>
    /// Level, reward and start panel stay hidden while the message types. A 10-character message at
    /// typingSpeed 0.5 takes 5 seconds before they reappear. The reward is read from mission 0.
    /// </summary>
    IEnumerator typeMyMessage(string _message,bool isUnlocked)
    {
        DescriptionTxt.text = string.Empty;
        LevelTxt.text = string.Empty;
        RewardTxt.text = string.Empty;
        if (GameStartPanel.activeInHierarchy)
        {
            GameStartPanel.SetActive(false);
        }
        foreach(char _asci in _message)
        {
            DescriptionTxt.text += _asci;
            yield return new WaitForSeconds(typingSpeed);
        }
        LevelTxt.text = "Level: " + (currentLevel+1).ToString();
        RewardTxt.text = GameData.Instance.getSelectedLevel(0, currentLevel).getReward().ToString();
        // The start panel shows only for playable levels.
        GameStartPanel.SetActive(isUnlocked);
        StopAllCoroutines();
    }

    void Update () {

		if (canChange) {
			// Alpha rises by changeSpeed per second, so at 2 a hidden menu is fully shown after
			// 0.5 s. Only then does it accept clicks.
			if (CurrentMenuCG.alpha != 1) {
				CurrentMenuCG.alpha = Mathf.MoveTowards (CurrentMenuCG.alpha, 1, Time.deltaTime * changeSpeed);
			} else {
				CurrentMenuCG.interactable = true;
				CurrentMenuCG.blocksRaycasts = true;
				canChange = false;
			}
		}
	}
	public void OpenMenu(string Name)
	{
		// Menus are matched by GameObject name. An unknown name hides every group and leaves
		// currentMenu unchanged.
		foreach (CanvasGroup _cg in Menues) {
			if (_cg.gameObject.name == Name) {
				currentMenu = Name;
				CurrentMenuCG = _cg;
				canChange = true;

			} else {
				_cg.alpha = 0;


				_cg.interactable = false;
				_cg.blocksRaycasts = false;


			}
		}
        if(currentMenu.Equals("Settings") || currentMenu.Equals("ExitMenu"))
        {
            AdsManager.Instance.OnSettingScreen();

        }
        // Each menu change is reported to analytics under the menu's name.
        AdsManager.Instance.UpdateAnalytics(currentMenu);
	}

	public void Back()
	{
		// Back from MainMenu opens the exit prompt. In Store, Back first returns to the Categories
		// submenu, then to MainMenu. Other menu names do nothing.
		switch (currentMenu) {
		case "ExitMenu":
			OpenMenu ("MainMenu");
			break;
		case "MainMenu":
			OpenMenu ("ExitMenu");
			break;
		case "LevelSelection":
			OpenMenu ("MainMenu");
			break;
		case "Settings":
			OpenMenu ("MainMenu");
			break;
        case "Store":
            StoreUIManager _storeUI = GameObject.FindObjectOfType<StoreUIManager>();
            if (_storeUI.currentSubmenu=="Categories")
            {
                OpenMenu("MainMenu");
            } else
            {
                _storeUI.OpenSubmenu("Categories");
            }
            break;
		default:
			break;
		}
	}
	public void PlayGame()
	{
		AdsManager.Instance.showLoading ("ModularCity");
	}

    public void SelectLevel(int lvl)
    {
        currentLevel = lvl;
        // A locked level still updates currentLevel for the level label, but SelectedLevel keeps
        // the last playable choice.
        if(lvl < PlayerPrefs.GetInt("TotalLevels"))
        {
            PlayerPrefs.SetInt("SelectedLevel", lvl);
            levelDescription = GameData.Instance.getSelectedLevel(0, lvl).getObjective();
            // Stopping the running typewriter first keeps two messages from interleaving in
            // DescriptionTxt.
            StopAllCoroutines();
            StartCoroutine(typeMyMessage(levelDescription, true));
        } else
        {
            levelDescription = "You have to complete the previous level";
            StopAllCoroutines();
            StartCoroutine(typeMyMessage(levelDescription, false));
        }
    }

	public void quitApplication()
	{
		Application.Quit ();
	}

	public void OnButtonClick(string typeOfButton)
	{
		// Opens the store, rating or privacy page for the given button key; the rating page uses
		// this app's identifier.
		if (typeOfButton.Equals ("Share")) {
            AdsManager.Instance.Share ();
		} else if (typeOfButton.Equals ("MoreGames")) {
			Application.OpenURL ("https://play.google.com/store/apps/developer?id=VALMEVEX+Studios");
		} else if (typeOfButton.Equals ("Rateus")) {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.identifier);
		} else if (typeOfButton.Equals ("Privacy")) {
			Application.OpenURL ("https://zalremex.wordpress.com/privacy-policy/");
		}
	}



}

using UnityEngine;
using UnityEngine.UI;

public class StoreUIManager : MonoBehaviour {

	public CanvasGroup[] Submenues;
	public string currentSubmenu = "Categories";
	public Text CashTxt;

	/// <summary>
	/// Submenus are matched by GameObject name, as in UIManager.OpenMenu; the others are hidden.
	/// </summary>
	public void OpenSubmenu (string Name) {
		foreach (CanvasGroup _cg in Submenues) {
			bool isOpen = _cg.gameObject.name == Name;
			if (isOpen) {
				currentSubmenu = Name;
			}
			_cg.alpha = isOpen ? 1 : 0;
			_cg.interactable = isOpen;
			_cg.blocksRaycasts = isOpen;
		}
	}

	public void UpdateCash (int amount) {
		PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + amount);
		CashTxt.text = PlayerPrefs.GetInt ("Cash").ToString ();
	}
}

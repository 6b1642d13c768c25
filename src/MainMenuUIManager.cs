/*
 * Drives the main-menu flow by switching which of four panels is active, saving each choice to
 * PlayerPrefs and finally loading scene 1. Level mode goes main menu, mode, level, controls; user
 * mode skips the level panel. ControlBackButtonPressed reads back the "modeSelected" value written
 * by ModeSelectPressed to pick its return panel, so that value must be saved first. Each handler
 * looks up the sound, ad and popup managers by object name every time it runs, so those objects
 * must exist under exactly those names.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUIManager : MonoBehaviour
{
	public GameObject mainMenu;
	public GameObject selectMode;
	public GameObject selectControls;
	public GameObject selectLevel;
	/// <summary>
	/// Lock icons for levels 1 to 15; CheckLevelStatus reads indexes 0 through 14, so this needs at
	/// least 15 entries.
	/// </summary>
	public GameObject[] locks;

	void Start()
	{
		mainMenu.gameObject.SetActive (true);
	}

	void Update()
	{
		// Escape is handled only while the main menu panel is visible, so it does nothing on the
		// mode, level or controls panels.
		if(mainMenu.gameObject.activeInHierarchy)
		{
			if ( Input.GetKeyDown (KeyCode.Escape) ) 
			{
				GameObject.Find ("PopupManager").GetComponent<PopUpManager>().displayApplicationQuitPopup();
			} 
		}
	}

	public void StartButtonPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();

		mainMenu.gameObject.SetActive (false);
		selectMode.gameObject.SetActive (true);
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager>().showChartboostInterstitial ();
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager>().loadChartboostInterstitial ();
	}

	public void MoreGamesPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();

		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager>().showMoreApps ();
	}

	public void AppOfTheDayPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();

		// Tries the rewarded-video check first, then the second video check, and only when neither
		// has a video shows an interstitial and a "Sorry" popup; the interstitial is reloaded
		// right after being shown.
		if(GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager>()._isChartboostHasRewardedVideo())
		{
			GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager>().showChartboostVideo ();
		}
		else if(GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager>().isLeadboltVideoAvailable())
		{
			GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager>().showLeadboltVideo ();
		}
		else
		{
			GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager>().showChartboostInterstitial ();
			GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager>().loadChartboostInterstitial ();
			GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().DisplayPopUp ();
			GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().popUpHeadingText.text = "Sorry";
			GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().popUpMessageText.text = "No Game Available. Please try again later!";
		}
	}

	public void RateUsPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();

		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager>().showRateUs ();
	}

	public void ModeSelectPressed(int i)  //Mode Select Button Pressed  // 1: Level Mode// 2:User Mode
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();

		// Any value other than 1 or 2 only plays the click sound and leaves every panel as it was.
		if (i == 1) {  //Level Mode
			PlayerPrefs.SetInt ("modeSelected", 1);
			PlayerPrefs.Save ();
			selectMode.gameObject.SetActive (false);
			selectLevel.gameObject.SetActive (true);
			CheckLevelStatus ();
		} else if (i == 2) { //User Mode
			PlayerPrefs.SetInt ("modeSelected", 2);
			PlayerPrefs.Save ();
			selectMode.gameObject.SetActive (false);
			selectControls.gameObject.SetActive (true);
			GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager>().showLeadboltInterstitial ();
			GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager>().loadLeadboltInterstitial ();
		}
	}

	public void ModeBackButtonPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();

		selectMode.gameObject.SetActive (false);
		mainMenu.gameObject.SetActive (true);
	}

	public void CheckLevelStatus()
	{
		// Level keys are 1-based ("level1Locked" to "level15Locked") while locks is 0-based, hence
		// i - 1. A missing key reads as 0 and hides the lock; a stored value other than 0 or 1
		// leaves that icon unchanged.
		for (int i = 1; i < 16; i++) 
		{
			if (PlayerPrefs.GetInt ("level" + i + "Locked") == 0) {
				locks [i - 1].gameObject.SetActive (false);
			} else if (PlayerPrefs.GetInt ("level" + i + "Locked") == 1) {
				locks [i - 1].gameObject.SetActive (true);
			}
		}
	}

	public void LevelSelected(int i)
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();

		// Same lock rule as CheckLevelStatus: 0, or no saved key, lets the level through; 1 shows
		// the popup; any other value does nothing beyond the sound.
		if (PlayerPrefs.GetInt ("level" + i + "Locked") == 0) {
			PlayerPrefs.SetInt ("levelSelected", i);
			PlayerPrefs.Save ();
			selectLevel.gameObject.SetActive (false);
			selectControls.gameObject.SetActive (true);
		} else if (PlayerPrefs.GetInt ("level" + i + "Locked") == 1) {
			GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().DisplayPopUp ();
			GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().popUpHeadingText.text = "Sorry";
			GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().popUpMessageText.text = "Please unlock this level first by playing the previous levels";
		}
	}

	public void LevelBackButtonPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();

		selectLevel.gameObject.SetActive (false);
		selectMode.gameObject.SetActive (true);
	}

	public void ControlsSelected(int i)
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();

		PlayerPrefs.SetInt ("controlsSelected", i);
		PlayerPrefs.Save ();
		// All choices are saved before scene 1 loads; in user mode "levelSelected" keeps whatever
		// value was stored earlier.
		Application.LoadLevel (1);
	}

	public void ControlBackButtonPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();

		// If "modeSelected" is neither 1 nor 2, the controls panel stays open.
		if (PlayerPrefs.GetInt ("modeSelected") == 1) {
			selectControls.gameObject.SetActive (false);
			selectLevel.gameObject.SetActive (true);
		} else if (PlayerPrefs.GetInt ("modeSelected") == 2) {
			selectControls.gameObject.SetActive (false);
			selectMode.gameObject.SetActive (true);
		}
	}
}

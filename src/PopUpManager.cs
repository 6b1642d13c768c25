/*
 * Shows the general or the quit pop-up by activating its object; nothing here hides them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpManager : MonoBehaviour
{
	public GameObject popUp;
	public GameObject quitPopUp;
	public Text popUpHeadingText;
	public Text popUpMessageText;

	public void DisplayPopUp()
	{
		popUp.SetActive (true);
	}

	public void displayApplicationQuitPopup()
	{
		quitPopUp.SetActive (true);
	}
}

using UnityEngine;

public class SoundManager : MonoBehaviour
{
	/// <summary>Plays the button click on this object's AudioSource.</summary>
	public void playSound()
	{
		GetComponent<AudioSource> ().Play ();
	}
}

/*
 * Hides this screen and shows the assigned next screen when advanced.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

	public GameObject nextScreen;
	public GameObject unlockButton;

	public void GoNext(){
		gameObject.SetActive(false);
		nextScreen.SetActive(true);
	}
}

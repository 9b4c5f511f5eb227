/*
 * Popup that hides itself three seconds after each enable, or sooner when closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBox : MonoBehaviour {

	private float t;
	public Text message;

	private void OnEnable () {
		t = 0;
	}

	private void Update(){
		t += Time.deltaTime;
		if(t > 3){
			gameObject.SetActive(false);
		}
	}

	public void Close(){
		gameObject.SetActive(false);
	}
}

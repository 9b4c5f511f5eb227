/*
 * Player name entry screen that grows a list of input fields on demand and, when advancing, stores
 * the non-empty names in the shared status before switching screens. Each added field is cloned
 * from a template, labeled with its player number, placed 50 units lower per existing field, and
 * the list container is stretched to fit. The remaining methods open external links.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NameEntry : MonoBehaviour {

	public Status status;
	public GameObject baseField;
	public GameObject nameList;
	public GameObject nextScreen;
	public Button addPlayerButton;
	public int maxPlayers = 99;
	public Scrollbar scrollbar;
	public InputField[] nameFields;

	public void OnAddPlayer(){
		if(nameFields.Length < maxPlayers){
			GameObject clone = Instantiate(baseField);
			InputField field = clone.transform.Find("Field").GetComponent<InputField>();
			field.transform.Find("Placeholder").GetComponent<Text>().text = "JUGADOR " + (nameFields.Length+1);
			field.text = string.Empty;
			clone.transform.position = new Vector2(0.0f,-50*nameFields.Length);
			clone.transform.SetParent(nameList.transform, false);
			RectTransform rt = nameList.GetComponent<RectTransform>();
			InputField[] fi = new InputField[nameFields.Length + 1];
			int i = 0;
			for( ; i < nameFields.Length; i++){
				fi[i] = nameFields[i];
			}
			fi[i] = field;
			nameFields = fi;
			// With three fields and a top offset of 0, the bottom offset becomes -150 + 10 + 0 =
			// -140.
			rt.offsetMin = new Vector2(rt.offsetMin.x, (-50 * nameFields.Length) + 10 + rt.offsetMax.y);	// 10 is the offset of each item
			if(nameFields.Length == maxPlayers){
				addPlayerButton.interactable = false;
			}
		}
	}

	public void GoNext () {
		List<string> names = new List<string>();
		for(int i = 0; i < nameFields.Length; i++){
			if(nameFields[i].text != string.Empty){
				// Names over 16 characters keep only their first 16, and blank fields are skipped,
				// so stored players can number fewer than fields.
				names.Add((nameFields[i].text.Length > 16)? nameFields[i].text.Substring(0, 16) : nameFields[i].text);
			}
		}
		status.players = names.ToArray();
		gameObject.SetActive(false);
		nextScreen.SetActive(true);
	}

	public void GotoEmail () {
		Application.OpenURL("mailto:contact@studio.example?subject=Question%20on%20Awesome%20Game");
	}

	public void GotoFacebook () {
		Application.OpenURL("https://www.facebook.com/ExampleStudio/");
	}

	public void GotoApp () {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.partygame");
	}

	public void GotoRateUs () {
		Application.OpenURL("market://details?id=com.example.partygame/");
	}

}

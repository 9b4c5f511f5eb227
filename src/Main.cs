using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// One downloaded challenge; c is an index 0..11 into the DLC buckets below, which map to mode and
/// category.
/// </summary>
[System.Serializable]
public class Cat{
	public int c;	//category
	public string m;	// action
	public string p;	// phase { optional }
}
[System.Serializable]
public class DLC{
	public Cat[] a;
}

public class Main : MonoBehaviour {

	public Setup setup;
	public Status status;
	public MessageBox messageBox;

	/// <summary>
	/// Cached DLC is applied first so play works offline; the download only refreshes it.
	/// </summary>
	private void Start(){
		PrepareData(PlayerPrefs.GetString("DLC"));
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			StartCoroutine (SyncDLC());
		}
	}

	private IEnumerator SyncDLC() {
		string url = "http://studio.example/backend.php?t=0";
		using WWW www = new WWW(url);
		yield return www;
		if (www.error == null) {
			string current = PlayerPrefs.GetString ("DLC");
			// Any difference triggers a rebuild; a longer text is reported as new challenges,
			// otherwise as an update.
			if (current != www.text) {	// We have NEW stuff!
				PrepareData (www.text);
				PlayerPrefs.SetString ("DLC", www.text);
				messageBox.message.text = (current.Length < www.text.Length)? "¡Se han agregado\nnuevos retos!" : "Los retos se han\nactualizado.";
				messageBox.gameObject.SetActive(true);
			}
		} else {
			Debug.Log("ERROR: " + www.error);
		}
	}

	/// <summary>
	/// Rebuilds status.modes from setup plus DLC; setup is copied, not modified, except its
	/// challenge objects are shared.
	/// </summary>
	private void PrepareData(string s = ""){
		// Build a wider 2D array from default and DLC data
		LinkedList<Challenge>[] buckets = new LinkedList<Challenge>[12];	// One linkedlist for each category of this DLC
		int i = 0;
		for(; i < buckets.Length; i++){
			buckets[i] = new LinkedList<Challenge>();
		}
		// Parse the content and append to the array
		if(s != string.Empty){
			DLC data = JsonUtility.FromJson<DLC>(s);
			if(data != null && data.a != null){
				foreach(Cat d in data.a){
					// Out-of-range or null entries are ignored rather than failing the whole
					// parse.
					if(d == null || d.c < 0 || d.c >= buckets.Length){
						continue;
					}
					buckets[d.c].AddLast(new Challenge(d.m, d.p));
				}
			}
		}
		// Import all the default modes and parameters
		Mode[] modes = new Mode[setup.modes.Length];
		i = 0;
		for(; i < modes.Length; i++){
			modes[i] = new Mode();
			modes[i].name = setup.modes[i].name;
			modes[i].description = setup.modes[i].description;
			modes[i].categories = new Category[setup.modes[i].categories.Length];
			int j = 0;
			for(; j < modes[i].categories.Length; j++){
				modes[i].categories[j] = new Category();
				modes[i].categories[j].name = setup.modes[i].categories[j].name;
				modes[i].categories[j].minTimes = setup.modes[i].categories[j].minTimes;
				modes[i].categories[j].maxTimes = setup.modes[i].categories[j].maxTimes;
				modes[i].categories[j].color = setup.modes[i].categories[j].color;
			}
		}
		// Insert the DLC to the now already built mode array
		// The two next matrixes are used to create unified arrays in the next loops:
		int[] m = new int[12] { 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2 };	// This matrix tells what items are related to game mode 0,1,2
		// Together with m, bucket i maps to mode i/4 and category i%4; this assumes setup has 3
		// modes with at least 4 categories each.
		int[] c = new int[12] { 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3 };	// This matrix tells what items are related to category index 0,1,2,3
		i = 0;
		for(; i < buckets.Length; i++){
			Challenge[] challenges = new Challenge[setup.modes[m[i]].categories[c[i]].challenges.Length + buckets[i].Count];
			// Transfer default items first
			int j = 0;
			for(; j < setup.modes[m[i]].categories[c[i]].challenges.Length; j++){
				challenges[j] = setup.modes[m[i]].categories[c[i]].challenges[j];
			}
			// Transfer DLC items after default items
			while(buckets[i].Count > 0){
				challenges[j] = buckets[i].First.Value;
				buckets[i].RemoveFirst();
				j++;
			}

			// Categories beyond index 3 keep a null challenges array.
			modes[m[i]].categories[c[i]].challenges = challenges;
		}
		status.modes = modes;
	}

}

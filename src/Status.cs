using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared state across screens: chosen mode index, player names and the merged mode data.
/// </summary>
public class Status : MonoBehaviour {

	public int mode;
	public string[] players;
	public Mode[] modes;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

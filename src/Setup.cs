using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the built-in modes as set in the inspector; Main reads them to build status.modes.
/// </summary>
public class Setup : MonoBehaviour {

	public Mode[] modes;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Serializable game data: each mode holds categories, each category holds its challenges, a color
 * and a pick-count range, and a challenge may carry phases with turn limits.
 */
using UnityEngine;

[System.Serializable]
public class Mode{
	public Category[] categories;
	public string name = string.Empty;
	public string description = string.Empty;
}

[System.Serializable]
public class Category{
	public Challenge[] challenges;
	public string name = string.Empty;
	public int minTimes = 4;
	public int maxTimes = 4;
	public Color color = Color.gray;
}

[System.Serializable]
public class Challenge{
	public string message = string.Empty;
	public Phase[] phases = new Phase[0];

	public Challenge(string m, string p = null){
		message = m;
		// "p" can be NULL or a real challenge
		if(p != null){
			// A non-null p yields exactly one phase with default turn values; otherwise phases
			// stays empty.
			phases = new Phase[1];
			phases[0] = new Phase();
			phases[0].message = p;
		}
	}
}

[System.Serializable]
public class Phase{
	public string message = string.Empty;
	public int minTurns = 5;
	public int maxTurns = 5;
}

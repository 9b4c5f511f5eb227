using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry in the round's sequence; indices point back into status.modes so title, colour and
/// follow-up can be looked up later.
/// </summary>
public class Message{

	public string text;
	public int categoryIndex;
	public int challengeIndex;
	public int phaseIndex;

	/// <summary>
	/// p defaults to -1, meaning a plain action entry; 0 marks an inserted follow-up.
	/// </summary>
	public Message(string m, int c, int i, int p = -1){
		text = m;
		categoryIndex = c;
		challengeIndex = i;
		phaseIndex = p;
	}
}

/// <summary>
/// Builds the whole round's message list each time the screen is enabled, then steps through it one
/// entry per GoNext.
/// </summary>
public class Gameplay : MonoBehaviour {
	
	public Setup setup;
	public Status status;
	public Text title;
	public Text message;
	public Image background;
	public GameObject nextScreen;

	private int messageIndex;
	private Animator anim;
	private Message[] messages;
	/// <summary>
	/// Holds the four names chosen for the current challenge so its follow-up can reuse the same
	/// players via ReplaceNames.
	/// </summary>
	private string[] names = new string[4];

	private void Awake () {
		anim = title.GetComponent<Animator>();
	}

	/// <summary>
	/// Rebuilds the sequence on every enable, so the shuffles below permanently reorder the shared
	/// challenge arrays in status.
	/// </summary>
	private void OnEnable () {

		List<Message> m = new List<Message>();
		List<Message> l = new List<Message>();

		// Let's iterate te set of categories for this mode
		int i = 0;
		for(; i < status.modes[status.mode].categories.Length; i++){
			// Random.Range with ints excludes the upper bound, so with minTimes 2 and maxTimes 4
			// this yields 2 or 3, and equal bounds give exactly that value.
			int t = UnityEngine.Random.Range(status.modes[status.mode].categories[i].minTimes, status.modes[status.mode].categories[i].maxTimes);	// Get a random number of times for this category
			int j = 0;
			int n = 0;
			// Now, let's browse the set of all the possibles challenges for this category
			for(; j < status.modes[status.mode].categories[i].challenges.Length && n < t; j++){
				// Shuffle the array
				int k = UnityEngine.Random.Range(j, status.modes[status.mode].categories[i].challenges.Length);
				Challenge r = status.modes[status.mode].categories[i].challenges[j];
				status.modes[status.mode].categories[i].challenges[j] = status.modes[status.mode].categories[i].challenges[k];
				status.modes[status.mode].categories[i].challenges[k] = r;
				// Only take those places that this amount of players is able to fit numerically
				if(CountPlayers(status.modes[status.mode].categories[i].challenges[j].message) <= status.players.Length){
					// Also, discard those phases that won't fit in the number of players
					if(status.modes[status.mode].categories[i].challenges[j].phases.Length == 0 || (status.modes[status.mode].categories[i].challenges[j].phases.Length > 0 && CountPlayers(status.modes[status.mode].categories[i].challenges[j].phases[0].message) <= status.players.Length)){
						// Once we found one, remember it:
						if(status.modes[status.mode].categories[i].challenges[j].phases.Length > 0){
							// Challenges with a follow-up keep their raw text here; names are
							// assigned later so the follow-up can share them.
							l.Add(new Message(status.modes[status.mode].categories[i].challenges[j].message, i, j));
						}else{
							m.Add(new Message(AssignNames(status.modes[status.mode].categories[i].challenges[j].message), i, j));
						}
						// Only accepted challenges count toward t, so a category with too few
						// fitting challenges yields fewer than t.
						n++;
					}
				}
			}
		}

		// At this point we have the complete set of the action part of messages (no "phase" challenges yet)

		// Shake it for the second time
		i = 0;
		for(; i < m.Count; i++){
			int j = UnityEngine.Random.Range(i, m.Count);
			Message n = m[i];
			m[i] = m[j];
			m[j] = n;
		}

		Phase phase;
		// Now add the "phase" messages right in place, this way we know if we have a continuity with the previous "action" message to enabled it's "Next/Hide" buttons
		while(l.Count > 0){
			phase = status.modes[status.mode].categories[l[0].categoryIndex].challenges[l[0].challengeIndex].phases[0];
			// We need to make sure that the final formed will have enought room to put the "action" and all the "phase" messages there. This say that a place must be within messages.Count-maxTurns
			i = m.Count - phase.maxTurns + 1;
			if(i < 0){
				i = 0;
			}
			// We pick a random place that leaves room for [maxTurns] entries after it
			int j = UnityEngine.Random.Range(0, i);
			// Insertion shifts later entries, so earlier positions chosen for other follow-ups no
			// longer hold the same room.
			m.Insert(j, l[0]);
			l.RemoveAt(0);	// We delete it from the "phase" list, so this "phase" won't be selected anymore
		}

		// Last step before finishing the construction of messages: for each "phase" entry, let's add a new message to the list within his rules
		i = 0;
		for(; i < m.Count; i++){
			// When we find a "phase" entry, we need to extract Max and Text from his data, then add this entry to the list with some random postion (within his rules)

			/* "phaseIndex" meanings:
				* 		-1: No phase info included
				* 		 0: Phase not done yet
				* 		 1: Phase done
				*/

			// NOTE: "phase" entries has only one for a Challenge entry
			if(m[i].phaseIndex == -1 && status.modes[status.mode].categories[m[i].categoryIndex].challenges[m[i].challengeIndex].phases.Length > 0){
				phase = status.modes[status.mode].categories[m[i].categoryIndex].challenges[m[i].challengeIndex].phases[0];
				// We have a "phase"!
				int k = phase.maxTurns;
				// Walks forward past maxTurns plain entries, skipping follow-ups, so inserted
				// follow-ups do not count as turns.
				int j = i + 1;
				// Let's move the pointer forward as long as a message allows
				for(; k > 0 && j < m.Count; j++){
					// Only modify k if it's a "normal" message, so we can count how many actual messages the player will see in the end
					if(m[j].phaseIndex == -1){
						k--;
					}
				}
				// AssignNames fills names, which ReplaceNames on the next line reuses for the
				// follow-up text.
				m[i].text = AssignNames(m[i].text);
				// Note this may be at the end of list, or even the end itself
				m.Insert(j, new Message(ReplaceNames(phase.message), m[i].categoryIndex, m[i].challengeIndex, 0));
			}
		}

		// Finally, let's convert the list into an array
		messages = m.ToArray();
		// An empty list leaves messages empty, and Change would then index past the end.
		messageIndex = 0;
		// Change the content on screen
		Change();
	}

	/// <summary>
	/// Counts how many of the placeholders jug1..jug4 (either capitalisation) appear; used to skip
	/// challenges needing more players than entered.
	/// </summary>
	private int CountPlayers(string s){
		int r = 0;
		for(int i = 0; i < names.Length; i++){
			if(s.IndexOf("jug" + (i+1)) > -1 || s.IndexOf("Jug" + (i+1)) > -1){
				r++;
			}
		}
		return r;
	}
	/// <summary>
	/// Shuffles status.players in place, then gives each placeholder present a distinct player,
	/// wrapping when there are fewer players than placeholders. Unused slots also get names so a
	/// follow-up can mention them.
	/// </summary>
	private string AssignNames(string s){
		string[] l = status.players;
		// With no players the text is returned with placeholders unchanged.
		if(l.Length > 0){
			int i = 0;
			for(; i < l.Length; i++){
				int j = UnityEngine.Random.Range(i, l.Length);
				string t = l[i];
				l[i] = l[j];
				l[j] = t;
			}
			i = 0;
			int k;
			for(k = 0; k < names.Length; k++){
				if(s.IndexOf("jug" + (k+1)) > -1 || s.IndexOf("Jug" + (k+1)) > -1){
					names[k] = l[i];
					i = (i+1 < l.Length)? i + 1 : 0;
				}else{
					names[k] = string.Empty;
				}
			}
			for(k = 0; k < names.Length; k++){
				if(names[k] == string.Empty){
					names[k] = l[i];
					i = (i+1 < l.Length)? i + 1 : 0;
				}
			}
			s = ReplaceNames(s);
		}
		return s;
	}

	/// <summary>
	/// Replaces in index order; a name containing a placeholder token like jug2 would itself be
	/// replaced on a later pass.
	/// </summary>
	private string ReplaceNames(string s){
		for(int i = 0; i < names.Length; i++){
			s = s.Replace("jug" + (i + 1), names[i]);
			s = s.Replace("Jug" + (i + 1), names[i]);
		}
		return s;
	}

	private void Change () {
		// Follow-up entries show no category title.
		title.text = (messages[messageIndex].phaseIndex == -1)? status.modes[status.mode].categories[messages[messageIndex].categoryIndex].name : string.Empty;
		background.color = status.modes[status.mode].categories[messages[messageIndex].categoryIndex].color;
		message.text = messages[messageIndex].text;
		// Animator states are chosen by category index, so categoryIndex must stay within 0..3.
		string[] states = new string[]{"Normal", "Game", "Law", "Danger"};
		anim.Play(states[messages[messageIndex].categoryIndex], -1, 0.0f);
	}

	public void GoNext () {
		messageIndex++;
		// After the last message the screen hands over to nextScreen; the list is rebuilt on the
		// next enable.
		if(messageIndex == messages.Length){
			gameObject.SetActive(false);
			nextScreen.SetActive(true);
		}else{
			Change();
		}
	}

}

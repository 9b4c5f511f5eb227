/*
 * Plays whole rounds through Game.Play and checks every step shown on the gameplay screen. The
 * first test uses built-in mode 1 with three players. The second clears the download cache and
 * rewrites mode 0's categories before the first frame, then checks which challenges two players
 * can get and where a follow-up lands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests {

	/// <summary>
	/// Expected Animator state for each category, in the same order as the categories.
	/// </summary>
	private static readonly string[] states = {"Normal", "Game", "Law", "Danger"};

	[Fact]
	public void RoundShowsEachChallengeWithItsCategoryThenGameOver(){
		Scene scene = Game.Start(1);
		Category[] categories = scene.status.modes[1].categories;
		Game.EnterNames(scene, "Ana", "Bea", "Carlos");
		var round = Game.Play(scene);
		Assert.NotEmpty(round);
		foreach(var entry in round){
			// Each step's category is found by its background colour, which differs for every
			// category in the scene; an empty title is allowed for follow-up steps.
			int k = System.Array.FindIndex(categories, c => c.color.Equals(entry.color));
			Assert.Equal(states[k], entry.state);
			Assert.True(entry.title == categories[k].name || entry.title == string.Empty);
			Assert.DoesNotContain("jug", entry.text.ToLowerInvariant());
		}
		Assert.True(scene.gameOver.gameObject.activeSelf);
	}

	/// <summary>
	/// With maxTimes one above minTimes, the test counts on each category being dealt exactly
	/// times.
	/// </summary>
	private static void Deal(Category category, int times, params Challenge[] challenges){
		category.minTimes = times;
		category.maxTimes = times + 1;
		category.challenges = challenges;
	}

	[Fact]
	public void RoundKeepsFittingChallengesAndPlacesFollowUpWithSameNames(){
		// Empties the cached download so no extra challenges join these categories.
		PlayerPrefs.SetString("DLC", string.Empty);
		Scene scene = Game.NewScene();
		Category[] categories = scene.setup.modes[0].categories;
		Deal(categories[0], 3, new Challenge("jug1 saluda a jug2"), new Challenge("Jug1 canta"), new Challenge("jug1, jug2 y jug3 bailan"));
		Deal(categories[1], 2, new Challenge("jug1 ríe", "jug1, jug2 y jug3 lloran"), new Challenge("jug1 mira a Jug2", "jug1 deja de mirar a Jug2"));
		Deal(categories[2], 6, Enumerable.Range(1, 6).Select(i => new Challenge("reto " + i)).ToArray());
		Deal(categories[3], 0);
		// The first frame comes only after the edits, because the modes are built from Setup on
		// that frame.
		Engine.Frame();
		Game.EnterNames(scene, "Ana", "Bea");
		var round = Game.Play(scene);
		// The expected 10 counts two fitting challenges in category 0, one in category 1 plus its
		// follow-up, all six in category 2 and none in category 3; challenges that name a third
		// player are expected to be dropped.
		Assert.Equal(10, round.Count);
		Assert.DoesNotContain(round, e => e.text.Contains("bailan") || e.text.Contains("ríe"));
		Assert.Contains(round, e => e.text == "Ana saluda a Bea" || e.text == "Bea saluda a Ana");
		Assert.Contains(round, e => e.text == "Ana canta" || e.text == "Bea canta");
		int action = round.FindIndex(e => e.text.Contains(" mira a "));
		Assert.True(round[action].text == "Ana mira a Bea" || round[action].text == "Bea mira a Ana");
		// The follow-up is expected six steps later, with the same two names, an empty title and
		// the same category state.
		Assert.Equal(round[action].text.Replace(" mira a ", " deja de mirar a "), round[action + 6].text);
		Assert.Equal("JUEGO", round[action].title);
		Assert.Equal(string.Empty, round[action + 6].title);
		Assert.Equal("Game", round[action + 6].state);
	}
}

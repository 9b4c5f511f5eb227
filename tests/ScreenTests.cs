/*
 * Presses screen buttons directly and checks what each one changes: the popup's timed and manual
 * close, the name rows and the players kept, the URLs the links open, and the return from game
 * over.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests {

	[Fact]
	public void PopupClosesThreeSecondsAfterShownOrOnClose(){
		GameObject popup = Game.Start().messageBox.gameObject;
		popup.SetActive(true);
		Engine.Frame();
		Assert.True(popup.activeSelf);
		// Engine.Frame measures real time, so sleeping past three seconds makes the next frame's
		// deltaTime alone cross the limit.
		Thread.Sleep(3100);
		Engine.Frame();
		Assert.False(popup.activeSelf);
		popup.SetActive(true);
		Engine.Frame();
		Assert.True(popup.activeSelf);
		// Close hides the popup at once, without waiting for a frame.
		popup.GetComponent<MessageBox>().Close();
		Assert.False(popup.activeSelf);
	}

	[Fact]
	public void NameFieldsAreAddedUpToMaxAndNamesKept(){
		Scene scene = Game.Start();
		NameEntry names = scene.nameEntry;
		// Lowered after the first frame; the fourth add is expected to do nothing and to turn the
		// button off.
		names.maxPlayers = 3;
		for(int i = 0; i < 4; i++){
			names.OnAddPlayer();
		}
		Assert.Equal(3, names.nameFields.Length);
		Assert.False(names.addPlayerButton.interactable);
		Transform row = names.nameFields[2].transform.parent;
		Assert.Equal("JUGADOR 3", names.nameFields[2].transform.Find("Placeholder").GetComponent<Text>().text);
		Assert.Equal(-100, row.position.y);
		Assert.Same(names.nameList.transform, row.parent);
		Assert.Equal(-140, names.nameList.GetComponent<RectTransform>().offsetMin.y);
		names.nameFields[0].text = "Ana";
		// Longer names are expected to be cut to 16 characters, and the empty second field to be
		// skipped; the players are sorted because their order is not checked.
		names.nameFields[2].text = "Bartolomé de las Casas";
		names.GoNext();
		Assert.Equal(new[]{"Ana", "Bartolomé de las"}, scene.status.players.OrderBy(p => p));
		Assert.False(names.gameObject.activeSelf);
		Assert.True(scene.gameplay.gameObject.activeSelf);
	}

	[Fact]
	public void LinksOpenTheirUrls(){
		NameEntry names = Game.Start().nameEntry;
		var output = Game.CaptureConsole();
		names.GotoEmail();
		names.GotoFacebook();
		names.GotoApp();
		names.GotoRateUs();
		// Application.OpenURL prints each URL on its own line, so the whole output is compared at
		// once.
		Assert.Equal("OpenURL: mailto:contact@studio.example?subject=Question%20on%20Awesome%20Game\nOpenURL: https://www.facebook.com/ExampleStudio/\nOpenURL: https://play.google.com/store/apps/details?id=com.example.partygame\nOpenURL: market://details?id=com.example.partygame/\n", output.ToString());
	}

	[Fact]
	public void GameOverGoesBackToNames(){
		Scene scene = Game.Start();
		// Screens are switched by hand to reach game over without playing a round.
		scene.nameEntry.gameObject.SetActive(false);
		scene.gameOver.gameObject.SetActive(true);
		scene.gameOver.GoNext();
		Assert.False(scene.gameOver.gameObject.activeSelf);
		Assert.True(scene.nameEntry.gameObject.activeSelf);
	}
}

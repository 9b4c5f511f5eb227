/*
 * Checks how challenges cached under the "DLC" PlayerPrefs key are merged into the built-in modes,
 * and how a download replaces that cache. PlayerPrefs persists in a file shared by all tests, so
 * each test sets the key first. The backend answers only inside its using block; elsewhere
 * downloads fail.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainTests {

	/// <summary>
	/// Longer keeps Cached's entry and adds one, while Shorter holds a single different entry; the
	/// tests pair them to check which popup, if any, appears.
	/// </summary>
	private const string Cached = "{\"a\":[{\"c\":5,\"m\":\"guardado\"}]}";
	private const string Longer = "{\"a\":[{\"c\":5,\"m\":\"guardado\"},{\"c\":6,\"m\":\"descargado\"}]}";
	private const string Shorter = "{\"a\":[{\"c\":6,\"m\":\"otro\"}]}";

	[Fact]
	public void StartBuildsModesFromSetupAndCache(){
		// c numbers categories across modes four at a time: 0 is mode 0, category 0, and 11 is
		// mode 2, category 3. The values 12 and -1 fall outside and are expected to be dropped,
		// and p becomes the first phase.
		PlayerPrefs.SetString("DLC", "{\"a\":[{\"c\":0,\"m\":\"jug1 nuevo\",\"p\":\"jug1 sigue\"},{\"c\":11,\"m\":\"último\"},{\"c\":12,\"m\":\"fuera\"},{\"c\":-1,\"m\":\"fuera\"}]}");
		Scene scene = Game.Start();
		Mode[] built = scene.setup.modes;
		Mode[] modes = scene.status.modes;
		Challenge[] first = modes[0].categories[0].challenges;
		Challenge[] last = modes[2].categories[3].challenges;
		// Built-in challenges come first, in their order, and cached ones are appended after them.
		Assert.Equal(built[0].categories[0].challenges, first.Take(first.Length - 1));
		Assert.Equal("jug1 nuevo", first[first.Length - 1].message);
		Assert.Equal("jug1 sigue", first[first.Length - 1].phases[0].message);
		Assert.Equal("último", last[last.Length - 1].message);
		Assert.Empty(last[last.Length - 1].phases);
		// Only two of the four cached entries are expected to be added.
		Assert.Equal(built.Sum(m => m.categories.Sum(c => c.challenges.Length)) + 2, modes.Sum(m => m.categories.Sum(c => c.challenges.Length)));
		Assert.Equal(built[1].categories[2].name, modes[1].categories[2].name);
		Assert.Equal(built[1].categories[2].color, modes[1].categories[2].color);
	}

	[Fact]
	public void DownloadOfMoreChallengesIsCachedRebuiltAndAnnounced(){
		PlayerPrefs.SetString("DLC", Cached);
		Scene scene;
		using(Game.Backend(Longer)){
			scene = Game.Start();
			Game.FramesUntil(() => scene.messageBox.gameObject.activeSelf);
		}
		Assert.Equal(Longer, PlayerPrefs.GetString("DLC"));
		// c 6 lands in mode 1, category 2.
		Assert.Equal("descargado", scene.status.modes[1].categories[2].challenges.Last().message);
		Assert.Equal("¡Se han agregado\nnuevos retos!", scene.messageBox.message.text);
	}

	[Fact]
	public void DownloadUpdatesOnChangeOnlyAndFailureKeepsCache(){
		PlayerPrefs.SetString("DLC", Longer);
		Scene scene;
		using(Game.Backend(Shorter)){
			scene = Game.Start();
			Game.FramesUntil(() => scene.messageBox.gameObject.activeSelf);
			Assert.Equal("Los retos se han\nactualizado.", scene.messageBox.message.text);
			Assert.Equal(Shorter, PlayerPrefs.GetString("DLC"));

			// A second start that gets the same body is expected to show no popup and to keep the
			// very same modes array.
			scene = Game.Start();
			Mode[] modes = scene.status.modes;
			Game.FramesUntil(() => false, 2);
			Assert.False(scene.messageBox.gameObject.activeSelf);
			Assert.Same(modes, scene.status.modes);
		}
		// A body that is not valid JSON is expected to leave both the cache and the popup as they
		// were.
		using(Game.Backend("<html>Error</html>")){
			scene = Game.Start();
			Game.FramesUntil(() => false, 2);
		}
		Assert.Equal(Shorter, PlayerPrefs.GetString("DLC"));
		Assert.False(scene.messageBox.gameObject.activeSelf);
		// Capture begins before Start so that the error logged when the proxy connection fails is
		// caught.
		var output = Game.CaptureConsole();
		scene = Game.Start();
		Game.FramesUntil(() => output.ToString().Contains("ERROR: "));
		Assert.Contains("ERROR: ", output.ToString());
		Assert.Equal(Shorter, PlayerPrefs.GetString("DLC"));
		Assert.Equal("otro", scene.status.modes[1].categories[2].challenges.Last().message);
		Assert.False(scene.messageBox.gameObject.activeSelf);
	}
}

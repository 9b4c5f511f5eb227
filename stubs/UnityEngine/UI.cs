// Stand-in for Unity's UI components (UnityEngine.UI, not Unity itself): only the values the game's
// scripts set and read.
namespace UnityEngine.UI {

	public class Text : Component {
		public string text = string.Empty;
	}

	public class Image : Component {
		public Color color;
	}

	public class InputField : Component {
		public string text = string.Empty;
	}

	public class Button : Component {
		public bool interactable = true;
	}

	public class Scrollbar : Component {
	}
}

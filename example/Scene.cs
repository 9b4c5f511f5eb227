/*
 * Builds the whole scene in memory the way the editor would hold it: one "Game" object carrying
 * Setup, Status and Main, plus four root screen objects with their child UI components. NewMode
 * fills three built-in modes of four categories each, and the constructor wires every script to
 * the objects it uses. The screens form a loop through nextScreen (names, gameplay, game over,
 * then names again). All screens but the name screen are turned off before returning, so the first
 * Engine.Frame wakes only the Game object's scripts and NameEntry.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene as the editor holds it: the objects, their components, the built-in modes and the
/// links between them. Nothing runs until the first Engine.Frame().
/// </summary>
public class Scene {

	public Setup setup;
	public Status status;
	public Main main;
	public MessageBox messageBox;
	public NameEntry nameEntry;
	public Gameplay gameplay;
	public GameOver gameOver;

	/// <summary>
	/// NewMode reads both tables by category index, so a mode given more than four challenge arrays
	/// would run past their ends.
	/// </summary>
	private static readonly string[] titles = {"RETO", "JUEGO", "LEY", "PELIGRO"};
	private static readonly Color[] colors = {new Color(0.2f, 0.6f, 0.9f), new Color(0.3f, 0.8f, 0.3f), new Color(0.9f, 0.7f, 0.1f), new Color(0.9f, 0.2f, 0.2f)};

	/// <summary>
	/// The mode index goes into Status unchecked; the host passes its first argument, or 0 when
	/// there is none.
	/// </summary>
	public Scene(int mode){
		GameObject game = new GameObject("Game");
		setup = game.AddComponent<Setup>();
		setup.modes = new Mode[]{
			NewMode("Suave", "Para empezar la noche.",
				new Challenge[]{new Challenge("jug1, cuenta un chiste malo."), new Challenge("jug1 y jug2 se cambian un zapato.", "jug1 y jug2 ya pueden recuperar su zapato.")},
				new Challenge[]{new Challenge("Yo nunca he... Empieza jug1."), new Challenge("Piedra, papel o tijera entre jug1 y jug2: quien pierda bebe.")},
				new Challenge[]{new Challenge("Nadie puede decir «sí». Quien lo diga, bebe.", "Ya se puede decir «sí»."), new Challenge("Quien hable sin permiso de jug1, bebe.")},
				new Challenge[]{new Challenge("jug1 bebe dos tragos."), new Challenge("Todos beben.")}),
			NewMode("Fiesta", "Para animar la fiesta.",
				new Challenge[]{new Challenge("jug1 imita a jug2 hasta que alguien lo adivine.", "Ahora jug2 imita a jug1."), new Challenge("El más joven reparte tres tragos.")},
				new Challenge[]{new Challenge("Marcas de cerveza: empieza jug1."), new Challenge("jug1, jug2 y jug3 hacen un brindis.")},
				new Challenge[]{new Challenge("jug1 solo puede hablar en rima.", "jug1 ya puede hablar normal."), new Challenge("Se bebe con la mano izquierda.")},
				new Challenge[]{new Challenge("Jug1 y jug2 beben juntos."), new Challenge("Quien tenga el móvil en la mano, bebe.")}),
			NewMode("Extremo", "Solo para valientes.",
				new Challenge[]{new Challenge("jug1 hace diez sentadillas."), new Challenge("jug1 y jug2 se cambian de sitio.", "jug1 y jug2 vuelven a su sitio.")},
				new Challenge[]{new Challenge("jug1 elige quién bebe."), new Challenge("Jug1 reta a jug2, jug3 y jug4 a un pulso.")},
				new Challenge[]{new Challenge("Prohibido señalar.", "Ya se puede señalar."), new Challenge("jug1 es el camarero.")},
				new Challenge[]{new Challenge("jug1 termina su vaso."), new Challenge("El último en tocarse la nariz bebe.")})
		};
		status = game.AddComponent<Status>();
		status.mode = mode;
		// Status starts with no players; the tests expect the name screen's GoNext to fill this.
		status.players = new string[0];
		main = game.AddComponent<Main>();
		main.setup = setup;
		main.status = status;

		messageBox = Add<MessageBox>("MessageBox", null);
		messageBox.message = Add<Text>("Message", messageBox.transform);

		// Template for a name row, kept as a root object outside every screen. Its child Field
		// holds the InputField, and that field's direct child Placeholder holds the Text;
		// Transform.Find("Placeholder") in the host and the tests depends on this shape.
		GameObject baseField = new GameObject("NameField");
		Add<Text>("Placeholder", Add<InputField>("Field", baseField.transform).transform);
		nameEntry = Add<NameEntry>("NameEntry", null);
		nameEntry.status = status;
		nameEntry.baseField = baseField;
		nameEntry.nameList = new GameObject("NameList");
		// Parented under the name screen, so the list turns on and off with it.
		nameEntry.nameList.transform.SetParent(nameEntry.transform, false);
		nameEntry.addPlayerButton = Add<Button>("AddPlayer", nameEntry.transform);
		nameEntry.scrollbar = Add<Scrollbar>("Scrollbar", nameEntry.transform);
		nameEntry.maxPlayers = 8;
		nameEntry.nameFields = new InputField[0];

		gameplay = Add<Gameplay>("Gameplay", null);
		gameplay.setup = setup;
		gameplay.status = status;
		gameplay.title = Add<Text>("Title", gameplay.transform);
		// The Animator sits on the title's own object because readers fetch it through
		// title.GetComponent<Animator>().
		gameplay.title.gameObject.AddComponent<Animator>();
		gameplay.message = Add<Text>("Message", gameplay.transform);
		gameplay.background = Add<Image>("Background", gameplay.transform);

		gameOver = Add<GameOver>("GameOver", null);
		// Closes the screen loop; each screen is given only the object it hands over to.
		nameEntry.nextScreen = gameplay.gameObject;
		gameplay.nextScreen = gameOver.gameObject;
		gameOver.nextScreen = nameEntry.gameObject;
		main.messageBox = messageBox;
		// Turned off before the first frame, so their Awake and OnEnable wait until each is first
		// shown.
		messageBox.gameObject.SetActive(false);
		gameplay.gameObject.SetActive(false);
		gameOver.gameObject.SetActive(false);
	}

	/// <summary>
	/// A mode of four categories; category i takes title, colour and state by index. The first is dealt
	/// 2 or 3 times, so both of its challenges, one with a follow-up, come up with two players or more.
	/// </summary>
	private static Mode NewMode(string name, string description, params Challenge[][] challenges){
		Mode mode = new Mode();
		mode.name = name;
		mode.description = description;
		mode.categories = new Category[challenges.Length];
		for(int i = 0; i < challenges.Length; i++){
			mode.categories[i] = new Category();
			mode.categories[i].name = titles[i];
			mode.categories[i].color = colors[i];
			// Integer division halves the index: categories 0 and 1 get minTimes 2 and maxTimes 4,
			// while categories 2 and 3 get 1 and 3.
			mode.categories[i].minTimes = 2 - i / 2;
			mode.categories[i].maxTimes = 4 - i / 2;
			mode.categories[i].challenges = challenges[i];
		}
		return mode;
	}

	/// <summary>
	/// A null parent leaves the object at the root; T needs a parameterless constructor because
	/// AddComponent creates it with new.
	/// </summary>
	private static T Add<T>(string name, Transform parent) where T : Component, new() {
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent, false);
		return g.AddComponent<T>();
	}
}

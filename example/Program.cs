using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Example host doing Unity's part: builds the scene, runs a frame at start and after each typed line,
/// and prints the shown screens after each frame. A line is a button method of a shown screen
/// (OnAddPlayer, GoNext, Close...), N=TEXT to type into name field N, or empty for a frame alone.
/// The first argument, if given, is the mode.
/// </summary>
public static class Program {

	public static void Main(string[] args){
		Scene scene = new Scene(args.Length > 0? int.Parse(args[0]) : 0);
		string line = string.Empty;
		do {
			Press(scene, line);
			Engine.Frame();
			Print(scene);
		} while((line = Console.ReadLine()) != null);
	}

	private static void Press(Scene scene, string line){
		if(line == string.Empty){
			return;
		}
		string[] typed = line.Split('=', 2);
		int n;
		if(typed.Length == 2 && int.TryParse(typed[0], out n) && n >= 1 && n <= scene.nameEntry.nameFields.Length && scene.nameEntry.gameObject.activeInHierarchy){
			scene.nameEntry.nameFields[n - 1].text = typed[1];
			return;
		}
		foreach(MonoBehaviour screen in new MonoBehaviour[]{scene.messageBox, scene.nameEntry, scene.gameplay, scene.gameOver}){
			MethodInfo button = screen.GetType().GetMethod(line, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
			if(screen.gameObject.activeInHierarchy && button != null){
				button.Invoke(screen, null);
				return;
			}
		}
		Console.WriteLine("(no shown screen has " + line + ")");
	}

	private static void Print(Scene scene){
		if(scene.nameEntry.gameObject.activeInHierarchy){
			Console.WriteLine("== Names");
			for(int i = 0; i < scene.nameEntry.nameFields.Length; i++){
				Console.WriteLine((i + 1) + ". [" + scene.nameEntry.nameFields[i].transform.Find("Placeholder").GetComponent<UnityEngine.UI.Text>().text + "] " + scene.nameEntry.nameFields[i].text);
			}
			Console.WriteLine("add player button: " + (scene.nameEntry.addPlayerButton.interactable? "on" : "off"));
		}
		if(scene.gameplay.gameObject.activeInHierarchy){
			Console.WriteLine("== " + scene.gameplay.title.text + " (" + scene.gameplay.title.GetComponent<Animator>().state + ", " + scene.gameplay.background.color + ")");
			Console.WriteLine(scene.gameplay.message.text);
		}
		if(scene.gameOver.gameObject.activeInHierarchy){
			Console.WriteLine("== Game over");
		}
		if(scene.messageBox.gameObject.activeInHierarchy){
			Console.WriteLine("== Popup: " + scene.messageBox.message.text.Replace("\n", " "));
		}
	}
}

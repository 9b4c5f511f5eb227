using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The engine stand-in, PlayerPrefs and the console are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's scene as the host does. Downloads go through a proxy on a free loopback port,
/// where only Backend() answers; elsewhere they fail there and never leave the machine.
/// </summary>
public static class Game {

	private static readonly int port;

	static Game(){
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
	}

	private static Scene last;

	/// <summary>
	/// The scene before its first frame, so a test can change its data first. The last scene's Main is
	/// turned off, which stops its download, as loading a scene would.
	/// </summary>
	public static Scene NewScene(int mode = 0){
		last?.main.gameObject.SetActive(false);
		last = new Scene(mode);
		return last;
	}

	public static Scene Start(int mode = 0){
		Scene scene = NewScene(mode);
		Engine.Frame();
		return scene;
	}

	/// <summary>
	/// Runs frames until done() or the given seconds pass.
	/// </summary>
	public static void FramesUntil(Func<bool> done, double seconds = 10){
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while(!done() && DateTime.Now < end){
			Thread.Sleep(10);
			Engine.Frame();
		}
	}

	public static StringWriter CaptureConsole(){
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		return output;
	}

	public static void EnterNames(Scene scene, params string[] players){
		foreach(string player in players){
			scene.nameEntry.OnAddPlayer();
			scene.nameEntry.nameFields[scene.nameEntry.nameFields.Length - 1].text = player;
		}
		scene.nameEntry.GoNext();
	}

	/// <summary>
	/// Steps through the round shown on the gameplay screen, to its end.
	/// </summary>
	public static List<(string title, string text, string state, Color color)> Play(Scene scene){
		List<(string, string, string, Color)> round = new List<(string, string, string, Color)>();
		while(scene.gameplay.gameObject.activeSelf){
			round.Add((scene.gameplay.title.text, scene.gameplay.message.text, scene.gameplay.title.GetComponent<Animator>().state, scene.gameplay.background.color));
			scene.gameplay.GoNext();
		}
		return round;
	}

	/// <summary>
	/// The backend stand-in serving json on the proxy's port until disposed.
	/// </summary>
	public static TcpListener Backend(string json){
		string file = Path.GetTempFileName();
		File.WriteAllText(file, json);
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(() => global::Backend.Serve(listener, file));
		return listener;
	}
}

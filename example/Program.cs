using System;
using System.Linq;
using UnityEngine;

// The start: does Unity's part. It loads the start scene, delivers the user's input given as arguments, running
// ten seconds of frames after each, and prints what the screen shows.
public static class Program
{
	public static void Main(string[] args)
	{
		Start();
		Play(args);
		Show();
	}

	// As a new launch: nothing saved, time scale 1, the start scene loaded and its first frames run.
	public static void Start()
	{
		PlayerPrefs.saved.Clear();
		AudioSource.played.Clear();
		Time.timeScale = 1;
		Engine.builders["StartScene"] = StartScene.Build;
		Application.LoadLevel(0);
		Run(1);
	}

	public static void Play(params string[] args)
	{
		foreach (var arg in args) {
			Click(arg);
			Run(10);
		}
	}

	// "OnPlay" clicks that button; "OnLevelSelect:Level3" clicks it on the object Level3, as NGUI does;
	// "Escape" presses that key; a number is the bike's score, as its ride sets it.
	public static void Click(string arg)
	{
		var parts = arg.Split(':');
		if (arg == "Escape") {
			Input.Press(KeyCode.Escape);
		} else if (int.TryParse(arg, out var score)) {
			BikeController.score = score;
		} else {
			if (parts.Length > 1) {
				UIButton.current = GameObject.Find(parts[1]).GetComponent<UIButton>();
			}
			typeof(UIManager).GetMethod(parts[0]).Invoke(UIManager.instance, null);
		}
	}

	public static void Run(float seconds)
	{
		for (int frame = 0; frame < seconds * Application.targetFrameRate; frame++) {
			Engine.Frame();
		}
	}

	public static int StarsLit()
	{
		return LevelComplete.instance.stars.Count(star => star.transform.GetChild(0).gameObject.activeSelf && star.transform.GetChild(0).localScale.x > 0);
	}

	static void Show()
	{
		foreach (var field in typeof(UIManager).GetFields()) {
			switch (field.GetValue(UIManager.instance)) {
			case UIPanel panel when panel.gameObject.activeInHierarchy:
				Console.WriteLine(field.Name + ": shown, alpha " + panel.alpha);
				break;
			case GameObject screen when screen.activeInHierarchy:
				Console.WriteLine(field.Name + ": shown");
				break;
			case UILabel label:
				Console.WriteLine(field.Name + ": \"" + label.text + "\"");
				break;
			}
		}
		Console.WriteLine("level complete score: \"" + LevelComplete.instance.score.text + "\", stars lit: " + StarsLit());
		foreach (var pref in PlayerPrefs.saved) {
			Console.WriteLine("PlayerPrefs " + pref.Key + " = " + pref.Value);
		}
	}
}

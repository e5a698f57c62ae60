/*
 * Plays typed commands against the live scene. Main loads the menu, runs one frame, then passes
 * each input line to Run, which acts on the scene's objects (a button's handler from
 * Scenes.Clicks, a key, a trigger or collision message, a moved bike) and then advances a frame so
 * the scripts react. Bad input only prints a line. Frame adds a second engine frame when the first
 * one switched scenes.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// the start: plays the game's scenes from typed commands, one a line, turning them into frames,
// clicks, keys and touches
public static class Host {

	const float Step = 1f / 60;

	public static void Main () {
		Scenes.Load("MainMenuScene");
		Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
	}

	//a frame; after a scene loads, one more, in which it starts
	static void Frame () {
		// Engine.Frame returns true after loading a pending scene whose objects have not run Start
		// yet; the second call runs their Start and first Update before the next command.
		if (Engine.Frame(Step))
			Engine.Frame(Step);
	}

	public static void Run (string line) {
		// At most two parts, so an argument keeps its spaces; a blank line trims to "" and falls
		// into the empty case.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch(words[0]){
		case "":
			break;
		case "show":
			Show();
			break;
		case "click":
			Click(arg);
			break;
		case "key":
			if (arg != "escape") {
				Console.WriteLine("no key named " + arg);
				break;
			}
			// The key stays down for this one frame only, since Engine.Frame clears it at the end.
			Engine.PressKey(KeyCode.Escape);
			Frame();
			break;
		case "wait":
			float seconds;
			// Invariant culture, so "1.9" parses the same under every locale.
			if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
				Console.WriteLine("wait takes seconds, not " + arg);
				break;
			}
			// At 60 frames a second, "wait 1.9" gives 114 frames, and zero or negative gives none.
			for (int i = 0; i < Math.Round(seconds * 60); i++)
				Frame();
			break;
		case "collect":
			Collect(arg);
			break;
		case "ride":
			GameManager game = Game();
			if (game == null)
				break;
			game.Player.transform.position = game.FinishPoint.transform.position;
			Frame();
			break;
		case "bump":
			Bump(arg);
			break;
		default:
			Console.WriteLine("no command " + line);
			break;
		}
	}

	//the scene, then each active object; repeated ones as one line with a count
	static void Show () {
		Console.WriteLine("scene " + Engine.Scene);
		foreach (IGrouping<string, string> same in Engine.Objects.Where(o => o.activeInHierarchy).Select(Describe).GroupBy(l => l))
			Console.WriteLine(same.Count() > 1 ? same.Key + " x" + same.Count() : same.Key);
	}

	static string Describe (GameObject shown) {
		string line = shown.name;
		Text text = shown.GetComponent<Text>();
		if (text != null)
			line += " \"" + text.text + "\"";
		Slider slider = shown.GetComponent<Slider>();
		if (slider != null)
			line += " " + slider.value;
		AudioSource audio = shown.GetComponent<AudioSource>();
		if (audio != null)
			line += audio.isPlaying ? " (playing)" : " (paused)";
		return line;
	}

	//only a shown button can be pressed
	static void Click (string name) {
		// Several buttons may share a name; the first active one is pressed, and the message tells
		// a missing name from a hidden one.
		GameObject[] buttons = Scenes.Clicks.Keys.Where(b => b.name == name).ToArray();
		GameObject shown = buttons.FirstOrDefault(b => b.activeInHierarchy);
		if (shown == null) {
			Console.WriteLine(buttons.Length == 0 ? "no button " + name : name + " is not shown, so it cannot be pressed");
			return;
		}
		Scenes.Clicks[shown]();
		Frame();
	}

	//the ridden bike's Body enters ring N
	static void Collect (string arg) {
		GameManager game = Game();
		if (game == null)
			return;
		// Rings are numbered from 1 in creation order, collected ones included, so a ring keeps
		// its number.
		GameObject[] rings = Engine.Objects.Where(o => o.name == "Circle(Clone)").ToArray();
		int n;
		if (!int.TryParse(arg, out n) || n < 1 || n > rings.Length) {
			Console.WriteLine("no ring " + arg);
			return;
		}
		if (!rings[n - 1].activeSelf) {
			Console.WriteLine("ring " + n + " is collected already");
			return;
		}
		// Child 0 is the Body that Scenes.Bike gives each bike; its Collider is what the ring's
		// trigger receives.
		rings[n - 1].SendMessage("OnTriggerEnter", game.Player.transform.GetChild(0).GetComponent<Collider>());
		Frame();
	}

	//an object of that name hits the police car
	static void Bump (string name) {
		// The car is whichever object first carries CalculateSpeed, whatever its name.
		GameObject car = Engine.Objects.FirstOrDefault(o => o.GetComponent<CalculateSpeed>() != null);
		GameObject other = Engine.Objects.FirstOrDefault(o => o.name == name);
		if (car == null || other == null) {
			Console.WriteLine(car == null ? "no police car here" : "no object " + name);
			return;
		}
		car.SendMessage("OnCollisionEnter", new Collision { transform = other.transform });
		Frame();
	}

	static GameManager Game () {
		GameManager game = Engine.Objects.Select(o => o.GetComponent<GameManager>()).FirstOrDefault(g => g != null);
		if (game == null)
			Console.WriteLine("no level here");
		return game;
	}
}

// The start: does the engine's part. Builds scene 0, then reads one command a line and runs one
// frame after each, loading the scene that a script asks for and running its first frame.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

int scene = 0;
Scenes.Load (scene);
Step ();
string line;
while ((line = Console.ReadLine ()) != null) {
	string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) {
		continue;
	}
	try {
		Run (words);
	} catch (Exception e) {
		Console.WriteLine ((e.InnerException ?? e).Message);
	}
	Step ();
}

void Step()
{
	Engine.Frame (0.1f);
	if (Application.loadedLevel != scene) {
		scene = Application.loadedLevel;
		Scenes.Load (scene);
		Step ();
	}
}

void Run(string[] words)
{
	switch (words [0]) {
	case "press":
		MonoBehaviour handler = new MonoBehaviour[] { Object.FindObjectOfType<MainMenuUIManager> (), Object.FindObjectOfType<SwitchCar> () }
			.FirstOrDefault (script => script?.GetType ().GetMethod (words [1]) != null) ?? throw new ArgumentException ("No button handler " + words [1]);
		handler.GetType ().GetMethod (words [1]).Invoke (handler, words.Skip (2).Select (n => (object)int.Parse (n)).ToArray ());
		break;
	case "key":
		Input.keysDown.Add (Enum.Parse<KeyCode> (words [1]));
		break;
	case "touch":
		Input.touches = new[] { new Touch { phase = Enum.Parse<TouchPhase> (words [1]), position = new Vector2 (float.Parse (words [2]), float.Parse (words [3])) } };
		break;
	case "enter":
		GameObject car = GameObject.Find (words [1]) ?? throw new ArgumentException ("No object " + words [1]);
		Object.FindObjectOfType<SwitchCar> ().OnTriggerEnter (car.GetComponentInChildren<Collider> ());
		break;
	case "pref":
		PlayerPrefs.SetInt (words [1], int.Parse (words [2]));
		break;
	case "wait":
		// Frames of 0.1 s; the command's own frame is the last of them.
		for (int i = 1; i < Math.Round (float.Parse (words [1]) / 0.1f); i++) {
			Step ();
		}
		break;
	case "show":
		foreach (Transform root in Engine.roots.ToList ()) {
			Show (root, "");
		}
		break;
	default:
		throw new ArgumentException ("Unknown command " + words [0]);
	}
}

// The active objects as an indented tree, each component with its public fields.
void Show(Transform obj, string indent)
{
	if (!obj.gameObject.activeInHierarchy) {
		return;
	}
	Console.WriteLine (indent + obj.name + " at " + Format (obj.position) + ", angles " + Format (obj.localEulerAngles));
	foreach (Component component in obj.gameObject.components) {
		Console.WriteLine (indent + "  - " + component.GetType ().Name + string.Concat (component.GetType ().GetFields ().Select (f => " " + f.Name + "=" + Format (f.GetValue (component)))));
	}
	foreach (Transform child in obj) {
		Show (child, indent + "  ");
	}
}

string Format(object value)
{
	return value switch {
		null => "null",
		Object obj => obj.name,
		Vector3 v => "(" + v.x.ToString ("0.##") + ", " + v.y.ToString ("0.##") + ", " + v.z.ToString ("0.##") + ")",
		IEnumerable list and not string => "[" + string.Join (", ", list.Cast<object> ().Select (Format)) + "]",
		_ => value.ToString ()
	};
}

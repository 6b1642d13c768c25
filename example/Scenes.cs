/*
 * Builds in code the object trees of scene 0, the menu, and scene 1, the game, and fills the
 * scripts' public fields with the objects it makes; any other scene number stays empty. Load
 * clears the old scene, records the number in Application and prints it before building. Each
 * object is made by Add, which parents it and fixes its position once, from where its parent
 * stands at that moment. The tests and the command loop find objects such as Model_Trucks_Doser
 * and Trailer (1) by these names.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Builds, in place of the engine's scene files, the scenes the scripts expect.</summary>
public static class Scenes
{
	public static void Load(int scene)
	{
		// Unload comes first because each new GameObject joins the scene's roots; without it the
		// old scene's objects would stay, and FindObjectOfType could return them.
		Engine.Unload ();
		// Recording the number here keeps loadedLevel equal to the scene just built, so the frame
		// loop sees no change and does not load it again.
		Application.LoadLevel (scene);
		Console.WriteLine ("Scene " + scene + (scene == 0 ? ": menu" : scene == 1 ? ": game" : ": empty"));
		if (scene == 0) {
			Menu ();
		} else if (scene == 1) {
			Game ();
		}
	}

	static void Menu()
	{
		MainMenuUIManager ui = Add ("MainMenuUIManager").AddComponent<MainMenuUIManager> ();
		ui.mainMenu = Add ("mainMenu", active: false);
		ui.selectMode = Add ("selectMode", active: false);
		ui.selectControls = Add ("selectControls", active: false);
		ui.selectLevel = Add ("selectLevel", active: false);
		// Fifteen icons, lock1 to lock15, all under selectLevel; locks[0] is lock1.
		ui.locks = Enumerable.Range (1, 15).Select (i => Add ("lock" + i, ui.selectLevel)).ToArray ();

		PopUpManager popUps = Add ("PopupManager").AddComponent<PopUpManager> ();
		popUps.popUp = Add ("popUp", popUps.gameObject, active: false);
		popUps.popUpHeadingText = Add ("heading", popUps.popUp).AddComponent<Text> ();
		popUps.popUpMessageText = Add ("message", popUps.popUp).AddComponent<Text> ();
		popUps.quitPopUp = Add ("quitPopUp", popUps.gameObject, active: false);

		GameObject sound = Add ("SoundManager");
		sound.AddComponent<AudioSource> ();
		sound.AddComponent<SoundManager> ();
		Add ("AdsInAppManager").AddComponent<AdsInappManager> ();
	}

	static void Game()
	{
		// The swipe test touches x = 540, the middle of this width.
		Screen.width = 1080;
		MainGameLogic logic = Add ("ScriptManager").AddComponent<MainGameLogic> ();
		logic.car1 = Car ("Model_Cars_Lingo", 0);
		logic.car2 = Car ("Model_Cars_Passied", 10);

		// The truck stands at (0, 0, 20) and starts parked, with its controller off, its Rigidbody
		// kinematic and its Arrow hidden.
		GameObject truck = Add ("Model_Trucks_Doser", null, 0, 0, 20);
		truck.AddComponent<RCCCarControllerV2> ().enabled = false;
		truck.AddComponent<Rigidbody> ().isKinematic = true;
		Add ("Arrow", truck, 0, 4, 0, false);
		GameObject trailer = Add ("Trailer (1)", truck, 0, 0, -8);
		trailer.AddComponent<Rigidbody> ().isKinematic = true;
		trailer.AddComponent<RCCTruckTrailer> ().enabled = false;
		// The offsets add up: the trailer sits at (0, 0, 12), so Ramp lands at (0, 0, 6).
		Add ("Ramp", trailer, 0, 0, -6);
		GameObject trigger = Add ("TrailerTrigger", trailer, 0, 1);
		trigger.AddComponent<Collider> ();
		trigger.AddComponent<SwitchCar> ();

		logic.currentLevelGameObject = Add ("Level");
		GameObject checkpoints = Add ("CarCheckpoints", logic.currentLevelGameObject);
		// Both checkpoints start inactive.
		Add ("Checkpoint1", checkpoints, 10, 2, 10, false);
		Add ("Checkpoint2", checkpoints, -10, 2, 40, false);
		Add ("Trigger1", null, 0, 2, -20);

		logic.mainCamera = Add ("Main Camera", null, 0, 3, -7);
		RCCCarCamera follow = logic.mainCamera.AddComponent<RCCCarCamera> ();
		follow.playerCar = logic.car1.transform;
		// These are the distance and height the tests expect back after the player leaves the
		// truck.
		follow.distance = 7.49f;
		follow.height = 3.31f;
		logic.mainCamera.AddComponent<touchControl> ().mainCamera = logic.mainCamera;
		Add ("SwitchToCar", Add ("RCCCanvas"));
		Add ("AdsInAppManager").AddComponent<AdsInappManager> ();
	}

	// The collider sits two levels below the car's root, as SwitchCar.OnTriggerEnter expects.
	static GameObject Car(string name, float x)
	{
		GameObject car = Add (name, null, x);
		car.AddComponent<RCCCarControllerV2> ();
		car.AddComponent<Rigidbody> ();
		Add ("Arrow", car, 0, 2).AddComponent<LookAtTargetController> ();
		Add ("Anchor", car, 0, 1.5f, -1);
		Add ("Collider", Add ("Body", car, 0, 0.5f)).AddComponent<Collider> ();
		Add ("SphereTrigger", car, 0, 0, 2).AddComponent<SphereTrigger> ();
		return car;
	}

	// Places the object at its parent's position plus x, y, z.
	static GameObject Add(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject obj = new GameObject (name);
		Vector3 at = new Vector3 ();
		if (parent != null) {
			obj.transform.parent = parent.transform;
			at = parent.transform.position;
		}
		obj.transform.position = new Vector3 (at.x + x, at.y + y, at.z + z);
		// Activity is set after parenting; an inactive parent also hides its children through
		// activeInHierarchy.
		obj.SetActive (active);
		return obj;
	}
}

/*
 * Runs the menu, game and camera scripts on the scenes Scenes builds, calling button handlers and
 * SwitchCar directly and advancing time with Engine.Frame as the example loop does. Each test
 * begins with Load, which wipes the prefs, sets levelSelected, builds the scene and runs one 0.1 s
 * frame, so every script's Start has run before the checks. Input is set just before a frame and
 * cleared by it. The properties look their objects up anew on each use, so they point into the
 * scene built last.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>One test a job of the menu, the game and the camera, on the scenes the example builds.</summary>
public class JobTests
{
	/// <summary>
	/// FindObjectOfType sees only active objects, so these give null while their object is hidden.
	/// </summary>
	static MainMenuUIManager Menu { get { return Object.FindObjectOfType<MainMenuUIManager> (); } }
	static PopUpManager PopUps { get { return Object.FindObjectOfType<PopUpManager> (); } }
	static AdsInappManager Ads { get { return Object.FindObjectOfType<AdsInappManager> (); } }
	static SwitchCar Switch { get { return Object.FindObjectOfType<SwitchCar> (); } }
	static RCCCarCamera Camera { get { return Object.FindObjectOfType<RCCCarCamera> (); } }
	static GameObject Truck { get { return GameObject.Find ("Model_Trucks_Doser"); } }
	/// <summary>
	/// Child looks only at direct children and throws through First when none has the name.
	/// </summary>
	static Transform Trailer { get { return Child (Truck, "Trailer (1)"); } }

	static void Load(int scene, int level = 0)
	{
		// Prefs are static and outlive a test, so they are wiped before the level is set; an unset
		// key reads as 0.
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt ("levelSelected", level);
		Scenes.Load (scene);
		Engine.Frame (0.1f);
	}

	static Transform Child(GameObject obj, string name)
	{
		return obj.transform.Cast<Transform> ().First (child => child.name == name);
	}

	static void Enter(string car)
	{
		// The collider sits under the car's Body child, which GetComponentInChildren reaches; the
		// frame afterwards lets the scripts react.
		Switch.OnTriggerEnter (GameObject.Find (car).GetComponentInChildren<Collider> ());
		Engine.Frame (0.1f);
	}

	static void Finger(TouchPhase phase, float x, float y)
	{
		// One touch for one frame; Frame empties Input.touches at its end.
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2 (x, y) } };
		Engine.Frame (0.1f);
	}

	[Fact]
	public void MainMenuShowsAtStart()
	{
		Load (0);
		// mainMenu is built inactive, so this shows that the first frame turned it on.
		Assert.True (Menu.mainMenu.activeInHierarchy);
		Assert.False (Menu.selectMode.activeInHierarchy);
	}

	[Fact]
	public void EscapeOpensTheQuitPopupOnlyOnTheMainMenu()
	{
		Load (0);
		// The start press leaves the main menu, so this Escape must not open the quit pop-up.
		Menu.StartButtonPressed ();
		Input.keysDown.Add (KeyCode.Escape);
		Engine.Frame (0.1f);
		Assert.False (PopUps.quitPopUp.activeInHierarchy);

		Menu.ModeBackButtonPressed ();
		Assert.True (Menu.mainMenu.activeInHierarchy);
		Input.keysDown.Add (KeyCode.Escape);
		Engine.Frame (0.1f);
		Assert.True (PopUps.quitPopUp.activeInHierarchy);
	}

	[Fact]
	public void StartGoesToModeSelectWithClickAndInterstitial()
	{
		Load (0);
		Menu.StartButtonPressed ();
		// isPlaying is set only by AudioSource.Play and never cleared, so true means the click
		// sound was played.
		Assert.True (GameObject.Find ("SoundManager").GetComponent<AudioSource> ().isPlaying);
		Assert.False (Menu.mainMenu.activeInHierarchy);
		Assert.True (Menu.selectMode.activeInHierarchy);
		Assert.Equal (new[] { "showChartboostInterstitial", "loadChartboostInterstitial" }, Ads.requests);
	}

	[Fact]
	public void MoreGamesAndRateUsOpenTheStorePages()
	{
		Load (0);
		Menu.MoreGamesPressed ();
		Menu.RateUsPressed ();
		Assert.Equal (new[] { "showMoreApps", "showRateUs" }, Ads.requests);
	}

	/// <summary>
	/// A Chartboost video wins even when Leadbolt also has one; Leadbolt's video comes next; with
	/// neither, an interstitial is shown and the Sorry pop-up explains.
	/// </summary>
	[Theory]
	[InlineData (true, true, "showChartboostVideo", null)]
	[InlineData (false, true, "showLeadboltVideo", null)]
	[InlineData (false, false, "showChartboostInterstitial loadChartboostInterstitial", "No Game Available. Please try again later!")]
	public void AppOfTheDayFallsBackFromVideosToAnInterstitialAndSorry(bool chartboost, bool leadbolt, string requests, string message)
	{
		Load (0);
		Ads.chartboostHasRewardedVideo = chartboost;
		Ads.leadboltVideoAvailable = leadbolt;
		Menu.AppOfTheDayPressed ();
		Assert.Equal (requests, string.Join (" ", Ads.requests));
		Assert.Equal (message != null, PopUps.popUp.activeInHierarchy);
		// Text.text starts null, so when no pop-up is shown both texts stay null.
		Assert.Equal (message == null ? null : "Sorry", PopUps.popUpHeadingText.text);
		Assert.Equal (message, PopUps.popUpMessageText.text);
	}

	[Fact]
	public void ModeSelectOpensLevelsWithLocksFromPrefsOrControlsWithInterstitial()
	{
		Load (0);
		// Set after Load's wipe and before the mode press reads them.
		PlayerPrefs.SetInt ("level2Locked", 0);
		PlayerPrefs.SetInt ("level3Locked", 1);
		Menu.ModeSelectPressed (1);
		Assert.True (Menu.selectLevel.activeInHierarchy);
		Assert.Equal (1, PlayerPrefs.GetInt ("modeSelected"));
		// level1Locked is missing: hidden; 0: hidden; 1: shown.
		Assert.Equal (new[] { false, false, true }, Menu.locks.Take (3).Select (lockIcon => lockIcon.activeInHierarchy));

		// selectMode is turned back on so that the second press starts from the mode panel.
		Menu.selectMode.SetActive (true);
		Menu.ModeSelectPressed (2);
		Assert.False (Menu.selectMode.activeInHierarchy);
		Assert.True (Menu.selectControls.activeInHierarchy);
		Assert.Equal (2, PlayerPrefs.GetInt ("modeSelected"));
		// Load built a fresh list, so the mode 1 press made no request and only mode 2 logged the
		// Leadbolt pair.
		Assert.Equal (new[] { "showLeadboltInterstitial", "loadLeadboltInterstitial" }, Ads.requests);
	}

	[Fact]
	public void LevelSelectSavesAnUnlockedLevelAndRefusesALockedOne()
	{
		Load (0);
		PlayerPrefs.SetInt ("level3Locked", 1);
		Menu.ModeSelectPressed (1);
		Menu.LevelSelected (3);
		Assert.True (PopUps.popUp.activeInHierarchy);
		Assert.Equal ("Sorry", PopUps.popUpHeadingText.text);
		Assert.Equal ("Please unlock this level first by playing the previous levels", PopUps.popUpMessageText.text);
		Assert.True (Menu.selectLevel.activeInHierarchy);

		// No pref exists for level 4, and a missing pref reads as 0, so the level counts as
		// unlocked.
		Menu.LevelSelected (4);
		Assert.Equal (4, PlayerPrefs.GetInt ("levelSelected"));
		Assert.False (Menu.selectLevel.activeInHierarchy);
		Assert.True (Menu.selectControls.activeInHierarchy);

		// The panels are set by hand so that the back press is checked on its own.
		Menu.selectControls.SetActive (false);
		Menu.selectLevel.SetActive (true);
		Menu.LevelBackButtonPressed ();
		Assert.False (Menu.selectLevel.activeInHierarchy);
		Assert.True (Menu.selectMode.activeInHierarchy);
	}

	[Fact]
	public void ControlsSelectedIsSavedAndLoadsTheGame()
	{
		Load (0);
		Menu.ControlsSelected (2);
		Assert.Equal (2, PlayerPrefs.GetInt ("controlsSelected"));
		// Only the example's frame loop acts on loadedLevel, so here the menu scene stays built.
		Assert.Equal (1, Application.loadedLevel);
	}

	/// <summary>
	/// Mode 1 goes back to the level panel, mode 2 goes back to the mode panel, and mode 0 leaves
	/// the controls panel up.
	/// </summary>
	[Theory]
	[InlineData (1, "selectLevel")]
	[InlineData (2, "selectMode")]
	[InlineData (0, "selectControls")]
	public void ControlsBackReturnsByModeSelected(int mode, string panel)
	{
		Load (0);
		PlayerPrefs.SetInt ("modeSelected", mode);
		Menu.mainMenu.SetActive (false);
		Menu.selectControls.SetActive (true);
		Menu.ControlBackButtonPressed ();
		GameObject[] panels = { Menu.selectMode, Menu.selectControls, Menu.selectLevel };
		// Exactly one panel is shown, and it is the expected one.
		Assert.Equal (new[] { panel }, panels.Where (shown => shown.activeInHierarchy).Select (shown => shown.name));
	}

	/// <summary>
	/// The rows show that car1 is Passied on levels 2 and 9 and Lingo on 14, and that the ramp is
	/// hidden only on 9.
	/// </summary>
	[Theory]
	[InlineData (2, "Model_Cars_Passied", true)]
	[InlineData (9, "Model_Cars_Passied", false)]
	[InlineData (14, "Model_Cars_Lingo", true)]
	public void LevelSetUpPicksCar1AndHidesTheRampOnLevels8To11(int level, string car1, bool ramp)
	{
		Load (1, level);
		Assert.Equal (ramp, Child (Trailer.gameObject, "Ramp").gameObject.activeInHierarchy);
		Switch.SwitchCarPressed ();
		Assert.Equal (car1, Camera.playerCar.name);
	}

	[Fact]
	public void ArrowsAimAtTheFirstRemainingCheckpointElseTrigger1()
	{
		Load (1, 2);
		// The arrow's object is built before SwitchCar's, so in each frame the arrow's Update runs
		// first and turns only in the frame after its Target is set.
		Engine.Frame (0.1f);
		LookAtTargetController lingo = GameObject.Find ("Model_Cars_Lingo").GetComponentInChildren<LookAtTargetController> ();
		LookAtTargetController passied = GameObject.Find ("Model_Cars_Passied").GetComponentInChildren<LookAtTargetController> ();
		Assert.Equal ("Checkpoint1", lingo.Target.name);
		Assert.Same (lingo.Target, passied.Target);
		// The arrow at (0, 2, 0) sees Checkpoint1 at (10, 2, 10) along (10, 0, 10), so its yaw is
		// atan2(10, 10) = 45 degrees.
		Assert.Equal (45, lingo.transform.localEulerAngles.y, 3);

		// Destroy takes the checkpoint out of the scene at once, so the next frame moves the
		// target on to Checkpoint2.
		Object.Destroy (lingo.Target.gameObject);
		Engine.Frame (0.1f);
		Assert.NotNull (GameObject.Find ("Checkpoint2"));
		Object.Destroy (lingo.Target.gameObject);
		Engine.Frame (0.1f);
		// Two frames again, one to retarget and one for the arrow to turn; Trigger1 at (0, 2, -20)
		// lies along (0, 0, -20), so the yaw is atan2(0, -20) = 180 degrees.
		Engine.Frame (0.1f);
		Assert.Equal ("Trigger1", passied.Target.name);
		Assert.Equal (180, lingo.transform.localEulerAngles.y, 3);
	}

	[Fact]
	public void DeliveryOnLevel1WinsAndLoadsScene3ThreeSecondsLater()
	{
		Load (1, 1);
		GameObject car = GameObject.Find ("Model_Cars_Lingo");
		RCCCarControllerV2 controller = car.GetComponent<RCCCarControllerV2> ();
		controller.KillOrStartEngine (1);
		Enter ("Model_Cars_Lingo");
		Assert.False (controller.engineRunning);
		// On delivery the car's controller and Rigidbody are removed, not merely switched off.
		Assert.Null (car.GetComponent<RCCCarControllerV2> ());
		Assert.Null (car.GetComponent<Rigidbody> ());
		Assert.False (Child (car, "Arrow").gameObject.activeInHierarchy);

		// Engine time reaches 0.2 s after Enter, 3.0 s after this frame and 3.2 s after the next
		// one, so the switch to scene 3 falls between these two checks.
		Engine.Frame (2.8f);
		Assert.Equal (1, Application.loadedLevel);
		Engine.Frame (0.2f);
		Assert.Equal (3, Application.loadedLevel);
	}

	/// <summary>
	/// Level 4 makes no ad request; level 10 shows and reloads the interstitials of both networks.
	/// </summary>
	[Theory]
	[InlineData (4, "")]
	[InlineData (10, "showChartboostInterstitial loadChartboostInterstitial showLeadboltInterstitial loadLeadboltInterstitial")]
	public void HandOffToTheTruck(int level, string requests)
	{
		Load (1, level);
		Enter ("Model_Cars_Lingo");
		RCCCarControllerV2 truck = Truck.GetComponent<RCCCarControllerV2> ();
		Assert.True (truck.enabled && truck.engineRunning);
		Assert.False (Truck.GetComponent<Rigidbody> ().isKinematic);
		Assert.True (Child (Truck, "Arrow").gameObject.activeInHierarchy);
		// The camera follows the truck from further back and higher up: 20.02 and 9, against the
		// car's 7.49 and 3.31.
		Assert.Same (Truck.transform, Camera.playerCar);
		Assert.Equal (20.02f, Camera.distance);
		Assert.Equal (9f, Camera.height);
		Assert.False (Trailer.GetComponent<Rigidbody> ().isKinematic);
		Assert.True (Trailer.GetComponent<RCCTruckTrailer> ().enabled);
		// The car rides on the trailer by becoming its child.
		Assert.Same (Trailer, GameObject.Find ("Model_Cars_Lingo").transform.parent);
		Assert.False (Child (Trailer.gameObject, "Ramp").gameObject.activeInHierarchy);
		Assert.Equal (requests, string.Join (" ", Ads.requests));
	}

	/// <summary>
	/// Passied goes first on levels 2 and 5 and Lingo on 14; only on level 2 does the first car
	/// stay a scene root instead of riding on the trailer.
	/// </summary>
	[Theory]
	[InlineData (2, "Model_Cars_Passied", "Model_Cars_Lingo", false)]
	[InlineData (5, "Model_Cars_Passied", "Model_Cars_Lingo", true)]
	[InlineData (14, "Model_Cars_Lingo", "Model_Cars_Passied", true)]
	public void SwitchToTheSecondCar(int level, string first, string second, bool ridesOnTrailer)
	{
		Load (1, level);
		GameObject next = GameObject.Find (second);
		// The second car starts switched off so that the checks show the switch turning it on.
		next.GetComponent<RCCCarControllerV2> ().enabled = false;
		Child (next, "Arrow").gameObject.SetActive (false);
		Enter (first);
		Assert.Null (GameObject.Find (first).GetComponent<RCCCarControllerV2> ());
		Assert.False (Child (GameObject.Find (first), "Arrow").gameObject.activeInHierarchy);
		Assert.True (next.GetComponent<RCCCarControllerV2> ().enabled);
		Assert.True (Child (next, "Arrow").gameObject.activeInHierarchy);
		Assert.Same (next.transform, Camera.playerCar);
		Assert.Equal (ridesOnTrailer ? Trailer : null, GameObject.Find (first).transform.parent);
	}

	[Fact]
	public void SwitchToCarGoesBackFromTheTruckToCar1Once()
	{
		// Level 8 starts with the ramp hidden, so showing it later proves the switch back
		// happened.
		Load (1, 8);
		Transform ramp = Child (Trailer.gameObject, "Ramp");
		Assert.False (ramp.gameObject.activeInHierarchy);
		// As if the truck were being driven.
		Truck.GetComponent<RCCCarControllerV2> ().KillOrStartEngine (1);
		Truck.GetComponent<Rigidbody> ().isKinematic = false;
		// These are the same camera values that the hand-off to the truck sets.
		Camera.distance = 20.02f;
		Camera.height = 9f;
		GameObject car1 = GameObject.Find ("Model_Cars_Lingo");
		// Set so that the check below shows the switch back clearing it.
		car1.GetComponentInChildren<SphereTrigger> ().sphereTriggered = true;

		Switch.SwitchCarPressed ();
		Assert.True (ramp.gameObject.activeInHierarchy);
		Assert.True (Truck.GetComponent<Rigidbody> ().isKinematic);
		Assert.False (Truck.GetComponent<RCCCarControllerV2> ().engineRunning);
		Assert.True (car1.GetComponent<RCCCarControllerV2> ().engineRunning);
		Assert.Same (car1.transform, Camera.playerCar);
		Assert.Equal (7.49f, Camera.distance);
		Assert.Equal (3.31f, Camera.height);
		Assert.False (car1.GetComponentInChildren<SphereTrigger> ().sphereTriggered);
		// Find skips inactive objects, so null means SwitchToCar was hidden or removed.
		Assert.Null (GameObject.Find ("SwitchToCar"));
	}

	[Fact]
	public void SwipeInTheMiddleBandLooksAroundFromTheAnchor()
	{
		Load (1, 1);
		Transform camera = Camera.transform;
		// x = 100 is far from the middle of the 1080-wide screen, so this drag neither turns nor
		// moves the camera.
		Finger (TouchPhase.Began, 100, 500);
		Finger (TouchPhase.Moved, 100, 900);
		Assert.Equal (new Vector3 (), camera.localEulerAngles);
		Assert.Null (camera.parent);

		// x = 540 is the middle; forty frames of a drag from y 500 to 900 hang the camera under
		// Lingo's Anchor and bring pitch to 335, which is -25 wrapped into [0, 360).
		Finger (TouchPhase.Began, 540, 500);
		for (int i = 0; i < 40; i++) {
			Finger (TouchPhase.Moved, 540, 900);
		}
		Assert.Equal (335, camera.localEulerAngles.x);
		Assert.Same (Child (GameObject.Find ("Model_Cars_Lingo"), "Anchor"), camera.parent);
		// RCCCarCamera is switched off, so it stops driving the camera while the swipe does.
		Assert.False (Camera.enabled);

		Finger (TouchPhase.Began, 540, 500);
		// Two frames of a 60-pixel sideways drag add a yaw of 2 and leave pitch at 335.
		Finger (TouchPhase.Moved, 600, 500);
		Finger (TouchPhase.Moved, 600, 500);
		Assert.Equal (new Vector3 (335, 2, 0), camera.localEulerAngles);

		// Sixty frames of a drag from y 900 back to 500 carry pitch from 335 past 0 to 20.
		Finger (TouchPhase.Began, 540, 900);
		for (int i = 0; i < 60; i++) {
			Finger (TouchPhase.Moved, 540, 500);
		}
		Assert.Equal (20, camera.localEulerAngles.x);
	}
}

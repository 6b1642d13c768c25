/*
 * Runs the per-level vehicle handoffs of a driving scene. Start reads the selected level from
 * PlayerPrefs, takes the vehicles from MainGameLogic into car1, car2 and truck, and hides the
 * trailer ramp on some levels. Every frame, Update points the Arrow child of each car at the
 * current checkpoint. When a car enters this object's trigger collider, OnTriggerEnter stops and
 * freezes that car and then, depending on the level, starts WinGame, gives control to car2, or
 * gives control to the truck and parents the car to its trailer. SwitchCarPressed undoes the truck
 * handoff and needs the fields that Start sets.
 */
using UnityEngine;
using System.Collections;

public class SwitchCar : MonoBehaviour
{

	/// <summary>
	/// Read once in Start, this value selects the branch taken in both Start and OnTriggerEnter.
	/// </summary>
	private int levelNumber;
	/// <summary>
	/// car1 is the car driven first and car2 the car control passes to. car2 stays null on levels
	/// 1, 4, 6, 8, 10 and 12, and on any level not listed in Start.
	/// </summary>
	private GameObject car1;
	private GameObject car2;
	private GameObject truck;
	private GameObject currentLevel;
	/// <summary>
	/// Set again by every Update call and shared by all Arrow children as their look target.
	/// </summary>
	private Transform trigger;
	private GameObject mainCamera;

	void Start () {

		// If the key is missing, GetInt returns 0. That matches no branch below, so car1 and car2
		// are left unassigned.
		levelNumber = PlayerPrefs.GetInt ("levelSelected");
		truck = GameObject.Find ("Model_Trucks_Doser");
		mainCamera = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().mainCamera;

		// On levels 2, 5, 7, 9, 11, 13 and 15 the cars are swapped: car1 takes MainGameLogic.car2
		// and car2 takes MainGameLogic.car1. Level 14 keeps them in order, and level 3 sets
		// neither car.
		if (levelNumber == 1) {
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
		} else if (levelNumber == 2) {
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car2;
			car2 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
		} else if (levelNumber == 4) {
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
		} else if (levelNumber == 5) {
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car2;
			car2 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
		} else if (levelNumber == 6) {
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
		} else if (levelNumber == 7) {
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car2;
			car2 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
		} else if (levelNumber == 8) {
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
			
			// On levels 8 through 11, the Ramp under "Trailer (1)" starts hidden. SwitchCarPressed
			// shows it again.
			foreach (Transform tr in truck.transform) {
				if (tr.name == "Trailer (1)") {
					foreach (Transform child in tr) {
						if (child.name == "Ramp") {
							child.gameObject.SetActive (false);
						}
					}
				}
			}
		} else if (levelNumber == 9) {
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car2;
			car2 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
			
			foreach (Transform tr in truck.transform) {
				if (tr.name == "Trailer (1)") {
					foreach (Transform child in tr) {
						if (child.name == "Ramp") {
							child.gameObject.SetActive (false);
						}
					}
				}
			}
		} else if (levelNumber == 10) {
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
			
			foreach (Transform tr in truck.transform) {
				if (tr.name == "Trailer (1)") {
					foreach (Transform child in tr) {
						if (child.name == "Ramp") {
							child.gameObject.SetActive (false);
						}
					}
				}
			}
		} else if (levelNumber == 11) {
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car2;
			car2 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
			
			foreach (Transform tr in truck.transform) {
				if (tr.name == "Trailer (1)") {
					foreach (Transform child in tr) {
						if (child.name == "Ramp") {
							child.gameObject.SetActive (false);
						}
					}
				}
			}
		} else if (levelNumber == 12) {
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
		} else if (levelNumber == 13) {
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car2;
			car2 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
		} else if (levelNumber == 14) {
			car2 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car2;
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
		} else if (levelNumber == 15) {
			car1 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car2;
			car2 = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().car1;
		}
	


	}
	
	void Update () {
		// The level object is looked up each frame, so the arrows follow whatever object
		// MainGameLogic reports at that moment.
		currentLevel = GameObject.Find ("ScriptManager").GetComponent<MainGameLogic> ().currentLevelGameObject;
	
		foreach (Transform obj in currentLevel.transform) {
			if (obj.name == "CarCheckpoints") {
				// The first remaining child of CarCheckpoints is switched on and becomes the
				// target. Once the list is empty, the scene object "Trigger1" is used instead. If
				// the level has no CarCheckpoints, trigger keeps its value from the previous
				// frame.
				if(obj.childCount != 0){
					obj.GetChild(0).gameObject.SetActive(true);
					trigger = obj.GetChild(0).transform;
				} else {
					trigger = GameObject.Find("Trigger1").transform;
				}
			}
		}

		foreach (Transform child in car1.transform) {
			if (child.name == "Arrow") {
				child.GetComponent<LookAtTargetController> ().Target = trigger;
			}
		}

		// The null check covers the single-car levels, where Start never assigns car2.
		if (car2 != null) {
			foreach (Transform child in car2.transform) {
				if (child.name == "Arrow") {
					child.GetComponent<LookAtTargetController> ().Target = trigger;
				}
			}
		}


	}
	
	public void OnTriggerEnter(Collider other){
		// The car is identified by the name of the collider's grandparent, so the entering
		// collider must sit exactly two levels below the car model root. A collider with no parent
		// or grandparent fails here before any level check.
		if(other.gameObject.transform.parent.transform.parent.name == "Model_Cars_Lingo"){
			if(levelNumber == 1){
				// Killing the engine and then destroying the controller and Rigidbody leaves the
				// delivered car as a static object that the player can no longer drive.
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}


				// Levels 1, 6, 8 and 12 end here: WinGame waits three seconds and then changes
				// scene.
				StartCoroutine (WinGame ());
            } else if (levelNumber == 4) {
                other.GetComponentInParent<RCCCarControllerV2>().KillOrStartEngine(0);
                Destroy(other.GetComponentInParent<RCCCarControllerV2>());
                Destroy(other.GetComponentInParent<Rigidbody>());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}

                // The truck has its controller enabled and is made non-kinematic so physics can
                // move it. The camera is set farther back and higher (20.02 and 9) than the car
                // framing of 7.49 and 3.31 used in SwitchCarPressed.
                truck.GetComponent<RCCCarControllerV2>().enabled = true;
                truck.GetComponent<Rigidbody>().isKinematic = false;
                mainCamera.GetComponent<RCCCarCamera>().distance = 20.02f;
                mainCamera.GetComponent<RCCCarCamera>().height = 9f;

				foreach (Transform child in truck.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(true);
					}
				}

                // The argument 1 starts the engine, in contrast to the 0 used to kill the
                // delivered car's engine.
                truck.GetComponent<RCCCarControllerV2>().KillOrStartEngine(1);


                foreach (Transform tr in truck.transform) {
                    if (tr.name == "Trailer (1)") {
                        // The trailer is freed the same way, turning off kinematic mode and
                        // enabling its RCCTruckTrailer component.
                        tr.GetComponent<Rigidbody>().isKinematic = false;
                        tr.GetComponent<RCCTruckTrailer>().enabled = true;

                        // The delivered car's model root becomes a child of the trailer, so it
                        // moves with the trailer from now on.
                        other.transform.parent.transform.parent.parent = tr.transform;

                        foreach (Transform child in tr) {
                            if (child.name == "Ramp") {
                                child.gameObject.SetActive(false);
                            }
                        }
                    }
                }
                // The first RCCCarCamera found now follows the truck, and the arrows now point at
                // the next checkpoint.
                FindObjectOfType<RCCCarCamera>().playerCar = truck.transform;


			} else if (levelNumber == 6) {
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}
				
				
				StartCoroutine (WinGame ());
			} else if (levelNumber == 8) {
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}
				
				
				StartCoroutine (WinGame ());
			} else if (levelNumber == 10) {
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				// Level 10 shows and reloads both interstitials before running the same truck
				// handoff as level 4.
				GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showChartboostInterstitial ();
				GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().loadChartboostInterstitial ();
				GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showLeadboltInterstitial ();
				GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().loadLeadboltInterstitial ();

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}

				truck.GetComponent<RCCCarControllerV2>().enabled = true;
				truck.GetComponent<Rigidbody>().isKinematic = false;
				mainCamera.GetComponent<RCCCarCamera>().distance = 20.02f;
				mainCamera.GetComponent<RCCCarCamera>().height = 9f;
				
				foreach (Transform child in truck.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(true);
					}
				}
				
				truck.GetComponent<RCCCarControllerV2>().KillOrStartEngine(1);
				// Here the trailer component is enabled before the trailer Rigidbody becomes
				// non-kinematic, the reverse of the level 4 order.
				foreach (Transform tr in truck.transform) {
					if (tr.name == "Trailer (1)") {
						tr.GetComponent<RCCTruckTrailer>().enabled = true;
						tr.GetComponent<Rigidbody>().isKinematic = false;

						other.transform.parent.transform.parent.parent = tr.transform;
						
						foreach (Transform child in tr) {
							if (child.name == "Ramp") {
								child.gameObject.SetActive(false);
							}
						}
					}
				}
				FindObjectOfType<RCCCarCamera>().playerCar = truck.transform;



			
			} else if (levelNumber == 12) {
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}
				
				
				StartCoroutine (WinGame ());
			} else if (levelNumber == 14) {
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}
				
				// On level 14 control passes to car2 instead of the truck. The delivered car is
				// still parented to the trailer, but the trailer's Rigidbody and RCCTruckTrailer
				// are left unchanged.
				car2.GetComponent<RCCCarControllerV2>().enabled = true;
				FindObjectOfType<RCCCarCamera>().playerCar = car2.transform;

				foreach (Transform child in car2.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(true);
					}
				}

				foreach (Transform tr in truck.transform) {
					if (tr.name == "Trailer (1)") {
						other.transform.parent.transform.parent.parent = tr.transform;
					}
				}
			}
		} else if (other.gameObject.transform.parent.transform.parent.name == "Model_Cars_Passied") {
			if (levelNumber == 1) {
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}


				StartCoroutine (WinGame ());


			} else if (levelNumber == 2) {

				Debug.Log("change car");

				// Level 2 stops the first car and hands control and the camera to car2. The first
				// car is not parented to the trailer and no win is started.
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}

				car2.GetComponent<RCCCarControllerV2>().enabled = true;
				FindObjectOfType<RCCCarCamera>().playerCar = car2.transform;

				foreach (Transform child in car2.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(true);
					}
				}
			} else if (levelNumber == 5) {
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}
				
				car2.GetComponent<RCCCarControllerV2>().enabled = true;
				FindObjectOfType<RCCCarCamera>().playerCar = car2.transform;
				
				foreach (Transform child in car2.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(true);
					}
				}
				
				// On level 5 the switch to car2 also parents the stopped car's model root under
				// "Trailer (1)", as on levels 9, 11 and 15.
				foreach (Transform tr in truck.transform) {
					if (tr.name == "Trailer (1)") {
						other.transform.parent.transform.parent.parent = tr.transform;
					}
				}
			} else if (levelNumber == 7) {
				// Level 7 has the same switch as level 2, so the stopped car stays where it is.
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}
				
				car2.GetComponent<RCCCarControllerV2>().enabled = true;
				FindObjectOfType<RCCCarCamera>().playerCar = car2.transform;
				
				foreach (Transform child in car2.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(true);
					}
				}
			} else if (levelNumber == 9) {
				// On level 9 Start hid the ramp, and here the switch to car2 also parents the
				// stopped car to the trailer.
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}
				
				car2.GetComponent<RCCCarControllerV2>().enabled = true;
				FindObjectOfType<RCCCarCamera>().playerCar = car2.transform;
				
				foreach (Transform child in car2.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(true);
					}
				}
				foreach (Transform tr in truck.transform) {
					if (tr.name == "Trailer (1)") {
						other.transform.parent.transform.parent.parent = tr.transform;
					}
				}
			} else if (levelNumber == 11) {
				// Level 11 repeats the level 9 switch.
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}
				
				car2.GetComponent<RCCCarControllerV2>().enabled = true;
				FindObjectOfType<RCCCarCamera>().playerCar = car2.transform;
				
				foreach (Transform child in car2.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(true);
					}
				}
				foreach (Transform tr in truck.transform) {
					if (tr.name == "Trailer (1)") {
						other.transform.parent.transform.parent.parent = tr.transform;
					}
				}
			} else if (levelNumber == 13) {
				// Level 13 switches to car2 with no trailer parenting.
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}
				
				car2.GetComponent<RCCCarControllerV2>().enabled = true;
				FindObjectOfType<RCCCarCamera>().playerCar = car2.transform;
				
				foreach (Transform child in car2.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(true);
					}
				}
			} else if (levelNumber == 15) {
				// Level 15 switches to car2 and parents the stopped car under the trailer.
				other.GetComponentInParent<RCCCarControllerV2> ().KillOrStartEngine (0);
				Destroy (other.GetComponentInParent<RCCCarControllerV2> ());
				Destroy (other.GetComponentInParent<Rigidbody> ());

				foreach (Transform child in car1.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(false);
					}
				}
				
				car2.GetComponent<RCCCarControllerV2>().enabled = true;
				FindObjectOfType<RCCCarCamera>().playerCar = car2.transform;
				
				foreach (Transform child in car2.transform) {
					if (child.name == "Arrow") {
						child.gameObject.SetActive(true);
					}
				}
				
				foreach (Transform tr in truck.transform) {
					if (tr.name == "Trailer (1)") {
						other.transform.parent.transform.parent.parent = tr.transform;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Reverses the truck handoff. The truck is stopped and frozen, the trailer ramp comes back,
	/// and control, the arrow and the camera return to car1.
	/// </summary>
	public void SwitchCarPressed(){
		truck.GetComponent<RCCCarControllerV2> ().KillOrStartEngine (0);
        // Disabling the controller after killing the engine stops the truck from taking input
        // while car1 is driven.
        truck.GetComponent<RCCCarControllerV2>().enabled = false;

		foreach (Transform child in truck.transform) {
			if (child.name == "Arrow") {
				child.gameObject.SetActive(false);
			}
		}

		// A kinematic Rigidbody holds the truck in place, since physics no longer moves it.
		truck.GetComponent<Rigidbody> ().isKinematic = true;

		foreach (Transform tr in truck.transform) {
			if (tr.name == "Trailer (1)") {

				// The ramp is shown again under "Trailer (1)". The trailer's own Rigidbody and
				// RCCTruckTrailer settings are left as they were.
				foreach (Transform child in tr) {
					if (child.name == "Ramp") {
						child.gameObject.SetActive(true);
					}
				}
			}
		}



		car1.GetComponent<RCCCarControllerV2> ().enabled = true;
		
		// The camera moves back to the closer car framing, in place of the 20.02 by 9 truck
		// values.
		mainCamera.GetComponent<RCCCarCamera>().distance = 7.49f;
		mainCamera.GetComponent<RCCCarCamera>().height = 3.31f;
		
		car1.GetComponent<RCCCarControllerV2> ().KillOrStartEngine (1);

		foreach (Transform child in car1.transform) {
			if (child.name == "Arrow") {
				child.gameObject.SetActive(true);
			}
		}

		FindObjectOfType<RCCCarCamera>().playerCar = car1.transform;
		// The flag is reset on the first SphereTrigger found in car1's children. If car1 has none,
		// this line fails.
		car1.GetComponentInChildren<SphereTrigger>().sphereTriggered = false;

		// Every child of RCCCanvas named "SwitchToCar" is destroyed.
		foreach (Transform tr in GameObject.Find("RCCCanvas").transform) {
			if (tr.name == "SwitchToCar") {
				Destroy(tr.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Waits three seconds and then loads the scene at build index 3, through the older
	/// Application.LoadLevel API.
	/// </summary>
	private IEnumerator WinGame () {
		yield return new WaitForSeconds (3f);
		Application.LoadLevel (3);
	}
	
}

/*
 * Holds the game scene's camera, two cars and level object, filled by Scenes.Game.
 */
using UnityEngine;

public class MainGameLogic : MonoBehaviour
{
	public GameObject mainCamera;
	public GameObject car1;  // Model_Cars_Lingo
	public GameObject car2;  // Model_Cars_Passied
	public GameObject currentLevelGameObject;
}

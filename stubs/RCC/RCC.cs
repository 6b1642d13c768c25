// Plain stand-in for the RCC car-controller asset: no driving or physics, only the members the
// scripts use.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public bool engineRunning;

	/// <summary>0 stops the engine, 1 starts it.</summary>
	public void KillOrStartEngine(int state)
	{
		if (state == 0) {
			engineRunning = false;
		} else if (state == 1) {
			engineRunning = true;
		}
	}
}

public class RCCCarCamera : MonoBehaviour
{
	public Transform playerCar;
	public float distance;
	public float height;
}

public class RCCTruckTrailer : MonoBehaviour
{
}

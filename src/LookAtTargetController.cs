using UnityEngine;

public class LookAtTargetController : MonoBehaviour
{
	public Transform Target;

	void Update()
	{
		// SwitchCar sets Target every frame; until then the arrow keeps its turn.
		if (Target != null)
		{
			transform.LookAt (Target);
		}
	}
}

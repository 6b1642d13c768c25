/*
 * One flag on each car's SphereTrigger child; switching back clears it.
 */
using UnityEngine;

public class SphereTrigger : MonoBehaviour
{
	public bool sphereTriggered;
}

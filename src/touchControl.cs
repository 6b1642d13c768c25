/*
 * Turns one-finger swipes in the middle band of the screen into rotation of this object: vertical
 * swipes change pitch within a clamped range and horizontal swipes change yaw. Once a swipe passes
 * its threshold, the camera's follow script is disabled and the camera is parented to the player
 * car's "Anchor" child.
 */
using UnityEngine;

public class touchControl : MonoBehaviour 
{
	public float minSwipeDistY;
	public float minSwipeDistX;
	private Vector2 startPos;
	public GameObject mainCamera;
	public bool touchUI = true;
	void Update() 
	{
		// Roll is reset to 0 every frame, before any swipe rotation.
		transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
		if (Input.touchCount > 0) 
		{
			Touch touch = Input.touches[0];
			
			// Only touches between 32% and 68% of screen width count; on a 1000-pixel-wide screen
			// that is x from 320 to 680.
			if(touch.position.x > Screen.width*0.32f && touch.position.x < Screen.width*0.68f)
			{
				switch (touch.phase)
				{
				case TouchPhase.Began:
					startPos = touch.position;
					break;
				case TouchPhase.Moved:
					// startPos is set only on Began, so distance is measured from where the finger
					// landed, and every later Moved update past the threshold rotates one more
					// degree.
					float distTouchY = (new Vector3(0, touch.position.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;
					if(distTouchY > minSwipeDistY)
					{
						foreach(Transform child in mainCamera.GetComponent<RCCCarCamera>().playerCar.transform) 
						{
							if(child.name == "Anchor")
							{
								mainCamera.GetComponent<RCCCarCamera>().enabled = false;
								mainCamera.transform.parent = child.transform;
							}
						}

						float sign = Mathf.Sign(touch.position.y - startPos.y);
						if(sign > 0)
						{
							transform.Rotate(-sign, 0, 0);
							// Allowed pitch is 335 to 360 plus 0 to 20 degrees; rotating up from
							// 335 to 334 lands in the gap and snaps back to 335.
							if(transform.localEulerAngles.x < 335)
							{
								if(transform.localEulerAngles.x > 20)
								{
									transform.localEulerAngles = new Vector3 (335, transform.localEulerAngles.y, 0);
								}
							}
						}
						else if(sign < 0)
						{
							transform.Rotate(-sign, 0, 0);
							// The downward limit is 20: anything between 20 and 335 snaps back to 20.
							if(transform.localEulerAngles.x > 20)
							{
								if(transform.localEulerAngles.x < 335)
								{
									transform.localEulerAngles = new Vector3 (20, transform.localEulerAngles.y, 0);
								}
							}
						}
					}
					float distTouchX = (new Vector3(touch.position.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;
					if(distTouchX > minSwipeDistX)
					{
						foreach(Transform child in mainCamera.GetComponent<RCCCarCamera>().playerCar.transform) 
						{
							if(child.name == "Anchor")
							{
								mainCamera.GetComponent<RCCCarCamera>().enabled = false;
								mainCamera.transform.parent = child.transform;
							}
						}

						float sign = Mathf.Sign(touch.position.x - startPos.x);
						if(sign > 0)
						{
							transform.Rotate(0, sign, 0);
						}
						else if(sign < 0)
						{
							transform.Rotate(0, sign, 0);
						}
					}
					break;
				}
			}
		}
	}
}

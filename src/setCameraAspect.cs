/*
 * At start, sizes the main orthographic camera by screen aspect and recentres the shared
 * screen-shift object on narrow screens.
 */
using UnityEngine;

public class setCameraAspect : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		float screenWidth = Camera.main.pixelWidth;
		float screenHeight = Camera.main.pixelHeight;
		
		float deviceAspectRatio = screenWidth/screenHeight;

		if (deviceAspectRatio<1.7f)
		{
			Camera.main.orthographicSize=2;
		}

		// This overrides the 2 set above, so a 4:3 screen (aspect 1.33) ends at 2.4.
		if (deviceAspectRatio<1.4f)
		{
			Camera.main.orthographicSize=2.4f;
		}

		if (deviceAspectRatio<1.4f)
		{
			game_interface.Instance.screenShiftObject.transform.position=new Vector2(0, 0);
		}
	}

}

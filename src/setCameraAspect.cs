using UnityEngine;

public class setCameraAspect : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		float screenWidth = (float)Camera.main.pixelWidth;
		float screenHeight = (float)Camera.main.pixelHeight;
		
		float deviceAspectRatio = (float)screenWidth/(float)screenHeight;

		if (deviceAspectRatio<1.7f)
		{
			Camera.main.orthographicSize=2;
		}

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

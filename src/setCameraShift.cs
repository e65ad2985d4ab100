/*
 * At start, shrinks the main orthographic camera's view on wide screens. On narrow screens in
 * scenes flagged notBorderedScene, it enlarges the view, raises the camera and moves the close
 * button if one exists.
 */
using UnityEngine;

public class setCameraShift : MonoBehaviour
{

	public bool notBorderedScene;

	// Use this for initialization
	void Start ()
	{
		float screenWidth = Camera.main.pixelWidth;
		float screenHeight = Camera.main.pixelHeight;
		
		float deviceAspectRatio = screenWidth/screenHeight;


		if (deviceAspectRatio > 1.8)
		{
			Camera.main.orthographicSize=1.555f;
		}

		// This is checked after 1.8, so an aspect of 2.2 ends at 1.478.
		if (deviceAspectRatio > 2.1)
		{
			Camera.main.orthographicSize=1.478f;
		}

		if (notBorderedScene && deviceAspectRatio < 1.4f)
		{
			Camera.main.orthographicSize=2.4f;
			Camera.main.transform.position=new Vector3(0, 0.6f, -10);

			if (GameObject.Find("action_interface_close")!=null)
			GameObject.Find("action_interface_close").transform.position=new Vector3(-2.73f,2.56f,-0.1f);

		}

	}

}

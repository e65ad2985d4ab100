using UnityEngine;

/// <summary>
/// The hero: while isMoving it walks the way it faces at realSpeed units a second, and the camera
/// follows it.
/// </summary>
public class character : MonoBehaviour
{
	public static character Instance;

	public bool isMoving;
	public float realSpeed=1f;

	void Awake()
	{
		Instance=this;
	}

	void Update()
	{
		if(!isMoving)
		{
			return;
		}

		// a negative x scale faces right
		float direction=transform.localScale.x<0 ? 1f : -1f;
		transform.position=new Vector3(transform.position.x+direction*realSpeed*Time.deltaTime, transform.position.y, transform.position.z);
		checkCamera();
	}

	public void checkCamera()
	{
		Vector3 cameraPos=Camera.main.transform.position;
		Camera.main.transform.position=new Vector3(transform.position.x, cameraPos.y, cameraPos.z);
	}
}

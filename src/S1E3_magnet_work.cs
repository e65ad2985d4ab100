/*
 * Every 0.1 s, while quest variable 80 is 1 and 99 is 0, walking speed depends on facing and an
 * idle character is pulled toward a fixed point. Otherwise speed returns to 1.
 */
using UnityEngine;

public class S1E3_magnet_work : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	 	checkMagnet ();
	}
	
	private void checkMagnet ()
	{
		if (engine.Instance.globalQuestVariables[80]==1 && engine.Instance.globalQuestVariables[99]==0)
		{
			if (character.Instance!=null)
			{
				if (character.Instance.isMoving)
				{
					// Negative x scale gives speed 0.3 and positive gives 1.8; a scale of 0
					// changes nothing.
					if (character.Instance.gameObject.transform.localScale.x<0)
					{
						character.Instance.realSpeed=0.3f;
					}
					if (character.Instance.gameObject.transform.localScale.x>0)
					{
						character.Instance.realSpeed=1.8f;
					}
				}
				else
				{
					if (Vector2.Distance(character.Instance.transform.position, new Vector3(-2.79f, -0.295f, character.Instance.transform.position.z))>0.1f)
					{
						// Moves 0.005 per check, about 0.05 units per second, then refreshes the
						// camera.
						character.Instance.transform.position=Vector2.MoveTowards(character.Instance.transform.position, new Vector3(-2.409f, -0.647f, character.Instance.transform.position.z), 0.005f);
						character.Instance.checkCamera();
					}
				}
			}
		}
		else
		{
			if (character.Instance!=null)
			{
				character.Instance.realSpeed=1f;
			}
		}
		
		// Rescheduled unconditionally, so the check keeps repeating.
		Invoke ("checkMagnet", 0.1f);
	}
}

/*
 * Reports trigger contacts of this crystal to the S1E5_crystal_minigame script, which Start finds
 * by name.
 */
using UnityEngine;

public class S1E5_minigame_crystal_item : MonoBehaviour
{
	GameObject mainScriptObject;

	void Start ()
	{
		mainScriptObject = GameObject.Find ("S1E5_crystal_minigame");
	}

	void OnTriggerEnter2D (Collider2D collider)
	{
		// Ordinary crystals react only to firstRing; the target reacts to everything else and
		// restarts its bump animation.
		if (collider.name == "firstRing" && gameObject.name != "crystal_target") {
			mainScriptObject.GetComponent<S1E5_crystal_minigame> ().generateAnswerRing (gameObject);
		}
		if (collider.name != "firstRing" && gameObject.name == "crystal_target") {
            GetComponent<Animator>().Play("S1E5_minigame_crystal_bump_white", -1, 0f);
			mainScriptObject.GetComponent<S1E5_crystal_minigame> ().hitTarget ();
		}
	}

	void Update ()
	{

	}
}

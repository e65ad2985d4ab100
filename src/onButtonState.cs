/*
 * Plays the onMouse animation on hover, unless text is on screen, and offMouse on exit.
 */
using UnityEngine;

public class onButtonState : MonoBehaviour
{
	void OnMouseEnter()
	{
		if (game_interface.Instance.textOnScreen) return;

		GetComponent<Animator>().Play("onMouse");
	}

	void OnMouseExit()
	{
		GetComponent<Animator>().Play("offMouse");
	}
}

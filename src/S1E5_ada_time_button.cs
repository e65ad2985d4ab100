/*
 * Plays a hover clip on the second child's animator when the mouse enters the collider and
 * restores the idle clip on exit. Both are skipped on iPhone and Android, which have no hover.
 */
using UnityEngine;

public class S1E5_ada_time_button : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnMouseEnter()
	{

		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			return;
		}

		this.transform.GetChild(1).GetComponent<Animator>().Play("S1E5_warp_bt_fx_02");

		Debug.Log("enter");
	}

	// Если курсор мыши отдвигается от коллайдера
	void OnMouseExit()
	{

		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			return;
		}

		this.transform.GetChild(1).GetComponent<Animator>().Play("S1E5_warp_bt_fx");

	}
}

/*
 * Forwards a recount request to the S1E5_crystal_panel component on the scene object of that name.
 */
using UnityEngine;

public class S1E5_crystal_panel_recount : MonoBehaviour {

	private GameObject mainCS;
	// Use this for initialization
	void Start () {

		mainCS = GameObject.Find("S1E5_crystal_panel");
	
	}


	public void recountBar(){

		mainCS.GetComponent<S1E5_crystal_panel>().recount();

	}
}

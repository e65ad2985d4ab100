/*
 * Lights a ten-segment bar from quest variables 234 to 237, each of which picks a range of
 * segments for the values 1, 2 or 4. recount rebuilds the flags from scratch on every call.
 * refreshBar shows them and, once the bar is full, locks the slots and sends the victory action
 * two seconds later.
 */
using UnityEngine;

public class S1E5_crystal_panel : MonoBehaviour {

	// Use this for initialization
	GameObject pb;

	bool[] pbState = new bool[10];

	void Start () {
	

		pb = GameObject.Find("pb");

		recount();
	}

	public void recount(){

		for(int i = 0; i < 10; i++){

			pbState[i] = false;
		}

		//если нажата первая кнопка, подсвечиваем первую строку
		if(engine.Instance.globalQuestVariables[234] == 1){
			setValuesFrom(0, 1);
		}
		if(engine.Instance.globalQuestVariables[234] == 2){
			setValuesFrom(0, 2);
		}
		if(engine.Instance.globalQuestVariables[234] == 4){
			setValuesFrom(0, 3);
		}

		if(engine.Instance.globalQuestVariables[235] == 1){
			setValuesFrom(2, 4);
		}
		if(engine.Instance.globalQuestVariables[235] == 2){
			setValuesFrom(1,4);
		}
		if(engine.Instance.globalQuestVariables[235] == 4){
			setValuesFrom(1, 5);
		}

		if(engine.Instance.globalQuestVariables[236] == 1){
			setValuesFrom(5,7);
		}
		if(engine.Instance.globalQuestVariables[236] == 2){
			setValuesFrom(4,7);
		}
		if(engine.Instance.globalQuestVariables[236] == 4){
			setValuesFrom(4, 8);
		}

		if(engine.Instance.globalQuestVariables[237] == 1){
			setValuesFrom(8, 9);
		}
		if(engine.Instance.globalQuestVariables[237] == 2){
			setValuesFrom(7, 9);
		}
		if(engine.Instance.globalQuestVariables[237] == 4){
			setValuesFrom(6, 9);
		}

		refreshBar();
	}

	void setVictory(){


		//вызов квест-системы
		engine.Instance.checkAction("USE", "S1E5_crystal_panel_victory");

	}


	void refreshBar(){

		bool isVict = true;

		for(int i = 0; i < pb.transform.childCount;i++){

				pb.transform.GetChild(i).gameObject.SetActive(pbState[i]);

					if(!pbState[i]){
						isVict = false;
					}
			}


		if(isVict){

			//анимация
			for(int i = 0; i < pb.transform.childCount;i++){

				pb.transform.GetChild(i).GetComponent<Animator>().Play("blink_planet_target");
			}
				// On success, the close button and all four slot colliders are disabled, so clicks
				// no longer reach them during the two-second delay.
				GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled = false; 
				GameObject.Find("S1E5_crystal_panel_slot_01").GetComponent<Animator>().enabled = false;
				GameObject.Find("S1E5_crystal_panel_slot_01").GetComponent<BoxCollider2D>().enabled = false;

				GameObject.Find("S1E5_crystal_panel_slot_02").GetComponent<Animator>().enabled = false;
				GameObject.Find("S1E5_crystal_panel_slot_02").GetComponent<BoxCollider2D>().enabled = false;

				GameObject.Find("S1E5_crystal_panel_slot_03").GetComponent<Animator>().enabled = false;
				GameObject.Find("S1E5_crystal_panel_slot_03").GetComponent<BoxCollider2D>().enabled = false;

				GameObject.Find("S1E5_crystal_panel_slot_04").GetComponent<Animator>().enabled = false;
				GameObject.Find("S1E5_crystal_panel_slot_04").GetComponent<BoxCollider2D>().enabled = false;

				Invoke("setVictory", 2F);

				engine.Instance.playSoundByID("sound_ok");


		}


	}

	/// <summary>
	/// Both ends are inclusive, so setValuesFrom(0, 3) sets four flags.
	/// </summary>
	void setValuesFrom(int startNum, int endNum){

		for(int i = startNum; i < endNum+1; i++)
			{
				Debug.Log("set num: "+i);
				pbState[i] = true;
				
			}

	}





	
}

/*
 * Runs a three-rotor combination panel. Each button press steps one rotor through positions 1 to
 * 4, and every change replays the position animation of all three rotors. The activate button
 * compares the three positions against four fixed combinations. Each combination lights the lamp
 * and sends its own USE action to the quest engine.
 */
using UnityEngine;

public class S1E4_minigame_warehouse_panel : MonoBehaviour {

	public GameObject rotor01;
	public GameObject rotor02;
	public GameObject rotor03;


	public GameObject lamp;

	//состояния собачек
	//1 - 4
	private int rotor_01_state = 1;
	private int rotor_02_state = 1;
	private int rotor_03_state = 1;




	// Use this for initialization
	void Start () {

		refreshStates();

	
	}


	/// <summary>
	/// Every call, including the activate press, advances at most one rotor and wraps any value
	/// above 4 back to 1. It refreshes the animations before the combination is tested, so
	/// activation checks the positions already on screen.
	/// </summary>
	public void checkButton(string buttonType){



		if(buttonType == "rotor_01"){
			rotor_01_state++;
		}

		if(buttonType == "rotor_02"){
			rotor_02_state++;
		}

		if(buttonType == "rotor_03"){
			rotor_03_state++;
		}

		//переключение состояний
		if(rotor_01_state > 4){
			rotor_01_state = 1;

		}

		if(rotor_02_state > 4){
			rotor_02_state = 1;

		}

		if(rotor_03_state > 4){
			rotor_03_state = 1;

		}

		refreshStates();

		if(buttonType == "activateButton"){

			checkCorrectState();
		}
		
	
	}

	void refreshStates(){
		
		// The clip name ends in a zero followed by the state, so state 3 on the first rotor plays
		// S1E4_warehouse_panel_pos_01_03.
		rotor01.GetComponent<Animator>().Play("S1E4_warehouse_panel_pos_01_0"+ rotor_01_state.ToString());
		rotor02.GetComponent<Animator>().Play("S1E4_warehouse_panel_pos_02_0"+ rotor_02_state.ToString());
		rotor03.GetComponent<Animator>().Play("S1E4_warehouse_panel_pos_03_0"+ rotor_03_state.ToString());
	}

	/// <summary>
	/// The four combinations all differ, so one activation fires at most one action.
	/// </summary>
	void checkCorrectState(){

		if(rotor_01_state == 3 && rotor_02_state == 1 && rotor_03_state == 2){
			lamp.GetComponent<Animator>().Play("S1E4_warehouse_panel_lamp_working");

			//вызов квест-системы
			engine.Instance.checkAction("USE", "S1E4_warehouse_activate_ladder");
		}

		if(rotor_01_state == 1 && rotor_02_state == 2 && rotor_03_state == 3){
			lamp.GetComponent<Animator>().Play("S1E4_warehouse_panel_lamp_working");
			//вызов квест-системы
			engine.Instance.checkAction("USE", "S1E4_warehouse_activate_red_light");
		}

		if(rotor_01_state == 4 && rotor_02_state == 4 && rotor_03_state == 4){
			lamp.GetComponent<Animator>().Play("S1E4_warehouse_panel_lamp_working");
			//вызов квест-системы
			engine.Instance.checkAction("USE", "S1E4_warehouse_activate_crane_up");
		}

		if(rotor_01_state == 2 && rotor_02_state == 3 && rotor_03_state == 1){
			lamp.GetComponent<Animator>().Play("S1E4_warehouse_panel_lamp_working");
			//вызов квест-системы
			engine.Instance.checkAction("USE", "S1E4_warehouse_activate_crane_down");
		}

	

	}
}

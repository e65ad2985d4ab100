/*
 * Drives a probe terminal whose controls spend a battery charge saved in quest variable 176,
 * animate a segmented progress bar while a command runs, and print localized messages through a
 * terminal_cursor object. Start reads the saved charge and hides the sixth control while quest
 * variable 177 is 0. Update fills the bar while working is set, then shows the charge and clears
 * working. Presses are ignored during a run.
 */
using UnityEngine;

public class S1E4_probe_comp : MonoBehaviour {

	private GameObject pb;

	private float time_counter = 0.0F;

	//чтобы замедлить смену символов на дисплее
	public float time_rate = 0.05F;

	private bool working;

	private int currentValue;

	private GameObject textPrintString;

	private GameObject protocolX;
	//переменная для процентной зарядки

	private int chargeValue;

	// Use this for initialization
	void Start () {


		if (engine.Instance.globalQuestVariables[177] == 0) {
			GameObject.Find("S1E4_probe_comp_control_06").SetActive(false);
		}

		protocolX = GameObject.Find("protocol10_info");
		protocolX.SetActive(false);

		pb = GameObject.Find("pb");

		textPrintString = GameObject.Find("init_terminal_string_info");

		setPB(0);

		chargeValue = engine.Instance.globalQuestVariables[176];

		showChargeValue();

	}
	
	// Update is called once per frame
	void Update () {

		if (Time.time > time_counter) {

			time_counter = Time.time + time_rate;

			if (working) {

				// The run ends one tick after every segment is lit. With 10 segments, currentValue
				// climbs to 11, then the charge text updates, the bar empties and working is
				// cleared.
				if (currentValue > pb.transform.childCount) {

					//уведомляем об окончании зарядки
					showChargeValue();

					currentValue = 0;

					setPB(currentValue);

					working = false;

					return;
					}

				currentValue++;

				setPB(currentValue);

			}
		}

	}

	void showChargeValue(){

		GameObject.Find("S1E4_probe_comp_second_line").GetComponent<TextMesh>().text = textBase.Instance.getTextByID ("S1E4_probe_comp_second_line", 30) + chargeValue.ToString()+"%";

	}


	void printMessage(string messageText){

		textPrintString.GetComponent<terminal_cursor>().setNewText(textBase.Instance.getTextByID(messageText, 30));

	}

	/// <summary>
	/// Runs only while the controls object is still active, because GameObject.Find does not return
	/// inactive objects. It then swaps the controls for the protocol panel and reports it to the
	/// quest engine.
	/// </summary>
	void showProtocol10(){

		//проверка активности торчащих проводов
		if (GameObject.Find("controls") != null) {
			GameObject.Find("controls").SetActive (false);
			protocolX.SetActive (true);
			GameObject.Find("protocol10_info").GetComponent<terminal_cursor>().setNewText(textBase.Instance.getTextByID("S1E4_protocol10_information", 65) + "\n\n>");

			engine.Instance.checkAction("USE", "S1E4_protocolX_ach");
		}


	}

	public void checkButton(string buttonType){


		//если зарядка не идет, выполняется зарядка
		if(!working){

			//for sound
		engine.Instance.playSoundByID("touch_sound_button");

			// Setting currentValue to 100 makes the next tick end the run whenever the bar has
			// fewer than 100 segments. The charge text is then refreshed without any charge being
			// spent.
			if(buttonType == "S1E4_probe_comp_control_06"){
				//установка зарядки на максимум
					currentValue = 100;
					working = true;

				printMessage("S1E4_probe_comp_protocol_load");
				Invoke("showProtocol10", 3F);
			}

			else if(buttonType == "S1E4_probe_comp_control_02"){

				//проверяем, открыта ли панель в принципе
				if (engine.Instance.globalQuestVariables[174] == 0) {
					//вызов квест-системы
					engine.Instance.checkAction("USE", "S1E4_probe_comp_open_panel");
				}

				//проверка того, что панель уже была открыта
				if (engine.Instance.globalQuestVariables[174] == 1) {
					printMessage("S1E4_probe_comp_panel_already_open");
				}


			}

			else if(buttonType == "S1E4_probe_comp_control_03"){

				//проверяем, открылась ли вообще панель
				if (engine.Instance.globalQuestVariables[175] == 0) {
					printMessage("S1E4_probe_comp_service_panel_blocked");
				}


				if (engine.Instance.globalQuestVariables[175] == 1) {
					printMessage("S1E4_probe_comp_service_panel_not_accessed");

				}


				//открываем доступ
				if (engine.Instance.globalQuestVariables[175] == 2) {
					//запускаем анимацию открытия панели 2
					engine.Instance.checkAction("USE", "S1E4_probe_comp_service_panel_open");

				}


				if (engine.Instance.globalQuestVariables[175] == 3) {
					printMessage("S1E4_probe_comp_service_panel_already_open");

				}


			}
			
			else{

			//проверка того, что разряжено
			if(chargeValue <= 1){
					printMessage("S1E4_probe_comp_warning_energy_not");
			}else{


			if(buttonType == "S1E4_probe_comp_control_01"){
					chargeValue -= 5;
			}
			
			if(buttonType == "S1E4_probe_comp_control_04"){
					chargeValue -= 12;
			}
			
			if(buttonType == "S1E4_probe_comp_control_05"){
					chargeValue -= 25;
			}


				// Any other control starts a run once the charge is above 1, even if it matches
				// none of the three costs.
				working = true;

				chargeValue = checkSize(chargeValue);


				//перевод уровня заряда в глобальные переменные
				if(chargeValue == 1){
					engine.Instance.globalQuestVariables[176] = 1;
					
				}
				
				if(chargeValue > 1){
					engine.Instance.globalQuestVariables[176] = 25;
					
				}
				
				if(chargeValue > 25){
					engine.Instance.globalQuestVariables[176] = 50;
					
				}
				
				
				if(chargeValue > 50){
					engine.Instance.globalQuestVariables[176] = 75;
					
				}

				
				if(chargeValue > 75){
					engine.Instance.globalQuestVariables[176] = 100;
					
				}
			}
		}
	}
}

	

	/// <summary>
	/// Clamps the charge at a floor of 1. On reaching it, the method reports the drained terminal
	/// to the quest engine and prints a low-energy warning; for example, 3 minus 5 returns 1.
	/// </summary>
	private int checkSize(int param){

		//если 1 то выводим сообщение что зарядка почти кончилась
		if(param <= 1){
			param = 1;

			//вызов квест-системы
			engine.Instance.checkAction("USE", "S1E4_probe_terminal_uncharge");

			//отображаем сообщение
			printMessage("S1E4_probe_comp_warning_energy_low");

		}

		return param;
	}




	void setPB(int value){
		
		//отключаем все полоски
		for(int i = 0; i < pb.transform.childCount; i++){
			pb.transform.GetChild(i).gameObject.SetActive(false);
			
			//включаем по порядку
			if(value > i){
				pb.transform.GetChild(i).gameObject.SetActive(true);
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// Order-code terminal: buttons set the four segments of a code, checked against fixed strings.
/// </summary>
public class S1E4_terminal_order : MonoBehaviour {

	/*
	 Правильный ответ: DFD-ST-ZX32-S  4 line 01 control 09
	 Неправильные: XXX-XX-СХХХХ-Х
	 */

	private bool victory = false;
	private string[] order = new string[4];

	// Use this for initialization
	void Start () {

		//инициализация нулевыми значениями, чтобы избежать ошибок в строковых переменных
		order[0] = "XXX";
		order[1] = "XX";
		order[2] = "XXXX";
		order[3] = "X";

		refreshOrderNum();

		alignControls();
	}


	void refreshOrderNum(){
			string str = order[0]+"-"+order[1]+"-"+order[2]+"-"+order[3]; 
			GameObject.Find("S1E4_order_num").GetComponent<TextMesh>().text = str;

	}

	//выравнивание панели управления по сетке
	void alignControls(){
				// Lays the buttons out in columns of six; child 1 gives the row spacing and child
				// 6 the column spacing, so at least seven children are needed.
				GameObject controls = GameObject.Find("controls");

				float start_y = controls.transform.GetChild(0).transform.position.y;
				float start_x = controls.transform.GetChild(0).transform.position.x;
				float delta_y = controls.transform.GetChild(1).transform.position.y - controls.transform.GetChild(0).transform.position.y;
				float delta_x = controls.transform.GetChild(6).transform.position.x - controls.transform.GetChild(0).transform.position.x;
				int start_row = 0;
				int deltaCol = 0;
				GameObject button = null;
				
				for(int i = 0; i < controls.transform.childCount;i++){		
					
					button = controls.transform.GetChild(i).gameObject;
					if(start_row > 5){
						start_row = 0;
						deltaCol++;
					}		
					

					//сдвигаем кнопки согласно вычисленному положению
					button.transform.position = new Vector3(start_x+delta_x*deltaCol, start_y+delta_y*start_row, button.transform.position.z);
					start_row++;

					//выставляем имена кнопок в качестве идентификаторов для обороботки
					button.GetComponent<buttonHandler>().buttonType = button.name;
					
				}
	}


	/// <summary>
	/// The check reads the displayed text, so it compares what the player sees.
	/// </summary>
	void checkOrder(){

		if(GameObject.Find("S1E4_order_num").GetComponent<TextMesh>().text == "DFD-ST-ZX32-XS" || GameObject.Find("S1E4_order_num").GetComponent<TextMesh>().text == "DFD-ST-ZX32-S"){
			//игра пройдена успешно!
			//блокируем дальнейшие попытки нажать на кнопки
			victory = true;
			GameObject.Find("S1E4_order_num").GetComponent<Animator>().enabled = true;

			//блокировка трюков против проигравшего
			if(GameObject.Find("action_interface_close") != null){
				GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled = false; 
			}


			//for sound
			engine.Instance.playSoundByID("found_target");

			//переход на сцену синематиков
					engine.Instance.checkAction("USE", "S1E4_terminal_order_victory");


		}

		//искомый номер
		if(GameObject.Find("S1E4_order_num").GetComponent<TextMesh>().text == "C64-AA-ZX32-XS"){
			//ЕСЛИ ЭТО ПЕРВАЯ ПОПЫТКА
			if (engine.Instance.globalQuestVariables[178] == 0) {

				//если заказ успешен
				//игра пройдена успешно!
				//блокируем дальнейшие попытки нажать на кнопки
				victory = true;
				GameObject.Find("S1E4_order_num").GetComponent<Animator>().enabled = true;

				//блокировка трюков против проигравшего
				if(GameObject.Find("action_interface_close") != null){
					GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled = false; 
				}

					//for sound
						engine.Instance.playSoundByID("found_target");

				//переход на сцену синематиков
					engine.Instance.checkAction("USE", "S1E4_terminal_order_ach");

			}

		}

	}


	public void checkButton(string buttonType){

		if(victory){
			return;
		}

		//for sound
			engine.Instance.playSoundByID("touch_sound_button");


		if(buttonType == "S1E4_order_check"){


			checkOrder();

		}else{
			//если кнопка
			//вычленяем номер линии и номер контрола
			int line_num = int.Parse(buttonType.Split(new string[] { "line_0" }, System.StringSplitOptions.None)[1].Substring(0,1));
			int control_num = int.Parse(buttonType.Split(new string[] { "control_0" }, System.StringSplitOptions.None)[1].Substring(0,1));
			
			//берем значение с кнопки нажатой

			//берем значение из текстов чтобы xml мог поменять
				order[line_num-1] = textBase.Instance.getTextByID(buttonType+"_text", 30);
			
			//вывод результата
			refreshOrderNum();
				
		}
					
		

	}
}

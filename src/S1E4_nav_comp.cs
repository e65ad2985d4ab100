using UnityEngine;

/// <summary>
/// Navigation console: four parameters from 1 to 10 are edited with plus/minus buttons and judged
/// on "check".
/// </summary>
public class S1E4_nav_comp : MonoBehaviour {


	public GameObject monitoring_01;
	public GameObject monitoring_02;

	TextMesh mon_01;
	TextMesh mon_02;

	private bool victory;
	private int initialSpeed;


	private int parameterSpeed = 5;
	private int parameterGradient = 5;
	private int parameterLine = 5;
	private int parameterTangage = 5;

	// Use this for initialization
	void Start () {

		//устанавливаем параметры из глобальных переменных квеста
		parameterSpeed = engine.Instance.globalQuestVariables[170];
		parameterGradient = engine.Instance.globalQuestVariables[171];
		parameterLine = engine.Instance.globalQuestVariables[172];
		parameterTangage = engine.Instance.globalQuestVariables[173];



		mon_01 = monitoring_01.GetComponent<TextMesh>();
		mon_02 = monitoring_02.GetComponent<TextMesh>();

		// The starting speed is kept so the win can require a drop from above 8 to below 2 in this
		// session.
		initialSpeed = parameterSpeed;

		refreshData();

	
	}


	//чтобы замедлить смену символов на дисплее
	public float time_rate = 0.2F;
	float time_counter = 0.0F;

	private int lineCnt01 = 0;

	// Update is called once per frame
	void Update () {

		//блок анимаций мониторов
		if(Time.time > time_counter){
			time_counter = Time.time + time_rate;
			string str = mon_01.text;
			string spStr = " ";

	
			// Keeps the scrolling text near 100 characters by dropping the first one each tick.
			if(str.Length > 100){
					str = str.Substring(1,100);
			}

			lineCnt01++;

			//переносы строк
			if(lineCnt01 > 25){
					lineCnt01 = 0;
					str+="\n";

			}

			// Strips the previous cursor before appending, so only one "_" is ever shown.
			str = str.Replace("_", string.Empty);

			//вероятность появления пробела
			if(Random.Range(0,4) == 1){
					str+= spStr;
			}else{
				//или числа
					int ranNum = Random.Range(0,9);
					str+= ranNum.ToString();
			}

			//добавление курсора
			str+="_";


		     mon_01.text = str;



//блок для монитора №2
		str = string.Empty;


		int space = 0;
		int newLine = 0;
		// 64 digits in groups of 4, with a line break every 16, give four lines of four groups.
		for(int i = 0; i < 64; i++){

				int ranNum = Random.Range(0,9);
				str+= ranNum.ToString();
				space++;
				newLine++;
				
				if(space == 4){
					space = 0;
					str+= " ";
				}


				//блок для переноса строки по истечении четырех столбцов
				if(newLine == 16){
					newLine = 0;
					str+="\n";
				}


			}
			
			mon_02.text = str;

	  }
	}

	public void checkButton(string buttonType){

		if(victory){
			return;
		}

		//for sound
				engine.Instance.playSoundByID("touch_sound_button");

		if(buttonType == "check"){

			//#УСТАНОВКА ГЛОБАЛЬНЫХ ПЕРЕМЕННЫХ КВЕСТА
			engine.Instance.globalQuestVariables[170] = parameterSpeed;
			engine.Instance.globalQuestVariables[171] = parameterGradient;
			engine.Instance.globalQuestVariables[172] = parameterLine;
			engine.Instance.globalQuestVariables[173] = parameterTangage;

			//если стартовая цифра была > 8 а стала < 2 то вызывается этот блок
			if(initialSpeed > 8 && parameterSpeed < 2){

				//установка флага победы в компоненте блокирующем проигрыш
					victory = true;

				//блокировка трюков против проигравшего

				if(GameObject.Find("action_interface_close") != null){
					GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled = false; 
				}

				//вызов квест-системы
					engine.Instance.checkAction("USE", "S1E4_nav_comp_victory");
			//если проигрыш, происходит провал по времени
			}else{

				//если по скорости просто делаем провал
				if(parameterSpeed > 8){
					//вызов квест-системы
					engine.Instance.checkAction("USE", "S1E4_nav_comp_fast_speed");
				}else{
					//вызов квест-системы
					engine.Instance.checkAction("USE", "S1E4_nav_comp_exit");
				}

			}

			

		}else{

			//отрезаем префикс для отсеивания лишнего
			string prefix = buttonType.Split(new string[] { "%" }, System.StringSplitOptions.None)[1];
			string direct = buttonType.Split(new string[] { "%" }, System.StringSplitOptions.None)[2];
			int param = 1;

			//детектим плюс или минус
			if(direct == "minus"){
				param = -1;
			}

			//перемещаем
			if(prefix == "speed"){
				parameterSpeed += param;
				parameterSpeed = checkSize(parameterSpeed);
			}
			if(prefix == "gradient"){
				parameterGradient += param;
				parameterGradient = checkSize(parameterGradient);
			}
			if(prefix == "tangage"){
				parameterTangage += param;
				parameterTangage = checkSize(parameterTangage);
			}
			if(prefix == "course"){
				parameterLine += param;
				parameterLine = checkSize(parameterLine);
			}


			refreshData();

		}


	}

	/// <summary>
	/// Clamps to 1..10, so presses past a limit have no effect.
	/// </summary>
	private int checkSize(int param){

		//ограничиваем не меньше единицы и не больше десятки
		if(param < 1){
			param = 1;
		}

		if(param > 10){
			param = 10;
		}

		return param;
	}

	private void refreshData(){
		setPb(GameObject.Find("speed").transform.GetChild(0).gameObject , parameterSpeed);
		
		setPb(GameObject.Find("gradient").transform.GetChild(0).gameObject , parameterGradient);

		setPb(GameObject.Find("tangage").transform.GetChild(0).gameObject , parameterTangage);

		setPb(GameObject.Find("course").transform.GetChild(0).gameObject , parameterLine);

	}


	void setPb(GameObject pb, int value){
		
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

/*
 * Runs a resonance minigame in which the device follows the mouse and emits a ring every five
 * seconds. Other objects call generateAnswerRing and hitTarget to echo green rings and add charge,
 * while a timer drains charge every 0.2 seconds. The first time charge passes 1,
 * refreshProgressBar plays the finishing animation and sends the victory action two seconds later.
 */
using UnityEngine;

public class S1E5_crystal_minigame : MonoBehaviour {

	// Use this for initialization

	private GameObject device;
	private GameObject ring;
	private GameObject progressBarSound;
	private GameObject targetCrystal;

	private float crystalState = 0;

	private int fastCounter;

	private float time_rate = 0.2F;
	float time_counter = 0.0F;

	private bool isVictory;



	void Start () {
	
		device = GameObject.Find("device");
		
		ring = GameObject.Find("ring");
		
		//расчет уровня прогресса
		progressBarSound = GameObject.Find("progress_bar_sound");
		
		//цель заряда
		targetCrystal = GameObject.Find("readyFx");

		// The first ring comes one second after start. createRing then reschedules itself every
		// five seconds until victory.
		Invoke("createRing", 1F);

		// The starting charge is 0, so the target's animation stays frozen until hits raise it.
		targetCrystal.GetComponent<Animator>().speed = crystalState;


		//вышибаем случайным образом скорость кристаллам
		GameObject fxPile = GameObject.Find("crystals");

		for(int i = 0; i < fxPile.transform.childCount; i++){

			fxPile.transform.GetChild(i).transform.GetChild(0).GetComponent<Animator>().speed = Random.Range(0.5F,1.2F);


		}

	}





	// Update is called once per frame
	void Update () {


		//отслеживание мыши
		Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		device.transform.position = pos;




		if(Time.time > time_counter){
			time_counter = Time.time + time_rate;

			//уменьшаем заряд
			crystalState -= 0.015f;
			
			//расчет уровня прогресса
			refreshProgressBar();
			
		}


	}

	void createRing(){

		if(isVictory){
			return;
		}

		device.GetComponent<Animator>().Play("S1E5_minigame_crystal_bump_on");
		
		//генерируем объект
		GameObject go = (GameObject)Instantiate (ring, device.transform.position, device.transform.rotation);
		
		go.GetComponent<Animator>().Play("S1E5_crystal_minigame_ring_on");
		
		go.name = "firstRing";

		//рассылаем звук
		engine.Instance.playSoundByID("sound_signal_main");


		Invoke("createRing", 5F);
		
	}


	public void generateAnswerRing(GameObject source){

		source.GetComponent<Animator>().Play("S1E5_minigame_crystal_bump_on");

		GameObject go = (GameObject)Instantiate (ring, source.transform.position, device.transform.rotation);

		go.GetComponent<Animator>().Play("S1E5_crystal_minigame_ring_on_green");

		go.name = source.name+"_ring";


		//в зависимости от имени единички устанавливаем раличный звук
		if(source.name == "crystal_01"){
			// Each crystal name sets its ring's animation speed, from 2.2 for crystal_01 down to
			// 0.55 for crystal_05, and plays a matching tone. Any other name gets the green ring
			// at default speed with no sound.
			go.GetComponent<Animator>().speed = 2.2F;

			engine.Instance.playSoundByID("sound_reso_1");

		}
		if(source.name == "crystal_02"){
			go.GetComponent<Animator>().speed = 1.2F;

			engine.Instance.playSoundByID("sound_reso_2");
		}
		if(source.name == "crystal_03"){
			go.GetComponent<Animator>().speed = 1F;

			engine.Instance.playSoundByID("sound_reso_3");
		}

		if(source.name == "crystal_04"){
			go.GetComponent<Animator>().speed = 0.8F;

			engine.Instance.playSoundByID("sound_reso_4");
		}

		if(source.name == "crystal_05"){
			go.GetComponent<Animator>().speed = 0.55F;

			engine.Instance.playSoundByID("sound_reso_5");
		}


	}

	/// <summary>
	/// Hits within 0.9 seconds of the first one build a combo. Each hit adds 0.01 plus 0.02 times
	/// the combo count, and the fifth adds another 0.5. Five quick hits therefore give 0.05 plus
	/// 0.30 plus 0.5, or 0.85.
	/// </summary>
	public void hitTarget(){

		crystalState += 0.01f;

		if(fastCounter == 0){
			Invoke("cancelFastCounter", 0.9F);
		}

		fastCounter++;

		crystalState += (0.02f * fastCounter);

		if(fastCounter == 5){
			crystalState += 0.5f;
		}
	

		//расчет уровня прогресса
		refreshProgressBar();


		targetCrystal.GetComponent<Animator>().speed = crystalState;

		//выводим звук удара в рили-тайм
		engine.Instance.playSoundByID("sound_reso_main");

	}

	void cancelFastCounter(){

		fastCounter = 0;

	}

	//расчет уровня прогресса
	void refreshProgressBar(){

		if(crystalState < 0){
			crystalState = 0;
		}


		///ПОБЕДА КЕНТА
		if(crystalState > 1 && !isVictory ){

			crystalState = 1;

			//запускаем анимацию выхода перелета
			GameObject.Find("S1E5_flashback_ada_magic").GetComponent<Animator>().Play("S1E5_ada_magic_started");

			//установка флага победы
			isVictory = true;

			Invoke("setVictory", 2F);

			//рассылаем звук
			engine.Instance.playSoundByID("sound_reso_final");
		}


		// The bar's x scale is 1 minus the charge, so it is full at 0 and empty at 1.
		progressBarSound.transform.GetChild(0).transform.localScale = new Vector3(1-crystalState, 1, 1);
	}


	void setVictory(){


		//вызов квест-системы
		engine.Instance.checkAction("USE", "S1E5_crystal_minigame_victory");

	}

}

/*
 * Fills the scene with random particle sprites. Every 0.1 seconds, Update spawns two copies of one
 * of fx_pool's first three children, each with a random position, animation speed, rotation and
 * scale. checkButton forwards a button name to the quest engine as an S1E5_ADA_CHANGE_ action.
 */
using UnityEngine;

public class S1E5_ada_time : MonoBehaviour {


	public GameObject fx_pool;

	public GameObject lay_01;
	public GameObject lay_02;
	public GameObject lay_03;
	public GameObject lay_04;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		if(Time.time > time_counter){
			time_counter = Time.time + time_rate;
			
			//вызываем генератор партиклов
			generateFX();
			generateFX();
			
		}
		
	}

	
	//генератор частиц
	//чтобы замедлить появление частиц
	private float time_rate = 0.1F;
	float time_counter = 0.0F;


	void generateFX(){
		
		int fxID = Random.Range(0,3);
		
		GameObject template = fx_pool.transform.GetChild(fxID).gameObject;
		
		GameObject go = (GameObject)Instantiate (template, template.transform.position, template.transform.rotation);

			go.transform.position = new Vector2(Random.Range(-5.0F,5.0F), Random.Range(-2.0F,2.0F));
			go.GetComponent<Animator>().speed = Random.Range(0.2F,2.0F);
			
			go.GetComponent<destroySound>().enabled = true;
			
			//устанавливаем вертикальное положение частицы
			if(Random.Range(0,2) == 0){
				go.transform.eulerAngles = new Vector3(0,0,90);

			}
				float ranScale = Random.Range(0.5F,2.0F);

				go.transform.localScale = new Vector3(ranScale,ranScale,1);

				// The four one-in-four layer rolls are independent and the last success wins. A
				// particle that passes both the lay_01 and lay_02 rolls ends under lay_02 with 0.7
				// alpha. With no success it stays at the scene root.
				if(Random.Range(0,4) == 0){
						go.transform.parent = lay_01.transform;
				}



				if(Random.Range(0,4) == 0){
						go.transform.parent = lay_02.transform;
						go.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.7F);
				}
				
				if(Random.Range(0,4) == 0){
						go.transform.parent = lay_03.transform;
						go.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.5F);
				}

				if(Random.Range(0,4) == 0){
						go.transform.parent = lay_04.transform;
						go.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.3F);
				}

					
	}

	public void checkButton(string buttonType){

			engine.Instance.checkAction("USE", "S1E5_ADA_CHANGE_"+buttonType);



		
	}
}

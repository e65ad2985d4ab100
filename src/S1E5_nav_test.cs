/*
 * Runs a minigame in which up to six queued turn orders steer a ship between waypoint objects
 * toward a target. checkButton fills the orders array through setControl and deleteOrder,
 * refreshOrders redraws their icons, and startEngine calls launchShip. Update moves the ship,
 * carries out turns frame by frame and, every 0.1 seconds, tests how close the ship is to the
 * children of fieldObjects: an asti child triggers explosion, and a point child becomes the next
 * stop. Each stop uses up one order. Reaching a stop with no turn loaded, or crashing, shows a
 * message and calls resetAll after 2.5 seconds, while passing x = 2.5 leads to the target.
 */
using UnityEngine;

public class S1E5_nav_test : MonoBehaviour
{
	GameObject ordersIcons;
	GameObject sign;
	GameObject ship;
	GameObject points;
	GameObject foundTarget;
	/// <summary>
	/// Destination captured when a leg starts; the ship's child 0 is read only once, so the ship
	/// does not chase a moving point.
	/// </summary>
	Vector3 targetPos;
	Vector3 shipInitPosition;
	float time_counter;
	/// <summary>
	/// Degrees still to turn, one per frame; 0 at a stop means no order was loaded, and the run
	/// fails.
	/// </summary>
	int rotateAmount;
	int rotateDirection;
	bool shipFly;
	bool toPoint;
	bool shipRotating;
	/// <summary>
	/// Set on a crash or a missed order; blocks input and the victory check until resetAll.
	/// </summary>
	bool defeat;
	bool toVictory;
	bool victory;

	/// <summary>
	/// Index among the fieldObjects children of the stop being approached or last reached; that
	/// child cannot be picked again as a new stop.
	/// </summary>
	int currentPoint;
	/// <summary>
	/// Index of the order to load at the next launch; 6 means all slots have been used.
	/// </summary>
	int currentStep;

	/// <summary>
	/// Seconds between collision and arrival checks.
	/// </summary>
	float time_rate = 0.1f;
	/// <summary>
	/// Units per second; a third of this while heading to a stop or the target.
	/// </summary>
	float realSpeed = 0.5f;

	/// <summary>
	/// Queued orders: 0 empty, 1 leftFull, 2 leftSmall, 3 rightFull, 4 rightSmall. setControl fills
	/// slots from index 0 without gaps.
	/// </summary>
	int[] orders = new int[6];

	void Start ()
	{
		ordersIcons = GameObject.Find ("orders");
		sign = GameObject.Find ("signDirection");
		ship = GameObject.Find ("ship");
		points = GameObject.Find ("fieldObjects");
		foundTarget = GameObject.Find ("scene_target_acquired");
		// Saved so that resetAll can put the ship back.
		shipInitPosition = ship.transform.position;
        rotateAsti();
	}

	void Update ()
	{
		if (shipFly || shipRotating) {
			float step = realSpeed * Time.deltaTime;
			if (toPoint || toVictory) {
				step /= 3;
			}
			ship.transform.position = Vector2.MoveTowards (ship.transform.position, targetPos, step);

			// Turning is one degree per frame, so a 90-degree order takes 90 frames whatever the
			// frame rate, while the ship keeps easing toward the stop. When the turn ends, the
			// next order is loaded and a new leg starts.
			if (shipRotating) {
				if (rotateAmount > 0) {
					ship.transform.eulerAngles = new Vector3 (ship.transform.eulerAngles.x, 
					                                          ship.transform.eulerAngles.y, 
					                                          ship.transform.eulerAngles.z + rotateDirection);
					rotateAmount--;
					if (rotateAmount == 0) {
						shipRotating = false;
						currentStep++;
						launchShip ();
					}
				}
			}

			// Throttled to once per time_rate, so a high frame rate does not add more checks.
			if (Time.time > time_counter) {
				time_counter = Time.time + time_rate;
				checkCollision ();
				checkPointReached ();
                
				if (!defeat) {
					// Crossing x = 2.5 switches the destination to the target and disables the
					// action_interface_close collider until resetAll enables it again.
					if(ship.transform.position.x > 2.5f && !toVictory){
						toVictory = true;
						targetPos = foundTarget.transform.position;
						GameObject.Find ("action_interface_close").GetComponent<BoxCollider2D>().enabled = false;
					}
				}

				
				// The victory flag keeps initVictory from running twice.
				if (toVictory && Vector2.Distance(ship.transform.position, foundTarget.transform.position) < 0.05f && !victory){
					initVictory();
				}

				
				
			}
		}
	}
	
	void initVictory(){
		victory = true;
		foundTarget.GetComponent<Animator>().Play("blink_planet_target");
		engine.Instance.playSoundByID ("sound_ok");
		GameObject victoryObject = GameObject.Find ("S1E5_nav_test_victory");
		victoryObject.GetComponent<TextMesh>().text = textBase.Instance.getTextByID("S1E5_nav_test_is_great", 100).Replace("\\n", "\n");
		victoryObject.transform.GetChild(0).GetComponent<TextMesh>().text = textBase.Instance.getTextByID("S1E5_nav_test_is_great", 100).Replace("\\n", "\n");
		victoryObject.GetComponent<Animator>().Play("S1E5_nav_test_text_blink");
		victoryObject.transform.GetChild(0).GetComponent<Animator>().Play("S1E5_nav_test_text_blink");
		// The extra action fires only when the sixth order slot is empty, that is, when the route
		// used at most five orders.
		if(orders[5] == 0){
			engine.Instance.checkAction ("USE", "S1E5_nav_great_victory");
		}
		
		Invoke("setVictory", 3f);
	}
	
	void setVictory(){
		engine.Instance.checkAction ("USE", "S1E5_nav_test_victory");
	}

	void checkCollision ()
	{
		// Every child within 0.2 units is handled, so one check can hit both an asteroid and a
		// stop.
		for (int i=0; i<points.transform.childCount; i++) {
			if (Vector2.Distance (ship.transform.position, points.transform.GetChild (i).transform.position) < 0.2f) {
				checkCollision (i);
			}
		}
	}

    void rotateAsti() {
        GameObject astiSprites = GameObject.Find("asti_spr");
        for (int i = 0; i < points.transform.childCount; i++)
        {
            if (points.transform.GetChild(i).name == "asti")
            {
                // Integer Random.Range excludes its upper bound, so angles run from -180 to 179
                // and the sprite index from 0 to 5, taken from the first six children of asti_spr.
                points.transform.GetChild(i).transform.eulerAngles = new Vector3(0, 0, Random.Range(-180,180));
                int value = Random.Range(0, 6);
                points.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = astiSprites.transform.GetChild(value).GetComponent<SpriteRenderer>().sprite;

                float newAstiSize = Random.Range(0.5f, 0.7f);
                points.transform.GetChild(i).transform.localScale = new Vector3(newAstiSize, newAstiSize, 1);
            }
        }
    }

	void checkPointReached () {
		if (!toPoint) {
			return;
		}
		// Arrival needs 0.05 units, which is tighter than the 0.2 capture radius.
		if(Vector2.Distance (ship.transform.position, points.transform.GetChild (currentPoint).transform.position) < 0.05f){
			toPoint = false;
			shipFly = false;
			// No turn loaded means the orders ran out or the slot was empty; the run then fails
			// after one second.
			if(rotateAmount == 0){
				defeat = true;
				Invoke ("noTargetReached", 1);
				return;
			}
			shipRotating = true;
		}
	}

	void checkCollision (int objectNum)
	{
		if (points.transform.GetChild (objectNum).name == "asti") {
			explosion ();
		}

		// A stop is captured only during a free leg, and never the one just left, so the ship does
		// not pick it again while departing.
		if (points.transform.GetChild (objectNum).name == "point" && !toPoint && objectNum != currentPoint) {
			pointReached (objectNum);		
		}
	}

	void noTargetReached ()
	{
		shipFly = false;
		defeat = true;
		GameObject crashState = GameObject.Find ("S1E5_nav_test_crash");
		crashState.GetComponent<TextMesh> ().text = textBase.Instance.getTextByID ("S1E5_nav_test_not_reached", 100).Replace("\\n", "\n");
		crashState.transform.GetChild(0).GetComponent<TextMesh> ().text = textBase.Instance.getTextByID ("S1E5_nav_test_not_reached", 100).Replace("\\n", "\n");
		crashState.GetComponent<Animator> ().Play ("S1E5_nav_test_text_blink");
		crashState.transform.GetChild(0).GetComponent<Animator> ().Play ("S1E5_nav_test_text_blink");
		engine.Instance.playSoundByID ("sound_wrong");
		Invoke ("resetAll", 2.5f);
	}
	
	void explosion ()
	{
		shipFly = false;
		ship.GetComponent<Animator> ().Play ("S1E5_nav_test_ship_explosion");
		defeat = true;
		GameObject crashState = GameObject.Find ("S1E5_nav_test_crash");
		crashState.GetComponent<TextMesh> ().text = textBase.Instance.getTextByID ("S1E5_nav_test_crash", 100).Replace("\\n", "\n");
		crashState.transform.GetChild(0).GetComponent<TextMesh> ().text = textBase.Instance.getTextByID ("S1E5_nav_test_crash", 100).Replace("\\n", "\n");
		crashState.GetComponent<Animator> ().Play ("S1E5_nav_test_text_blink");
		crashState.transform.GetChild(0).GetComponent<Animator> ().Play ("S1E5_nav_test_text_blink");
		engine.Instance.playSoundByID ("sound_wrong");
		Invoke ("resetAll", 2.5f);
	}

	/// <summary>
	/// Restores the start pose and clears the movement flags but keeps the orders, so the previous
	/// route can be edited. victory is not cleared here.
	/// </summary>
	void resetAll () {
		ship.transform.eulerAngles = new Vector3 (ship.transform.eulerAngles.x, 
		                                          ship.transform.eulerAngles.y, -90f);
		GameObject crashState = GameObject.Find ("S1E5_nav_test_crash");
		crashState.GetComponent<TextMesh> ().text = " ";
		crashState.transform.GetChild(0).GetComponent<TextMesh> ().text = " ";
		crashState.GetComponent<Animator> ().Play ("S1E1_flashback_minigame_text_appear_no_text");
		crashState.transform.GetChild(0).GetComponent<Animator> ().Play ("S1E1_flashback_minigame_text_appear_no_text");
		ship.transform.position = shipInitPosition;
		ship.GetComponent<Animator> ().Play ("S1E5_nav_test_ship_normal");
		shipFly = false;
		defeat = false;
		toPoint = false;
		shipRotating = false;
		toVictory = false;
		rotateAmount = 0;
		GameObject.Find ("action_interface_close").GetComponent<BoxCollider2D>().enabled = true;
		currentPoint = 0;
	}

	void pointReached (int pointNum)
	{
		currentPoint = pointNum;
		targetPos = points.transform.GetChild (pointNum).transform.position;
		toPoint = true;		
	}


	public void checkButton (string buttonType)
	{
		// Input is ignored while the ship moves, turns or shows a failure; after victory shipFly
		// stays true, so input stays blocked.
		if (shipFly || shipRotating || defeat) {
			return;
		}
		engine.Instance.playSoundByID ("sound_button");
		// Any other name goes to setControl, where unknown names map to 0 and store nothing.
		if (buttonType != "startEngine" && buttonType != "cancelCommand") {
			setControl (buttonType);
		}	
		if (buttonType == "cancelCommand") {
			deleteOrder ();
			refreshOrders ();
		}
		
		if (buttonType == "startEngine") {
			currentStep = 0;
			launchShip ();		
		}
	}
	
	

	/// <summary>
	/// Starts a leg toward the ship's child 0 and loads the turn for currentStep, to be carried out
	/// at the next stop. An empty slot leaves rotateAmount at 0 from the last turn. Example: with
	/// orders 1 and 4, the ship turns 90 with direction +1 at the first stop, 45 with -1 at the
	/// second, and fails at the third.
	/// </summary>
	void launchShip ()
	{
		toPoint = false;
		shipFly = true;
		targetPos = ship.transform.GetChild (0).transform.position;
		
		// After the sixth turn, no order is loaded, so the next stop ends in failure.
		if(currentStep == 6){
			return;
		}
		
		if (orders [currentStep] == 1) {
			rotateAmount = 90;
			rotateDirection = 1;
		}
		if (orders [currentStep] == 2) {
			rotateAmount = 45;
			rotateDirection = 1;
		}
		if (orders [currentStep] == 3) {
			rotateAmount = 90;
			rotateDirection = -1;
		}
		if (orders [currentStep] == 4) {
			rotateAmount = 45;
			rotateDirection = -1;
		}
	}
	
	void setControl (string controlType)
	{
		// A filled last slot means the queue is full; because slots fill in order, the search
		// below then always finds a free slot.
		if(orders [5] != 0){
			return;
		}
		
		int symbolForInput = 0;
		
		for (int i=0; i<6; i++) {
			if (orders [i] == 0) {
				symbolForInput = i;
				break;
			}
		}
		
		int inputType = 0;
		
		if (controlType == "leftFull") {
			inputType = 1;
		}
		if (controlType == "leftSmall") {
			inputType = 2;
		}
		if (controlType == "rightFull") {
			inputType = 3;
		}
		if (controlType == "rightSmall") {
			inputType = 4;
		}
		
		orders [symbolForInput] = inputType;
		refreshOrders ();
	}
	
	/// <summary>
	/// Clears the newest order: the last slot if it is filled, otherwise the slot before the first
	/// empty one. With an empty queue it clears slot 0, which is already empty.
	/// </summary>
	void deleteOrder () {
		if(orders [5] != 0){
			orders [5] = 0;
			return;
		}
		for (int i=1; i<6; i++) {
			if (orders [i] == 0) {
				orders [i-1] = 0;
				return;
			}
		}
	}
	
	/// <summary>
	/// Removes up to two icon children from each of the six slot objects, then places copies of the
	/// sign: two, offset by 0.03 either side, for full turns, and one for small turns, mirrored
	/// with flipX for orders 1 and 2. Destroy takes effect at the end of the frame, so the old
	/// icons remain beside the new ones until then.
	/// </summary>
	void refreshOrders () {
		for (int i=0; i<6; i++) {
			if(ordersIcons.transform.GetChild (i) != null){
				if(ordersIcons.transform.GetChild (i).transform.childCount > 1){
					Destroy(ordersIcons.transform.GetChild (i).transform.GetChild(1).gameObject);
				}
				if(ordersIcons.transform.GetChild (i).transform.childCount > 0){
					Destroy(ordersIcons.transform.GetChild (i).transform.GetChild(0).gameObject);
				}
			}
		}
		
		for (int i=0; i<6; i++) {
		
			if (orders [i] != 0) {
				if (orders [i] == 1) {
					GameObject signControl = (GameObject)Instantiate (sign, ordersIcons.transform.GetChild (i).transform.position, sign.transform.rotation);
					signControl.GetComponent<SpriteRenderer> ().flipX = true;
					signControl.transform.position = new Vector3(signControl.transform.position.x - 0.03f, signControl.transform.position.y, signControl.transform.position.z);
					signControl.transform.parent = ordersIcons.transform.GetChild (i);
					
					GameObject signControl2 = (GameObject)Instantiate (sign, ordersIcons.transform.GetChild (i).transform.position, sign.transform.rotation);
					signControl2.GetComponent<SpriteRenderer> ().flipX = true;
					signControl2.transform.position = new Vector3(signControl2.transform.position.x + 0.03f, signControl2.transform.position.y, signControl2.transform.position.z);
					signControl2.transform.parent = ordersIcons.transform.GetChild (i);
					
				}
				if (orders [i] == 2) {
					GameObject signControl3 = (GameObject)Instantiate (sign, ordersIcons.transform.GetChild (i).transform.position, sign.transform.rotation);
					signControl3.GetComponent<SpriteRenderer> ().flipX = true;				
					signControl3.transform.parent = ordersIcons.transform.GetChild (i);
					
				}
				if (orders [i] == 3) {
					GameObject signControl4 = (GameObject)Instantiate (sign, ordersIcons.transform.GetChild (i).transform.position, sign.transform.rotation);
					signControl4.transform.position = new Vector3(signControl4.transform.position.x - 0.03f, signControl4.transform.position.y, signControl4.transform.position.z);
					signControl4.transform.parent = ordersIcons.transform.GetChild (i);
					
					GameObject signControl5 = (GameObject)Instantiate (sign, ordersIcons.transform.GetChild (i).transform.position, sign.transform.rotation);
					signControl5.transform.position = new Vector3(signControl5.transform.position.x + 0.03f, signControl5.transform.position.y, signControl5.transform.position.z);
					signControl5.transform.parent = ordersIcons.transform.GetChild (i);
					
				}
				if (orders [i] == 4) {
					GameObject signControl6 = (GameObject)Instantiate (sign, ordersIcons.transform.GetChild (i).transform.position, sign.transform.rotation);
					signControl6.transform.parent = ordersIcons.transform.GetChild (i);
					
				}
			}
		}
	}
}
